<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.UserProfile" %>
<%@ Register Src="~/user_controls/ucAddPic.ascx" TagPrefix="uc" TagName="ucAddPic" %>
<%@ Register Src="~/ucListPic.ascx" TagPrefix="uc" TagName="ucListPic" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h2><asp:Label ID="lblTitle" runat="server" Text="Профил на фирмата" /></h2>
    <table>
        <tr><td><asp:Label ID="lblName" runat="server" Text="Име на фирмата:" /></td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblAddress" runat="server" Text="Адрес:" /></td><td><asp:TextBox ID="txtAddress" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblPhone" runat="server" Text="Телефон:" /></td><td><asp:TextBox ID="txtPhone" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblMail" runat="server" Text="E-mail:" /></td><td><asp:TextBox ID="txtMail" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblWebSite" runat="server" Text="Уеб сайт:" /></td><td><asp:TextBox ID="txtWebSite" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblDesc" runat="server" Text="Описание:" /></td><td><asp:TextBox ID="txtDesc" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td><asp:Label ID="lblRaion" runat="server" Text="Област:" /></td><td><asp:DropDownList ID="ddlRaion" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblContactPerson" runat="server" Text="Лице за контакт:" /></td><td><asp:TextBox ID="txtContactPerson" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblContactPersonTel" runat="server" Text="Телефон на лицето за контакт:" /></td><td><asp:TextBox ID="txtContactPersonTel" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblContactPersonMail" runat="server" Text="E-mail на лицето за контакт:" /></td><td><asp:TextBox ID="txtContactPersonMail" runat="server" /></td></tr>
        <tr><td colspan="2"><asp:Label ID="Label5" runat="server" Text="Данни за данъчна регистрация" /></td></tr>
        <tr><td><asp:Label ID="lblCompanyNameDN" runat="server" Text="Име на фирмата:" /></td><td><asp:TextBox ID="txtCompanyNameDanReg" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblAddressDanReg" runat="server" Text="Адрес:" /></td><td><asp:TextBox ID="txtAddressDanReg" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblBulstat" runat="server" Text="Булстат:" /></td><td><asp:TextBox ID="txtBulstat" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblMol" runat="server" Text="МОЛ:" /></td><td><asp:TextBox ID="txtMol" runat="server" /></td></tr>
    </table>
    <mb:BasicLinkButton ID="btnSave" runat="server" Text="Запази" Width="150px" OnClick="btnSave_Click" />
    <asp:Label ID="lblInfo" runat="server" />

    <h3>Лого</h3>
    <uc:ucListPic ID="picList" runat="server" PicWidth="200" />
    <uc:ucAddPic ID="addPic" runat="server" />
    <mb:BasicLinkButton ID="btnSaveLogo" runat="server" Text="Запази логото" Width="150px" OnClick="btnSaveLogo_Click" />
    <mb:BasicLinkButton ID="btnRemoveLogo" runat="server" Text="Премахни логото" Width="150px" OnClick="btnRemoveLogo_Click" />

    <h3><asp:Label ID="Label4" runat="server" Text="Смяна на парола" /></h3>
    <table>
        <tr><td><asp:Label ID="Label1" runat="server" Text="Стара парола:" /></td><td><asp:TextBox ID="txtOldPass" runat="server" TextMode="Password" /></td></tr>
        <tr><td><asp:Label ID="Label2" runat="server" Text="Нова парола:" /></td><td><asp:TextBox ID="txtPass" runat="server" TextMode="Password" /></td></tr>
        <tr><td><asp:Label ID="Label3" runat="server" Text="Повтори паролата:" /></td><td><asp:TextBox ID="txtRePass" runat="server" TextMode="Password" /></td></tr>
    </table>
    <mb:BasicLinkButton ID="btnChangePass" runat="server" Text="Смени паролата" Width="150px" OnClick="btnChangePass_Click" />
    <asp:Label ID="lblRes" runat="server" />

    <h3><asp:Label ID="lblSubAccounts" runat="server" Text="Подакаунти" /></h3>
    <asp:GridView ID="gvSubAcc" runat="server" AutoGenerateColumns="false" DataKeyNames="nid"
        OnRowDataBound="gvSubAcc_RowDataBound" OnRowCommand="gvSubAcc_RowCommand">
        <Columns>
            <asp:BoundField DataField="szusername" HeaderText="Потребител" />
            <asp:BoundField DataField="szname" HeaderText="Име" />
            <asp:BoundField DataField="szStatus" HeaderText="Статус" />
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="btnStatus" runat="server" CommandArgument='<%# Container.DataItemIndex %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <mb:BasicLinkButton ID="btnCreateSubAccount" runat="server" Text="Нов подакаунт" Width="150px" OnClick="btnCreateSubAccount_Click" />
</asp:Content>
