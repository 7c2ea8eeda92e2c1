<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.Offers" %>
<%@ Register Src="~/user_controls/ucOffersList.ascx" TagPrefix="uc" TagName="ucOffersList" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <mb:BasicLinkButton ID="btnCorectSearch" runat="server" Width="160" Text="Коригирай търсенето" OnClick="btnCorectSearch_Click" />
    <mb:BasicLinkButton ID="btnNewSearch" runat="server" Width="130" Text="Ново търсене" OnClick="btnNewSearch_Click" />
    <asp:Label ID="lblBuildingInfo" runat="server" />
    <uc:ucOffersList ID="dlOffersLinks" runat="server" />
    <asp:Label ID="lblPagingTop" runat="server" />
    <asp:Label ID="lblCurrentOffersTop" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Label ID="lblInfoNotes" runat="server" />
            <asp:DataList ID="dlData" runat="server" DataKeyField="nid">
                <ItemTemplate>
                    <asp:Panel ID="pnlOffer" runat="server" BackColor='<%# GetBackGrColor(Eval("BackColor")) %>' ForeColor='<%# GetFontColor(Eval("FontColor")) %>'>
                        <a href='<%# JSDisplayOffer(Eval("nid")) %>'><img src='<%# FormatURL(Eval("nID_Pic"), 120, 90) %>' border="0" alt="" /></a>
                        <a href='<%# JSDisplayOffer(Eval("nid")) %>'><%# Eval("SZTIPIMOT") %>, <%# Eval("SZRAION") %></a>
                        <%# Eval("szVIP") %><br />
                        <%# GetTextWithPrefix("Цена: ", FormatPrice(Eval("ncena"))) %> <%# Eval("SZVAL") %>
                        <%# GetTextWithPrefix(" Площ: ", Eval("nsizetotal")) %> кв.м.
                        <%# GetTextWithPrefix(" Етаж: ", Eval("szEtag")) %>
                        <%# GetTextWithPrefix(" Строителство: ", Eval("SZTIPSTR")) %><br />
                        <%# HttpUtility.HtmlEncode(Eval("szDescShort")) %><br />
                        <%# CreatePics(Eval("FirstPic")) %>
                        <%# GetTextWithPrefix("Обявена от: ", Eval("SZOBIAVAOT")) %>
                        <%# GetTextWithPrefix(" Актуална към: ", Eval("dDateUpdateText")) %>
                        <asp:LinkButton ID="btnAddToNote" runat="server" CommandName="AddToNote" Text="Добави в бележника" />
                    </asp:Panel>
                </ItemTemplate>
            </asp:DataList>
        </ContentTemplate>
    </asp:UpdatePanel>
    <mb:BasicLinkButton ID="btnFirst" runat="server" Width="80" Text="Първа" OnClick="btnFirst_Click" />
    <mb:BasicLinkButton ID="btnPrev" runat="server" Width="100" Text="Предишна" OnClick="btnPrev_Click" />
    <asp:Label ID="lblCurrentPage" runat="server" />
    <asp:Label ID="lblCurrentOffers" runat="server" />
    <mb:BasicLinkButton ID="btnNext" runat="server" Width="100" Text="Следваща" OnClick="btnNext_Click" />
    <mb:BasicLinkButton ID="btnLast" runat="server" Width="80" Text="Последна" OnClick="btnLast_Click" />
    <asp:Label ID="lblPages" runat="server" />
</asp:Content>
