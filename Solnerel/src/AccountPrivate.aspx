<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.AccountPrivate" %>
<%@ Register Src="~/user_controls/ucAccountPrivate.ascx" TagPrefix="uc" TagName="ucAccountPrivate" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <uc:ucAccountPrivate ID="accountPrivate" runat="server" />
</asp:Content>
