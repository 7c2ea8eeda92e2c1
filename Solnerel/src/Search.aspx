<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.Search" %>
<%@ Register Src="~/user_controls/ucTxtFromTo.ascx" TagPrefix="uc" TagName="ucTxtFromTo" %>
<%@ Register Src="~/user_controls/ucDdlFromTo.ascx" TagPrefix="uc" TagName="ucDdlFromTo" %>
<%@ Register Src="~/user_controls/ucCheckListBoxNomenkl.ascx" TagPrefix="uc" TagName="ucCheckListBoxNomenkl" %>
<%@ Register Src="~/user_controls/ucRadioListBoxNomenkl.ascx" TagPrefix="uc" TagName="ucRadioListBoxNomenkl" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <asp:Panel ID="pnlAdvert" runat="server">
        <div id="div2" runat="server">
            <asp:Label ID="lblTitleAdvert" runat="server" />
            <asp:LinkButton ID="btnMyAdverts" runat="server" Text="Моите реклами" OnClick="btnMoiteReklami_Click" />
        </div>
        <div id="div5" runat="server">
            <asp:DataList ID="dlAdvert" runat="server" RepeatColumns="4">
                <ItemTemplate>
                    <asp:Panel ID="pnlAdv" runat="server" BackColor='<%# GetColor(Eval("SZCOLOR")) %>'>
                        <a href='<%# Eval("szShowUrl") %>' target="_blank"><%# Eval("szLink") %></a><br />
                        <%# Eval("szShowTextDesc") %>
                    </asp:Panel>
                </ItemTemplate>
            </asp:DataList>
        </div>
    </asp:Panel>
    <div id="div6" runat="server">
        <asp:Panel ID="pnlProperty" runat="server">
            <div id="div3" runat="server"><asp:Label ID="lblTitleProperty" runat="server" /></div>
            <div id="div1" runat="server">
                <asp:DataList ID="listProp" runat="server" RepeatColumns="4">
                    <ItemTemplate><asp:CheckBox ID="chbProp" runat="server" Text='<%# CutText(Eval("SZNAME")) %>' /><asp:Label ID="lblProp" runat="server" Visible="false" Text='<%# Eval("NID") %>' /></ItemTemplate>
                </asp:DataList>
            </div>
        </asp:Panel>
    </div>
    <div id="div4" runat="server">
        <asp:Panel ID="pnlArea" runat="server">
            <div id="div7" runat="server"><asp:Label ID="lblTitleArea" runat="server" /></div>
            <div id="divRaioni" runat="server">
                <asp:CheckBoxList ID="lbRaioni" runat="server" RepeatColumns="4" />
                <asp:LinkButton ID="btnRaioni" runat="server" Text="Всички райони" OnClick="btnRaioni_Click" />
            </div>
        </asp:Panel>
    </div>
    <div id="div8" runat="server">
        <asp:Panel ID="pnlPriceSize" runat="server">
            <div id="div9" runat="server"><asp:Label ID="lblTitlePriceSize" runat="server" /></div>
            <uc:ucTxtFromTo ID="ucSelectSize" runat="server" szTitle="Площ (кв.м.)" />
            <uc:ucTxtFromTo ID="ucSelectPrice" runat="server" szTitle="Цена" />
            <uc:ucRadioListBoxNomenkl ID="ucSelectValuta" runat="server" szTitle="Валута" nNomenklaturaGroup="13" />
            <uc:ucDdlFromTo ID="ucSelectEtag" runat="server" szTitle="Етаж" nNomenklaturaGroup="14" />
            <mb:BasicLinkButton ID="btnBack1" runat="server" Width="100" Text="Назад" OnClick="btnBack_Click" />
            <mb:BasicLinkButton ID="btnClear1" runat="server" Width="100" Text="Изчисти" OnClientClick="document.forms[0].reset(); return false;" />
            <mb:BasicLinkButton ID="btnSearch1" runat="server" Width="100" Text="Търси" OnClick="btnSearch_Click" />
        </asp:Panel>
    </div>
    <div id="div10" runat="server">
        <asp:Panel ID="pnlOtherCrit" runat="server">
            <div id="div11" runat="server"><asp:Label ID="lblTitleOtherCrit" runat="server" /></div>
            <uc:ucCheckListBoxNomenkl ID="ucSelectStrEtap" runat="server" szTitle="Строителен етап" nNomenklaturaGroup="3" />
            <uc:ucCheckListBoxNomenkl ID="ucSelectTipStr" runat="server" szTitle="Вид строителство" nNomenklaturaGroup="4" />
            <uc:ucCheckListBoxNomenkl ID="ucSelectOtoplenie" runat="server" szTitle="Отопление" nNomenklaturaGroup="5" />
            <uc:ucCheckListBoxNomenkl ID="ucSyst" runat="server" szTitle="Състояние" nNomenklaturaGroup="10" />
            <uc:ucCheckListBoxNomenkl ID="ucSelectKomision" runat="server" szTitle="Комисионна" nNomenklaturaGroup="6" />
            <uc:ucRadioListBoxNomenkl ID="ucSortBy" runat="server" szTitle="Подреди по" />
        </asp:Panel>
    </div>
    <div id="div12" runat="server">
        <asp:Panel ID="pnlExtras" runat="server">
            <div id="div13" runat="server"><asp:Label ID="lblTitleExtras" runat="server" /></div>
            <uc:ucCheckListBoxNomenkl ID="ucExtras" runat="server" nNomenklaturaGroup="7" />
        </asp:Panel>
    </div>
    <div id="div14" runat="server">
        <asp:LinkButton ID="btnSendThis" runat="server" Text="Изпрати търсенето до продавачите" OnClick="btnSendThis_Click" />
        <asp:Label ID="lblCountReceivers" runat="server" />
        <asp:LinkButton ID="btnSendTo" runat="server" Text="Избери продавачи" OnClick="btnSendTo_Click" /><br />
        <mb:BasicLinkButton ID="btnSaveSearch" runat="server" Width="150" Text="Запази търсенето" OnClick="btnSaveSearch_Click" />
        <mb:BasicLinkButton ID="btnBack" runat="server" Width="100" Text="Назад" OnClick="btnBack_Click" />
        <mb:BasicLinkButton ID="btnClear" runat="server" Width="100" Text="Изчисти" OnClientClick="document.forms[0].reset(); return false;" />
        <mb:BasicLinkButton ID="btnSearch" runat="server" Width="100" Text="Търси" OnClick="btnSearch_Click" />
        <asp:Label ID="lblSearchSaveInfo" runat="server" />
    </div>
</asp:Content>
