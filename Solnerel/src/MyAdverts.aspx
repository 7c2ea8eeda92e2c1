<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.MyAdverts" %>
<%@ Register Src="~/user_controls/ucAdvertBuy.ascx" TagPrefix="uc" TagName="ucAdvertBuy" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>Моите реклами</h3>
    <asp:Label ID="lblTotal" runat="server" /><br />
    <asp:Label ID="lblInfo" runat="server" />
    <asp:DataList ID="dlAdvert" runat="server" DataKeyField="NID">
        <ItemTemplate>
            <asp:Panel ID="pnlAdvert" runat="server" BackColor='<%# GetColor(Eval("SZCOLOR")) %>'>
                <%# Eval("szLink") %><br /><%# Eval("szShowTextDesc") %>
            </asp:Panel>
            от <%# Eval("szDateFrom") %> до <%# Eval("szDateTo") %>, посещения: <%# Eval("CountVisit") %>
            <asp:LinkButton ID="btnEditAdvert" runat="server" CommandName="Edit" Text="Промени / удължи" />
        </ItemTemplate>
    </asp:DataList>
    <uc:ucAdvertBuy ID="BA" runat="server" Visible="false" />
    <mb:BasicLinkButton ID="btnEdit" runat="server" Text="Запиши" Width="120" Visible="false" OnClick="btnEdit_Click" />
    <mb:BasicLinkButton ID="btnClose" runat="server" Text="Затвори" Width="120" Visible="false" OnClick="btnClose_Click" />
</asp:Content>
