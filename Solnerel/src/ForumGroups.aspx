<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="System.Web.UI.Page" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h2>Форум</h2>
    <asp:ObjectDataSource ID="odsGroups" runat="server" TypeName="Solnerel.Forum" SelectMethod="ForumGroups" />
    <asp:DataList ID="dlGroups" runat="server" DataSourceID="odsGroups">
        <ItemTemplate>
            <a href='ForumGroup.aspx?id=<%# Eval("NID") %>'><%# Eval("SZGROUPNAME") %></a> (теми: <%# Eval("NCOUNT_TEMI") %>)
        </ItemTemplate>
    </asp:DataList>
</asp:Content>
