<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucOffersList" %>
<asp:DataList ID="dlOffers" runat="server">
    <ItemTemplate>
        <a href='<%# JSDisplayOffer(Eval("nid")) %>'><img src='<%# FormatURL(Eval("nID_Pic"), 80, 60) %>' width="80" height="60" border="0" alt="" /></a>
        <a href='<%# JSDisplayOffer(Eval("nid")) %>'><%# Eval("SZTIPIMOT") %></a><br />
        <%# FormatRaion(Eval("SZRAION")) %><br />
        <%# GetTextWithPrefix("кв.м: ", Eval("nsizetotal")) %>
        <%# FormatPrice(Eval("ncena"), Eval("SZVAL")) %>
    </ItemTemplate>
</asp:DataList>
