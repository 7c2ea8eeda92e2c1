<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucAdvertBuy" %>
<%@ Register Src="~/user_controls/ucAddPic.ascx" TagPrefix="uc" TagName="ucAddPic" %>
<%@ Register Src="~/ucListPic.ascx" TagPrefix="uc" TagName="ucListPic" %>
<asp:Label ID="lblID" runat="server" Visible="false" />
<asp:Label ID="lblPrice" runat="server" Visible="false" />
<asp:HiddenField ID="hfSetAllValue" runat="server" Value="False" />
<asp:HiddenField ID="hfOldCountDays" runat="server" />
<table id="tblMain" runat="server">
    <tr>
        <td colspan="2"><asp:Label ID="lblTitle" runat="server" Text="Малко рекламно каре" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblUsl" runat="server" Text="Услуга:" /></td>
        <td><asp:Label ID="lblUslData" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblRaion" runat="server" Text="Район:" /></td>
        <td><asp:Label ID="lblAreaData" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="Label2" runat="server" Text="Цена за ден:" /></td>
        <td><asp:TextBox ID="txtPrice" runat="server" ReadOnly="true" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblBuyForDays" runat="server" Text="Срок:" /></td>
        <td><asp:DropDownList ID="ddlCountDays" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCountDays_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblTotalPrice" runat="server" Text="Обща цена:" /></td>
        <td><asp:TextBox ID="txtTotalPrice" runat="server" ReadOnly="true" /></td>
    </tr>
    <tr>
        <td colspan="2"><asp:Label ID="lblInfoAd" runat="server" Text="Съдържание на карето" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblShowTextPic" runat="server" Text="Покажи:" /></td>
        <td>
            <asp:DropDownList ID="ddlShowTextPic" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShowTextPic_Changed">
                <asp:ListItem Value="0" Text="картинка" />
                <asp:ListItem Value="1" Text="текст" />
            </asp:DropDownList>
        </td>
    </tr>
    <tr>
        <td id="pnlText" runat="server" colspan="2">
            <asp:Label ID="lblInfo" runat="server" /><br />
            <asp:Label ID="Label1" runat="server" Text="Заглавие:" />
            <asp:TextBox ID="txtText" runat="server" /><br />
            <asp:Label ID="lblTextDesc1" runat="server" Text="Ред 1:" />
            <asp:TextBox ID="txtTextDesc1" runat="server" /><br />
            <asp:Label ID="lblTextDesc2" runat="server" Text="Ред 2:" />
            <asp:TextBox ID="txtTextDesc2" runat="server" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblColorBG" runat="server" Text="Цвят на фона:" /></td>
        <td><asp:DropDownList ID="ddlColorBg" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlColorBG_Changed" /></td>
    </tr>
    <tr>
        <td id="pnlPic1" runat="server" colspan="2">
            <uc:ucAddPic ID="AddPic" runat="server" />
            <asp:Button ID="btnSavePic" runat="server" Text="Качи картинката" OnClick="btnSavePic_Click" />
            <uc:ucListPic ID="ListPic" runat="server" HaveButtons="true" PicWidth="200" />
        </td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:RadioButton ID="rbOutSiteUrl" runat="server" GroupName="AdvertUrl" Checked="true" Text="Връзка към адрес:" />
            <asp:TextBox ID="txtURL" runat="server" /><br />
            <asp:RadioButton ID="rbUrlToMyOffer" runat="server" GroupName="AdvertUrl" Text="Връзка към моите обяви:" />
            <asp:TextBox ID="txtUrlToMyOffer" runat="server" />
        </td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:Label ID="lblInsideLink" runat="server" Text="Без адрес карето води към собствена страница:" />
            <asp:HyperLink ID="btnInsideLink" runat="server" Text="текст на страницата" />
        </td>
    </tr>
    <tr>
        <td colspan="2"><asp:Label ID="lblDesc" runat="server" /></td>
    </tr>
</table>
