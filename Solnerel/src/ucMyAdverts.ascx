<%@ Control Language="C#" Inherits="Solnerel.ucMyAdverts" %>
<asp:Panel ID="pnlBill" runat="server">
    <asp:Label ID="lblTitle" runat="server" Text="Моите реклами" /><br />
    <asp:Label ID="lblBill" runat="server" Text="Брой реклами:" />
    <asp:Label ID="lblAdvertInfo" runat="server" />
</asp:Panel>
