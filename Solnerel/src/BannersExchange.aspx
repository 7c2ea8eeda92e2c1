<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.BannersExchange" %>
<%@ Register Src="~/user_controls/ucExchangeBanners.ascx" TagPrefix="uc" TagName="ucExchangeBanners" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>Размяна на банери</h3>
    <asp:Label ID="lblInfoTop" runat="server" />
    <asp:DataList ID="dlData" runat="server" DataKeyField="nID">
        <ItemTemplate>
            <%# GetUrl(Eval("szText")) %><br />
            <%# Eval("szDesc") %>
            <asp:LinkButton ID="btnSelect" runat="server" CommandName="Select" Text="Вземи кода" />
        </ItemTemplate>
    </asp:DataList>
    <asp:Label ID="lblURL" runat="server" />
    <uc:ucExchangeBanners ID="ban" runat="server" Visible="false" />
    <mb:BasicLinkButton ID="btnSave" runat="server" Text="Запиши" Width="120" OnClick="btnSave_Click" />
    <asp:Label ID="lblInfoBottom" runat="server" />
</asp:Content>
