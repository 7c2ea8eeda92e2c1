<%@ Control Language="C#" Inherits="Solnerel.ucLandscape" %>
<script type="text/javascript">
    function DisplayPic(group, pic) { window.open('pic.aspx?id=' + pic, 'DisplayPic'); }
</script>
<asp:DataList ID="dlData" runat="server" RepeatColumns="3" RepeatDirection="Horizontal">
    <ItemTemplate>
        <a href="<%# FormatURL2(Eval("id_pic"), Eval("nid_group")) %>"><img src="<%# FormatURL(Eval("id_pic"), 120, 90) %>" alt="<%# Eval("pic_short_dest") %>" border="0" /></a>
    </ItemTemplate>
</asp:DataList>
