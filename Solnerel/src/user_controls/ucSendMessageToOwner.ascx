<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucSendMessageToOwner" %>
<asp:Label ID="lblContact" runat="server" Text="Съобщение до рекламодателя" />
<asp:Label ID="lblMail" runat="server" /><br />
<asp:Label ID="lblContactFrom" runat="server" Text="Вашето име:" /><br />
<asp:TextBox ID="txtYourName" runat="server" /><br />
<asp:Label ID="lblContactTel" runat="server" Text="Телефон:" /><br />
<asp:TextBox ID="txtContactTel" runat="server" /><br />
<asp:Label ID="lblContactMail" runat="server" Text="E-mail:" /><br />
<asp:TextBox ID="txtContactMail" runat="server" /><br />
<asp:Label ID="lblNote" runat="server" Text="Съобщение:" /><br />
<asp:TextBox ID="txtNote" runat="server" TextMode="MultiLine" Rows="5" Columns="40" /><br />
<mb:BasicLinkButton ID="btnSend" runat="server" Width="100" Text="Изпрати" OnClick="btnSend_Click" />
<asp:Label ID="lblRes" runat="server" />
