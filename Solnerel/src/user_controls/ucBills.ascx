<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucBills" %>
<asp:Panel ID="pnlBill" runat="server">
    <asp:Label ID="lblTitle" runat="server" Text="Моята сметка" /><br />
    <asp:Label ID="lblBill" runat="server" Text="Наличност:" />
    <asp:Label ID="lblBillInfo" runat="server" />
    <asp:Label ID="lblBillVal" runat="server" Text="лв." /><br />
    <asp:LinkButton ID="btnBill" runat="server" Text="Движение по сметката" OnClick="btnBill_Click" />
</asp:Panel>
