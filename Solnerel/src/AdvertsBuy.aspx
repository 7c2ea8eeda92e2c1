<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.AdvertsBuy" %>
<%@ Register Src="~/user_controls/ucAdvertBuy.ascx" TagPrefix="uc" TagName="ucAdvertBuy" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>Купуване на малко рекламно каре</h3>
    <asp:Label ID="lblTotal" runat="server" />
    <uc:ucAdvertBuy ID="BA" runat="server" />
    <mb:BasicLinkButton ID="btnBuyIt" runat="server" Text="Купи" Width="120" OnClick="btnBuyIt_Click" />
    <asp:Label ID="lblInfo" runat="server" />
</asp:Content>
