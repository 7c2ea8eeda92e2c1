<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="System.Web.UI.Page" %>
<%@ Register Src="~/user_controls/ucForumTheme.ascx" TagPrefix="uc" TagName="ucForumTheme" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <uc:ucForumTheme ID="forumTheme" runat="server" />
</asp:Content>
