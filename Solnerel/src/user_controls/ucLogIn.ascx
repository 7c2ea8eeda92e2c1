<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucLogIn" %>
<asp:Label ID="lblUserName" runat="server" Text="Потребителско име:" />
<asp:TextBox ID="txtUserName" runat="server" />
<asp:Label ID="lblPass" runat="server" Text="Парола:" />
<asp:TextBox ID="txtPass" runat="server" TextMode="Password" />
<asp:LinkButton ID="btnLogIn" runat="server" Text="Вход" OnClick="btnLogIn_Click" /><br />
<asp:Label ID="lblInfo" runat="server" />
<asp:LinkButton ID="btnLogOut" runat="server" Text="Изход" OnClick="btnLogOut_Click" />
