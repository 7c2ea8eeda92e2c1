<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="System.Web.UI.Page" %>
<%@ Register Src="~/user_controls/ucForumGroup.ascx" TagPrefix="uc" TagName="ucForumGroup" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h2>Форум: теми</h2>
    <uc:ucForumGroup ID="forumGroup" runat="server" />
</asp:Content>
