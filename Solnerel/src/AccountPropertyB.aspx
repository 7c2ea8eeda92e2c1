<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.AccountPropertyB" %>
<%@ Register Src="~/user_controls/ucAccountPropertyB.ascx" TagPrefix="uc" TagName="ucAccountPropertyB" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>Моите сгради</h3>
    <mb:BasicLinkButton ID="btnAdd" runat="server" Text="Добави сграда" Width="150" OnClick="btnAdd_Click" />
    <asp:Label ID="lblActivateStatus" runat="server" />
    <div id="divEditProperty" runat="server" visible="false">
        <uc:ucAccountPropertyB ID="AccProp" runat="server" />
        <mb:BasicLinkButton ID="btnSave" runat="server" Text="Запиши" Width="120" OnClick="btnSave_Click" />
        <mb:BasicLinkButton ID="btnAddProp" runat="server" Text="Добави имот в сградата" Width="200" OnClick="btnAddProp_Click" />
        <mb:BasicLinkButton ID="btnClose" runat="server" Text="Затвори" Width="120" OnClick="btnClose_Click" />
    </div>
    <asp:RadioButton ID="rbActiveProperty" runat="server" GroupName="status" Text="актуални" Checked="true" AutoPostBack="true" OnCheckedChanged="rbStatus_Click" />
    <asp:RadioButton ID="rbInActiveProperty" runat="server" GroupName="status" Text="неактуални" AutoPostBack="true" OnCheckedChanged="rbStatus_Click" />
    <asp:RadioButton ID="rbAll" runat="server" GroupName="status" Text="всички" AutoPostBack="true" OnCheckedChanged="rbStatus_Click" />
    <br />
    <asp:Label ID="lblCurrentOffersTop" runat="server" /> <asp:Label ID="lblPagingTop" runat="server" />
    <asp:DataList ID="dlData" runat="server" DataKeyField="nid">
        <ItemTemplate>
            <img src='<%# FormatURL(Eval("nID_Pic"), 80, 60) %>' alt="" />
            <b><%# Eval("szShortDesc") %></b> (№ <%# Eval("nprop_id") %>)
            <%# Eval("SZTypeBuild") %>, <%# Eval("SZPrednazn") %>, <%# Eval("SZRAION") %>,
            <%# Eval("SZSTRETAP") %>, срок: <%# Eval("szSrok") %>, валидна до <%# Eval("dValidTo") %> <%# Eval("szStatusAdmin") %>
            <asp:LinkButton ID="btnEdit" runat="server" CommandName="Edit" Text="Редактирай" />
            <asp:LinkButton ID="btnAddUnit" runat="server" CommandName="AddProp" Text="Добави имот" />
            <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" Text="Изтрий" />
        </ItemTemplate>
    </asp:DataList>
    <mb:BasicLinkButton ID="btnFirst" runat="server" Text="Първа" Width="80" OnClick="btnFirst_Click" />
    <mb:BasicLinkButton ID="btnPrev" runat="server" Text="Предишна" Width="100" OnClick="btnPrev_Click" />
    <asp:Label ID="lblCurrentPage" runat="server" /> <asp:Label ID="lblCurrentOffers" runat="server" />
    <mb:BasicLinkButton ID="btnNext" runat="server" Text="Следваща" Width="100" OnClick="btnNext_Click" />
    <mb:BasicLinkButton ID="btnLast" runat="server" Text="Последна" Width="100" OnClick="btnLast_Click" />
    <asp:Label ID="lblPages" runat="server" />
</asp:Content>
