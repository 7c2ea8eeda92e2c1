<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.AccountProperty" %>
<%@ Register Src="~/user_controls/ucAccountProperty.ascx" TagPrefix="uc" TagName="ucAccountProperty" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>Моите имоти</h3>
    <mb:BasicLinkButton ID="btnAdd" runat="server" Text="Добави имот" Width="150" OnClick="btnAdd_Click" />
    <div id="divEditProperty" runat="server" visible="false">
        <uc:ucAccountProperty ID="AccProp" runat="server" />
        <mb:BasicLinkButton ID="btnSave" runat="server" Text="Запиши" Width="120" OnClick="btnSave_Click" />
        <mb:BasicLinkButton ID="btnClose" runat="server" Text="Затвори" Width="120" OnClick="btnClose_Click" />
    </div>
    <asp:DataList ID="dlData" runat="server" DataKeyField="nid">
        <ItemTemplate>
            <img src='pic.aspx?id=<%# Eval("nID_Pic") %>&amp;w=80&amp;h=60' alt="" />
            <a href='Offer.aspx?id=<%# Eval("nid") %>'>Обява № <%# Eval("nprop_id") %></a>
            <%# Eval("SZUSLUGA") %>, <%# Eval("SZTIPIMOT") %>, <%# Eval("SZRAION") %>,
            <%# Eval("ncena") %> <%# Eval("SZVAL") %>, <%# Eval("nsizetotal") %> кв.м.,
            валидна до <%# Eval("dValidTo") %>, <%# Eval("nStatus").ToString() == "0" ? "актуална" : "неактуална" %>
            <%# Eval("szStatusAdmin") %> <%# Eval("szVIP") %>
            <asp:LinkButton ID="btnEdit" runat="server" CommandName="Edit" Text="Редактирай" />
            <asp:LinkButton ID="btnDeActive" runat="server" CommandName="DeActive" Text="Направи неактуална" Visible='<%# Eval("nStatus").ToString() == "0" %>' />
            <asp:LinkButton ID="btnActive" runat="server" CommandName="Active" Text="Направи актуална" Visible='<%# Eval("nStatus").ToString() != "0" %>' />
            <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" Text="Изтрий" />
            <a href='MakeVIP.aspx?id=<%# Eval("nid") %>&amp;type=0'>ВИП обява</a>
            <a href='MakeVIP.aspx?id=<%# Eval("nid") %>&amp;type=1'>ВИП линк</a>
            <a href='MakeVIP.aspx?id=<%# Eval("nid") %>&amp;type=2'>Повдигане</a>
            <a href='OfferSendTo.aspx?id=<%# Eval("nid") %>'>Изпрати до търсещите</a>
        </ItemTemplate>
    </asp:DataList>
</asp:Content>
