<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucAccountCompany" %>
<%@ Register Src="~/user_controls/ucAddPic.ascx" TagPrefix="uc" TagName="ucAddPic" %>
<h2>Регистрация на фирма</h2>
<asp:Label ID="lblTypeAccount" runat="server" Visible="false" />
<p><asp:Label ID="lblYouAre" runat="server" /></p>
<table>
    <tr><td>Потребителско име:</td><td><asp:TextBox ID="txtUserName" runat="server" /></td></tr>
    <tr><td>Парола:</td><td><asp:TextBox ID="txtPass" runat="server" TextMode="Password" /></td></tr>
    <tr><td>Повтори паролата:</td><td><asp:TextBox ID="txtRePass" runat="server" TextMode="Password" /></td></tr>
    <tr><td>E-mail:</td><td><asp:TextBox ID="txtMail" runat="server" /></td></tr>
    <tr><td>Име на фирмата:</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
    <tr><td>Телефон:</td><td><asp:TextBox ID="txtPhone" runat="server" /></td></tr>
    <tr><td>Адрес:</td><td><asp:TextBox ID="txtAddress" runat="server" /></td></tr>
    <tr><td>Област:</td><td><asp:DropDownList ID="ddlArea" runat="server" /></td></tr>
    <tr><td>Уеб сайт:</td><td><asp:TextBox ID="txtWeb" runat="server" /></td></tr>
    <tr><td>Описание:</td><td><asp:TextBox ID="txtDesc" runat="server" TextMode="MultiLine" /></td></tr>
    <tr><td>Лице за контакт:</td><td><asp:TextBox ID="txtContactPerson" runat="server" /></td></tr>
    <tr><td>Телефон на лицето за контакт:</td><td><asp:TextBox ID="txtContactPersonTel" runat="server" /></td></tr>
    <tr><td>E-mail на лицето за контакт:</td><td><asp:TextBox ID="txtContactPersonMail" runat="server" /></td></tr>
    <tr><td colspan="2">Данни за данъчна регистрация</td></tr>
    <tr><td>Име на фирмата:</td><td><asp:TextBox ID="txtCompanyNameDanReg" runat="server" /></td></tr>
    <tr><td>Адрес:</td><td><asp:TextBox ID="txtAddressDanReg" runat="server" /></td></tr>
    <tr><td>Булстат:</td><td><asp:TextBox ID="txtBulstat" runat="server" /></td></tr>
    <tr><td>МОЛ:</td><td><asp:TextBox ID="txtMol" runat="server" /></td></tr>
    <tr><td>Лого:</td><td><uc:ucAddPic ID="addPic" runat="server" /></td></tr>
    <tr><td colspan="2"><asp:CheckBox ID="chbUsloviaReg" runat="server" />
        Съгласен съм с <a href="Info.aspx?id=4">условията за ползване</a> на сайта</td></tr>
</table>
<mb:BasicLinkButton ID="btnRegister" runat="server" Text="Регистрирай" Width="150px" OnClick="btnRegister_Click" />
<asp:Label ID="lblRes" runat="server" />
