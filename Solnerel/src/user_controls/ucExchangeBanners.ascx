<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucExchangeBanners" %>
<asp:Label ID="lblID" runat="server" Visible="false" />
<asp:Label ID="lblTypeBanner" runat="server" Text="Вашият банер:" />
<asp:DropDownList ID="ddlType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlType_OnSelectedIndexChanged">
    <asp:ListItem Value="1" Text="текстова връзка" />
    <asp:ListItem Value="0" Text="картинка" />
</asp:DropDownList><br />
<asp:Label ID="lblInfoPic" runat="server" Visible="false" Text="Картинка 103 x 38:" />
<asp:FileUpload ID="txtFile" runat="server" Visible="false" />
<table id="tblText" runat="server">
    <tr>
        <td><asp:Label ID="lblRed1" runat="server" Text="Ред 1:" /></td>
        <td><asp:TextBox ID="txtRed1" runat="server" MaxLength="100" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblRed2" runat="server" Text="Ред 2:" /></td>
        <td><asp:TextBox ID="txtRed2" runat="server" MaxLength="100" /></td>
    </tr>
</table>
<asp:Label ID="lblURL" runat="server" Text="Адрес на вашия сайт:" />
<asp:TextBox ID="txtURL" runat="server" MaxLength="255" /><br />
Район:
<asp:DropDownList ID="ddlRaion" runat="server" />
