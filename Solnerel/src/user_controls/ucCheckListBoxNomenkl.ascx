<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucCheckListBoxNomenkl" %>
<asp:Label ID="lblTitle" runat="server" /><br />
<asp:CheckBoxList ID="lbData" runat="server" />
