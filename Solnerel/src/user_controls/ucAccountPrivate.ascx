<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucAccountPrivate" %>
<%@ Register Src="~/user_controls/ucAddPic.ascx" TagPrefix="uc" TagName="ucAddPic" %>
<h2><asp:Label ID="lblMessage" runat="server" Text="Регистрация" /></h2>
<p><asp:Label ID="lblMainAccount" runat="server" /></p>
<p><asp:Label ID="lblYouAre" runat="server" /></p>
<table>
    <tr><td><asp:Label ID="Label1" runat="server" Text="Потребителско име:" /></td><td><asp:TextBox ID="txtUserName" runat="server" /></td></tr>
    <tr><td><asp:Label ID="Label2" runat="server" Text="Парола:" /></td><td><asp:TextBox ID="txtPass" runat="server" TextMode="Password" /></td></tr>
    <tr><td><asp:Label ID="Label3" runat="server" Text="Повтори паролата:" /></td><td><asp:TextBox ID="txtRePass" runat="server" TextMode="Password" /></td></tr>
    <tr><td><asp:Label ID="lblMail" runat="server" Text="E-mail:" /></td><td><asp:TextBox ID="txtMail" runat="server" /></td></tr>
    <tr><td colspan="2"><asp:Label ID="lblInfo" runat="server" Text="Данни за контакт" /></td></tr>
    <tr><td><asp:Label ID="lblName" runat="server" Text="Име:" /></td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
    <tr><td><asp:Label ID="lblPhone" runat="server" Text="Телефон:" /></td><td><asp:TextBox ID="txtPhone" runat="server" /></td></tr>
    <tr><td><asp:Label ID="lblArea" runat="server" Text="Област:" /></td><td><asp:DropDownList ID="ddlArea" runat="server" /></td></tr>
    <tr><td><asp:Label ID="lblPic" runat="server" Text="Снимка:" /></td><td><uc:ucAddPic ID="addPic" runat="server" /></td></tr>
    <tr><td colspan="2"><asp:CheckBox ID="chbUsloviaReg" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="Съгласен съм с <a href='Info.aspx?id=4'>условията за ползване</a> на сайта" /></td></tr>
</table>
<mb:BasicLinkButton ID="btnRegister" runat="server" Text="Регистрирай" Width="150px" OnClick="btnRegister_Click" />
<asp:Label ID="lblRes" runat="server" />
