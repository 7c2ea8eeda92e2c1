<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.OfferB" %>
<%@ Register Src="~/user_controls/ucSendMessageToOwner.ascx" TagPrefix="uc" TagName="ucSendMessageToOwner" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <script type="text/javascript" src="js/offers.js"></script>
    <asp:Label ID="lblUser" runat="server" Visible="false" />
    <asp:Label ID="lblUserMain" runat="server" Visible="false" />
    <table>
        <tr>
            <td valign="top">
                Сграда №: <asp:Label ID="lblOfferNumber" runat="server" /><br />
                Актуална към: <asp:Label ID="lblDateActualnost" runat="server" /><br />
                Обявена от: <asp:Label ID="lblUserType" runat="server" /><br />
                <asp:Label ID="lblPic" runat="server" /><br />
                <asp:DataList ID="dlPic" runat="server" RepeatColumns="5" RepeatDirection="Horizontal">
                    <ItemTemplate>
                        <a href='<%# js_ShowBigPic(Eval("NID"), 0, 800) %>'><img src='<%# FormatURL(Eval("NID"), 80, 60) %>' border="0" alt='<%# Eval("SZDESC") %>' /></a>
                    </ItemTemplate>
                </asp:DataList>
                <asp:LinkButton ID="btnSendToFriend" runat="server" Text="Изпрати на приятел" />
                <asp:LinkButton ID="LinkButton1" runat="server" Text="Печат" OnClientClick="window.print();" OnClick="btnPrintOffer_Click" />
                <asp:LinkButton ID="btnIncorectOffer" runat="server" Text="Некоректна оферта" OnClick="btnIncorectOffer_Click" />
            </td>
            <td id="tblTopBannerR5" runat="server" valign="top"></td>
        </tr>
    </table>
    Район: <asp:Label ID="lblRaion" runat="server" /><br />
    <asp:HyperLink ID="btnGoToMap" runat="server" Text="Виж на картата" Target="_blank" /><br />
    Вид строителство: <asp:Label ID="lblTipStr" runat="server" /><br />
    Строителен етап: <asp:Label ID="lblStrEtap" runat="server" /><br />
    Етажност: <asp:Label ID="lblEtag" runat="server" /><br />
    <asp:Label ID="lblDesc" runat="server" /><br />
    <asp:Label ID="lblInfoUser" runat="server" />
    <asp:LinkButton ID="btnMoreOffers" runat="server" Text="Още оферти от този рекламодател" OnClick="btnMoreOffers_Click" /><br />
    <asp:Label ID="lblInfoUserMain" runat="server" />
    <asp:LinkButton ID="btnMoreOffersCompany" runat="server" Text="Всички оферти на фирмата" OnClick="btnMoreOffersCompany_Click" /><br />
    <asp:LinkButton ID="btnMoreSearch" runat="server" Text="Към новото строителство" OnClientClick="location.href='OffersB.aspx'; return false;" /><br />
    <uc:ucSendMessageToOwner ID="SendMessage" runat="server" />
</asp:Content>
