<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.Info" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <asp:Label ID="lblInfo" runat="server" />
</asp:Content>
