<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.ControlsExample" %>
<%@ Register Src="~/ucLandscape.ascx" TagPrefix="uc" TagName="ucLandscape" %>
<%@ Register Src="~/user_controls/ucStaffShow.ascx" TagPrefix="uc" TagName="ucStaffShow" %>
<%@ Register Src="~/user_controls/ucPropListPics.ascx" TagPrefix="uc" TagName="ucPropListPics" %>
<%@ Register Src="~/user_controls/ucSearchEM.ascx" TagPrefix="uc" TagName="ucSearchEM" %>
<%@ Register Src="~/user_controls/ucProd.ascx" TagPrefix="uc" TagName="ucProd" %>
<%@ Register Src="~/SelectDate.ascx" TagPrefix="uc" TagName="SelectDate" %>
<%@ Register Src="~/user_controls/NotatTaxCalc.ascx" TagPrefix="uc" TagName="NotatTaxCalc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>ucLandscape</h3>
    <uc:ucLandscape ID="landscape" runat="server" />
    <h3>ucStaffShow</h3>
    <uc:ucStaffShow ID="staffShow" runat="server" />
    <h3>ucPropListPics</h3>
    <uc:ucPropListPics ID="propListPics" runat="server" />
    <h3>ucSearchEM</h3>
    <uc:ucSearchEM ID="searchEM" runat="server" />
    <h3>ucProd</h3>
    <uc:ucProd ID="prod" runat="server" />
    <h3>SelectDate</h3>
    <uc:SelectDate ID="selectDate" runat="server" />
    <h3>NotatTaxCalc</h3>
    <uc:NotatTaxCalc ID="notatTaxCalc" runat="server" />
    <h3>BasicMenuHyperLink</h3>
    <mb:BasicMenuHyperLink ID="menuHyperLink" runat="server" NavigateUrl="~/Main.aspx" Text="Начало" WidthTotal="200px" />
    <h3>BasicPanel</h3>
    <mb:BasicPanel ID="panel" runat="server" TypePanel="1" WidthTotal="200px" Text="Панел с надпис" />
</asp:Content>
