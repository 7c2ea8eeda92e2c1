<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.MySearch" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>Моите търсения</h3>
    <asp:DataList ID="dlData" runat="server" DataKeyField="nID">
        <ItemTemplate>
            <asp:Panel ID="pnlSearch" runat="server" BackColor='<%# GetBackGrColor(Eval("BackColor")) %>' ForeColor='<%# GetFontColor(Eval("FontColor")) %>'>
                Търсене № <%# Eval("nid_num") %> от <%# Eval("dDate", "{0:dd.MM.yyyy}") %>: <%# Eval("szUsluga") %>, <%# Eval("szMainRaion") %> <%# Eval("szRaioni") %><br />
                вид имот: <%# Eval("szProperties") %>; площ: <%# Eval("nplosht_from") %> - <%# Eval("nplosht_to") %> кв.м.;
                цена: <%# Eval("nprice_from") %> - <%# Eval("nprice_to") %> <%# Eval("szValuta") %>; етаж: <%# Eval("szEtagFrom") %> - <%# Eval("szEtagTo") %><br />
                строителство: <%# Eval("szTipStr") %>; етап: <%# Eval("szStrEtap") %>; състояние: <%# Eval("szSyst") %>;
                отопление: <%# Eval("szOtoplenie") %>; комисионна: <%# Eval("szKomision") %>; екстри: <%# Eval("szExtri") %>; обява от: <%# Eval("szObiavaOt") %>
                <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" Text="Изтрий" />
            </asp:Panel>
        </ItemTemplate>
    </asp:DataList>
</asp:Content>
