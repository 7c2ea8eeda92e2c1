<%@ Page Language="C#" Inherits="Solnerel.AdvertVisit" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
