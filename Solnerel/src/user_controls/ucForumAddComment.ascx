<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucForumAddComment" %>
<h3><asp:Label ID="lblAddComment" runat="server" Text="Нов коментар" /></h3>
<asp:Label ID="lblVisitorName" runat="server" Text="Име:" /> <asp:TextBox ID="txtVisitorName" runat="server" /><br />
<asp:Label ID="lblComment" runat="server" Text="Коментар:" /><br />
<asp:TextBox ID="txtComment" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /><br />
<asp:Label ID="lblRes" runat="server" />
