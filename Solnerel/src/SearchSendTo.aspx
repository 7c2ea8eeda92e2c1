<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.SearchSendTo" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>Изпращане на търсенето до подателите на съвпадащи обяви</h3>
    <asp:DataList ID="dlData" runat="server" DataKeyField="nid">
        <ItemTemplate>
            <asp:CheckBox ID="chbSend" runat="server" /> <%# Eval("szname") %> <%# Eval("szMainAccount") %>
        </ItemTemplate>
    </asp:DataList>
    <mb:BasicLinkButton ID="btnSend" runat="server" Text="Изпрати" Width="120" OnClick="btnSend_Click" />
    <asp:Label ID="lblInfo" runat="server" />
</asp:Content>
