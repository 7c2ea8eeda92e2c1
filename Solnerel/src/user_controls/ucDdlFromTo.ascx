<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucDdlFromTo" %>
<asp:Label ID="lblTitle" runat="server" /><br />
<asp:Label ID="lblFrom" runat="server" Text="от" />
<asp:DropDownList ID="ddlFrom" runat="server" />
<asp:Label ID="lblTo" runat="server" Text="до" />
<asp:DropDownList ID="ddlTo" runat="server" />
