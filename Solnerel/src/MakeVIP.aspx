<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.MakeVIP" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>ВИП обява, ВИП линк и повдигане на обява</h3>
    <asp:Label ID="lblTotal" runat="server" />
    <asp:GridView ID="gvData" runat="server" AutoGenerateColumns="false" DataKeyNames="nID" OnRowCommand="gvData_RowCommand">
        <Columns>
            <asp:BoundField DataField="nid_nom" HeaderText="Дни" />
            <asp:BoundField DataField="nvalue" HeaderText="Цена (лв.)" />
            <asp:BoundField DataField="dDateTo" HeaderText="Валидна до" DataFormatString="{0:dd.MM.yyyy}" />
            <asp:ButtonField CommandName="MakeIt" Text="Купи" />
        </Columns>
    </asp:GridView>
    <asp:Label ID="lblInfo" runat="server" />
</asp:Content>
