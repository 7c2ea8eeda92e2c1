<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.ForgotPass" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h2>Забравена парола</h2>
    <p>Въведете потребителското си име и e-mail адреса от регистрацията. Ще ви изпратим нова парола.</p>
    <table>
        <tr><td><asp:Label ID="lblUserName" runat="server" Text="Потребителско име:" /></td><td><asp:TextBox ID="txtUserName" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblMeil" runat="server" Text="E-mail:" /></td><td><asp:TextBox ID="txtMail" runat="server" /></td></tr>
    </table>
    <mb:BasicLinkButton ID="btnSend" runat="server" Text="Изпрати" Width="150px" OnClick="btnSend_Click" />
    <asp:Label ID="lblInfo" runat="server" />
</asp:Content>
