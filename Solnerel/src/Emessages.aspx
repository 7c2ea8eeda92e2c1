<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.Emessages" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h2><asp:Label ID="lblEMessages" runat="server" Text="Получени съобщения" /></h2>
    <asp:DataList ID="dlReceiveMessages" runat="server" DataKeyField="NID">
        <ItemTemplate>
            <%# Eval("DDATE_RECEIVED") %>
            <asp:Label ID="lblRead" runat="server" ForeColor='<%# GetColor(Eval("NREAD")) %>' Text='<%# Eval("szRead") %>' />
            <asp:LinkButton ID="btnRead" runat="server" CommandName="Read" Text="Прочети" />
            <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" Text="Изтрий" />
        </ItemTemplate>
    </asp:DataList>
    <p><asp:Label ID="lblReadMessage" runat="server" /></p>
    <asp:DataList ID="dlData" runat="server">
        <ItemTemplate>
            <a href='<%# GetURL(Eval("NID")) %>'><%# Eval("SZTEXT") %></a>
        </ItemTemplate>
    </asp:DataList>
    <asp:LinkButton ID="btnFreeAdvertHere" runat="server" Text="Рекламирай тук" OnClick="btnFreeAdvertHere_Click" />
    <asp:LinkButton ID="btnFreeAdvert" runat="server" Text="Безплатна реклама" OnClick="btnFreeAdvert_Click" />
</asp:Content>
