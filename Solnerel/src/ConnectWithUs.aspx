<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.ConnectWithUs" %>
<%@ Register Src="~/user_controls/ucConnectWithUs.ascx" TagPrefix="uc" TagName="ucConnectWithUs" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <uc:ucConnectWithUs ID="CWU" runat="server" />
</asp:Content>
