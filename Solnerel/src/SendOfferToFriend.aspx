<%@ Page Language="C#" Inherits="Solnerel.SendOfferToFriend" %>
<%@ Register Src="~/user_controls/ucSendToFriend.ascx" TagPrefix="uc" TagName="ucSendToFriend" %>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Изпрати на приятел</title>
</head>
<body>
    <form id="form1" runat="server">
        <uc:ucSendToFriend ID="SendToFriend" runat="server" />
    </form>
</body>
</html>
