<%@ Page Language="C#" Inherits="PicBig" %>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <script type="text/javascript" src="js/offers.js"></script>
</head>
<body>
    <form id="frmPics" runat="server">
        <asp:Label ID="lblPic" runat="server" />
        <asp:DataList ID="dlPic" runat="server" RepeatColumns="3" RepeatDirection="Horizontal">
            <ItemTemplate>
                <a href='<%# js_ShowBigPic(Eval("NID"), 0, 800) %>'><img src='<%# FormatURL1(Eval("NID"), 250, 0) %>' border="0" alt="" /></a><br />
                <%# Eval("SZDESC") %>
            </ItemTemplate>
        </asp:DataList>
    </form>
</body>
</html>
