<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.OffersB" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <asp:Label ID="lblPagingTop" runat="server" />
    <asp:Label ID="lblCurrentOffersTop" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Label ID="lblInfoNotes" runat="server" />
            <asp:DataList ID="dlData" runat="server">
                <ItemTemplate>
                    <asp:Panel ID="pnlBuilding" runat="server" BackColor='<%# GetBackGrColor(Eval("BackColor")) %>' ForeColor='<%# GetFontColor(Eval("FontColor")) %>'>
                        <a href='<%# GetOfferURL(Eval("nid")) %>'><img src='<%# FormatURL(Eval("nID_Pic"), 120, 90) %>' border="0" alt="" /></a>
                        <a href='<%# GetOfferURL(Eval("nid")) %>'><%# Eval("SZTypeBuild") %>, <%# Eval("SZRAION") %></a><br />
                        <%# Eval("szShortDesc") %><br />
                        <%# GetTextWithPrefix("Предназначение: ", Eval("SZPrednazn")) %>
                        <%# GetTextWithPrefix(" Етап: ", Eval("SZSTRETAP")) %>
                        <%# GetTextWithPrefix(" Строителство: ", Eval("SZTIPSTR")) %>
                        <%# GetTextWithPrefix(" Срок: ", Eval("szSrok")) %><br />
                        <%# HttpUtility.HtmlEncode(Eval("szDescShort")) %><br />
                        <%# CreatePics(Eval("FirstPic")) %>
                        <%# GetTextWithPrefix("Обявена от: ", Eval("SZOBIAVAOT")) %><br />
                        <a href='<%# GetFreePropertyURL(Eval("nid")) %>'>Свободни обекти</a>
                        <a href='<%# GetPicsURL(Eval("nid")) %>' target="_blank">Всички снимки</a>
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
