<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucConnectWithUs" %>
<asp:Panel ID="pnlBG" runat="server">
    <h2><asp:Label ID="lblID" runat="server" Text="Връзка с нас" /></h2>
    <p>Съобщение:<br /><asp:TextBox ID="txtMessages" runat="server" TextMode="MultiLine" Rows="8" Columns="50" /></p>
    <p>Код за сигурност: <img src="TextToPic.aspx" alt="код" width="60" height="25" /> <asp:TextBox ID="txtCode" runat="server" Columns="5" /></p>
    <mb:BasicLinkButton ID="btnSend" runat="server" Text="Изпрати" Width="120px" OnClick="btnSend_Click" />
    <mb:BasicLinkButton ID="btnClear" runat="server" Text="Изчисти" Width="120px" OnClick="btnClear_Click" />
    <p><asp:Label ID="lblRes" runat="server" /></p>
</asp:Panel>
