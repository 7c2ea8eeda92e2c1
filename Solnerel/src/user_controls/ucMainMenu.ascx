<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucMainMenu" %>
<table>
    <tr>
        <td><mb:BasicMenu ID="btnHome" runat="server" WidthTotal="100px" Text="Начало" OnClick="btnHome_Click" /></td>
        <td><mb:BasicMenu ID="btnNewUser" runat="server" WidthTotal="110px" Text="Регистрация" OnClick="btnNewUser_Click" /></td>
        <td><mb:BasicMenu ID="btnAddProp" runat="server" WidthTotal="110px" Text="Добави имот" OnClick="btnAddProp_Click" /></td>
        <td><mb:BasicMenu ID="btnAddBuild" runat="server" WidthTotal="120px" Text="Добави сграда" OnClick="btnAddBuild_Click" /></td>
        <td><mb:BasicMenu ID="btnMoiteImoti" runat="server" WidthTotal="110px" Text="Моите имоти" OnClick="btnMoiteImoti_Click" /></td>
        <td><mb:BasicMenu ID="btnNote" runat="server" WidthTotal="100px" Text="Бележник" OnClick="btnNote_Click" /></td>
        <td><mb:BasicMenu ID="btnMySearch" runat="server" WidthTotal="130px" Text="Моите търсения" OnClick="btnMySearch_Click" /></td>
        <td><mb:BasicMenu ID="btnBanners" runat="server" WidthTotal="150px" Text="Размяна на банери" OnClick="btnBanners_Click" /></td>
        <td><mb:BasicMenu ID="btnProfile" runat="server" WidthTotal="100px" Text="Профил" OnClick="btnProfile_Click" /></td>
        <td><mb:BasicMenu ID="btnForgotPass" runat="server" WidthTotal="150px" Text="Забравена парола" OnClick="btnForgotPass_Click" /></td>
        <td><mb:BasicMenu ID="btnEMessages" runat="server" WidthTotal="110px" Text="Съобщения" OnClick="btnEMessages_Click" /></td>
        <td><mb:BasicMenu ID="btnSiteDesc" runat="server" WidthTotal="100px" Text="За сайта" OnClick="btnSiteDesc_Click" /></td>
    </tr>
</table>
