<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.UserProfilePrivate" %>
<%@ Register Src="~/user_controls/ucAddPic.ascx" TagPrefix="uc" TagName="ucAddPic" %>
<%@ Register Src="~/ucListPic.ascx" TagPrefix="uc" TagName="ucListPic" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h2><asp:Label ID="lblProfile" runat="server" Text="Профил" /></h2>
    <p><asp:Label ID="lblMainAccount" runat="server" /></p>
    <table>
        <tr><td><asp:Label ID="lblName" runat="server" Text="Име:" /></td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblPhone" runat="server" Text="Телефон:" /></td><td><asp:TextBox ID="txtPhone" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblMail" runat="server" Text="E-mail:" /></td><td><asp:TextBox ID="txtMail" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblArea" runat="server" Text="Област:" /></td><td><asp:DropDownList ID="ddlRaion" runat="server" /></td></tr>
    </table>
    <mb:BasicLinkButton ID="btnSave" runat="server" Text="Запази" Width="150px" OnClick="btnSave_Click" />

    <h3>Снимка</h3>
    <uc:ucListPic ID="picList" runat="server" PicWidth="200" />
    <uc:ucAddPic ID="addPic" runat="server" />
    <mb:BasicLinkButton ID="btnSaveLogo" runat="server" Text="Запази снимката" Width="150px" OnClick="btnSaveLogo_Click" />
    <mb:BasicLinkButton ID="btnRemoveLogo" runat="server" Text="Премахни снимката" Width="150px" OnClick="btnRemoveLogo_Click" />

    <h3><asp:Label ID="lblMessage" runat="server" Text="Смяна на парола" /></h3>
    <table>
        <tr><td><asp:Label ID="Label1" runat="server" Text="Стара парола:" /></td><td><asp:TextBox ID="txtOldPass" runat="server" TextMode="Password" /></td></tr>
        <tr><td><asp:Label ID="Label2" runat="server" Text="Нова парола:" /></td><td><asp:TextBox ID="txtPass" runat="server" TextMode="Password" /></td></tr>
        <tr><td><asp:Label ID="Label3" runat="server" Text="Повтори паролата:" /></td><td><asp:TextBox ID="txtRePass" runat="server" TextMode="Password" /></td></tr>
    </table>
    <mb:BasicLinkButton ID="btnChangePass" runat="server" Text="Смени паролата" Width="150px" OnClick="btnChangePass_Click" />
    <p><asp:Label ID="lblInfo" runat="server" /></p>
</asp:Content>
