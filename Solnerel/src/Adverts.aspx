<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>Рекламирайте тук</h3>
    <p><a href="SmallAdvert.aspx">Изберете свободно малко рекламно каре</a> и го купете от сметката си.</p>
    <p><a href="MyAdverts.aspx">Моите реклами</a></p>
</asp:Content>
