<%@ Page Language="C#" Inherits="Solnerel.ErrorPage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>Грешка</title>
</head>
<body>
    <asp:Label ID="lblInfo" runat="server" Text="Възникна неочаквана грешка. Моля, опитайте отново по-късно." />
    <p><a href="Main.aspx">Към началната страница</a></p>
</body>
</html>
