<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucSendToFriend" %>
<asp:Label ID="lblMail" runat="server" Text="E-mail на приятеля:" /><br />
<asp:TextBox ID="txtMail" runat="server" /><br />
<asp:Label ID="lblSender" runat="server" Text="Вашето име:" /><br />
<asp:TextBox ID="txtSender" runat="server" /><br />
<asp:Label ID="lblNote" runat="server" Text="Съобщение:" /><br />
<asp:TextBox ID="txtNote" runat="server" TextMode="MultiLine" Rows="5" Columns="50" /><br />
<mb:BasicLinkButton ID="btnSend" runat="server" Width="100" Text="Изпрати" OnClick="btnSend_Click" />
<asp:Label ID="lblRes" runat="server" />
