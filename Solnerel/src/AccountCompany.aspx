<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.AccountCompany" %>
<%@ Register Src="~/user_controls/ucAccountCompany.ascx" TagPrefix="uc" TagName="ucAccountCompany" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <uc:ucAccountCompany ID="accountCompany" runat="server" />
</asp:Content>
