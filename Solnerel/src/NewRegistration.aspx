<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.NewRegistration" %>
<%@ Register Src="~/user_controls/ucLogIn2.ascx" TagPrefix="uc" TagName="ucLogIn2" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h2><asp:Label ID="lblInfoTop" runat="server" Text="Нова регистрация" /></h2>
    <p><asp:Label ID="lblInfo" runat="server" /></p>
    <p>Изберете вида на акаунта:</p>
    <asp:DataList ID="dlData" runat="server" DataKeyField="NID">
        <ItemTemplate>
            <asp:LinkButton ID="btnType" runat="server" CommandName="Choose" Text='<%# Eval("SZNAME") %>' />
        </ItemTemplate>
    </asp:DataList>
    <uc:ucLogIn2 ID="LogIn" runat="server" Visible="false" />
</asp:Content>
