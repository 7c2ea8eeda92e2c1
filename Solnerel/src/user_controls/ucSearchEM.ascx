<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucSearchEM" %>
<table>
    <tr>
        <td><asp:Label ID="lblUsluga" runat="server" Text="Услуга:" /></td>
        <td><asp:CheckBoxList ID="lbUsl" runat="server" RepeatDirection="Horizontal" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblTypeMessage" runat="server" Text="Вид:" /></td>
        <td><asp:CheckBoxList ID="lbTypeMessage" runat="server" RepeatDirection="Horizontal" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblArea" runat="server" Text="Район:" /></td>
        <td>
            <asp:Label ID="lblArea1" runat="server" Text="град/област" />
            <asp:DropDownList ID="ddlArea1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlArea1_SelectedChange" />
            <asp:Label ID="lblArea2" runat="server" Text="квартал" />
            <asp:DropDownList ID="ddlArea2" runat="server" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblUserType" runat="server" Text="Предлага:" /></td>
        <td><asp:CheckBoxList ID="lbSearchFrom" runat="server" RepeatDirection="Horizontal" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblKomision" runat="server" Text="Комисионна:" /></td>
        <td><asp:DropDownList ID="ddlKomision" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:CheckBox ID="CheckBox1" runat="server" /></td>
        <td><asp:CheckBox ID="CheckBox2" runat="server" /></td>
    </tr>
</table>
<mb:BasicLinkButton ID="btnSearch" runat="server" Text="Търси" Width="100" />
