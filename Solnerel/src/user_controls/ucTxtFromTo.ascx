<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucTxtFromTo" %>
<asp:Label ID="lblTitle" runat="server" /><br />
<asp:Label ID="lblFrom" runat="server" Text="от" />
<asp:TextBox ID="txtFrom" runat="server" />
<asp:Label ID="lblTo" runat="server" Text="до" />
<asp:TextBox ID="txtTo" runat="server" /><br />
<asp:Label ID="Label1" runat="server" Text="от" />
<asp:DropDownList ID="ddlFrom" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFrom_OnSelectedIndexChanged">
    <asp:ListItem Value="0" Text="-" />
</asp:DropDownList>
<asp:Label ID="Label2" runat="server" Text="до" />
<asp:DropDownList ID="ddlTo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTo_OnSelectedIndexChanged">
    <asp:ListItem Value="0" Text="-" />
</asp:DropDownList>
