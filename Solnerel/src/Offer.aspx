<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.Offer" %>
<%@ Register Src="~/user_controls/ucSendMessageToOwner.ascx" TagPrefix="uc" TagName="ucSendMessageToOwner" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <script type="text/javascript" src="js/offers.js"></script>
    <asp:Label ID="lblUser" runat="server" Visible="false" />
    <asp:Label ID="lblUserMain" runat="server" Visible="false" />
    <table>
        <tr>
            <td valign="top">
                Оферта №: <asp:Label ID="lblOfferNumber" runat="server" /><br />
                Актуална към: <asp:Label ID="lblDateActualnost" runat="server" /><br />
                Услуга: <asp:Label ID="lblUsl" runat="server" /><br />
                Обявена от: <asp:Label ID="lblUserType" runat="server" /><br />
                Комисионна: <asp:Label ID="lblCommision" runat="server" /><br />
                <asp:Label ID="lblPic" runat="server" /><br />
                <asp:DataList ID="dlPic" runat="server" RepeatColumns="5" RepeatDirection="Horizontal">
                    <ItemTemplate>
                        <a href='<%# js_ShowBigPic(Eval("NID"), 0, 800) %>'><img src='<%# FormatURL(Eval("NID"), 80, 60) %>' border="0" alt='<%# Eval("SZDESC") %>' /></a>
                    </ItemTemplate>
                </asp:DataList>
                <asp:LinkButton ID="btnAddToNote" runat="server" Text="Добави в бележника" OnClick="btnAddToNote_Click" />
                <asp:Label ID="lblAddToNote" runat="server" />
                <asp:LinkButton ID="btnSendToFriend" runat="server" Text="Изпрати на приятел" />
                <asp:LinkButton ID="LinkButton1" runat="server" Text="Печат" OnClientClick="window.print();" OnClick="btnPrintOffer_Click" />
                <asp:LinkButton ID="btnIncorectOffer" runat="server" Text="Некоректна оферта" OnClick="btnIncorectOffer_Click" />
            </td>
            <td id="tblTopBannerR5" runat="server" valign="top"></td>
        </tr>
    </table>
    Вид имот: <asp:Label ID="lblTypeProperty" runat="server" /><br />
    Площ: <asp:Label ID="lblAreaSize" runat="server" /> кв.м.<br />
    Район: <asp:Label ID="lblRaion" runat="server" /><br />
    <asp:UpdatePanel ID="pnlValuta" runat="server">
        <ContentTemplate>
            Цена: <asp:Label ID="lblPrice" runat="server" />
            <asp:DropDownList ID="ddlValuta" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlValuta_SelectedIndexChanged" /><br />
            Цена на кв.м.: <asp:Label ID="lblPriceM2" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:HyperLink ID="btnGoToMap" runat="server" Text="Виж на картата" Target="_blank" /><br />
    Вид строителство: <asp:Label ID="lblTipStr" runat="server" /><br />
    Строителен етап: <asp:Label ID="lblStrEtap" runat="server" /><br />
    Отопление: <asp:Label ID="lblOtoplenie" runat="server" /><br />
    Състояние: <asp:Label ID="lblSyst" runat="server" /><br />
    Етаж: <asp:Label ID="lblEtag" runat="server" /> от <asp:Label ID="lblEtagTotal" runat="server" /><br />
    Екстри: <asp:Label ID="lblExtras" runat="server" /><br />
    <asp:Label ID="lblDesc" runat="server" /><br />
    <asp:Label ID="lblInfoUser" runat="server" />
    <asp:LinkButton ID="btnMoreOffers" runat="server" Text="Още оферти от този рекламодател" OnClick="btnMoreOffers_Click" /><br />
    <asp:Label ID="lblInfoUserMain" runat="server" />
    <asp:LinkButton ID="btnMoreOffersCompany" runat="server" Text="Всички оферти на фирмата" OnClick="btnMoreOffersCompany_Click" /><br />
    <asp:LinkButton ID="btnMoreSearch" runat="server" Text="Към търсенето" OnClientClick="location.href='Search.aspx'; return false;" /><br />
    <uc:ucSendMessageToOwner ID="SendMessage" runat="server" />
</asp:Content>
