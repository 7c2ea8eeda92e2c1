<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucRadioListBoxNomenkl" %>
<asp:Label ID="lblTitle" runat="server" /><br />
<asp:RadioButtonList ID="lbData" runat="server" />
