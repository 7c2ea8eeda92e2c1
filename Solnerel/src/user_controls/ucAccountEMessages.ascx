<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucAccountEMessages" %>
<asp:Label ID="lblTitle" runat="server" Text="Непрочетени съобщения:" />
<asp:Label ID="lblEMessagesInfo" runat="server" /><br />
<asp:LinkButton ID="btnEMessages" runat="server" Text="Към съобщенията" OnClick="btnEMessages_Click" />
