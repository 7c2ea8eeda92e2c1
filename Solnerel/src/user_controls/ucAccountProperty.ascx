<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucAccountProperty" %>
<%@ Register Src="~/user_controls/ucAddPic.ascx" TagPrefix="uc" TagName="ucAddPic" %>
<%@ Register Src="~/ucListPic.ascx" TagPrefix="uc" TagName="ucListPic" %>
<asp:Panel ID="pnlBG" runat="server">
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblStat" runat="server" Visible="false" />
    <table>
        <tr><td><asp:Label ID="Label1" runat="server" Text="Номер на обявата:" /></td>
            <td><asp:Label ID="lblProp_ID" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblBuilding" runat="server" Text="Сграда:" /></td>
            <td><asp:DropDownList ID="ddlBuilding" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBuilding_SelectedIndexChange" /></td></tr>
        <tr><td><asp:Label ID="lblUsluga" runat="server" Text="Услуга:" /></td>
            <td><asp:DropDownList ID="ddlUsluga" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlUsluga_SelectedIndexChange" /></td></tr>
        <tr><td><asp:Label ID="lblRaion" runat="server" Text="Район:" /></td>
            <td><asp:DropDownList ID="ddlRaion1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlRaion_SelectedIndexChanged" />
                <asp:DropDownList ID="ddlRaion2" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblTipImot" runat="server" Text="Вид имот:" /></td>
            <td><asp:DropDownList ID="ddlTipImot" runat="server" OnSelectedIndexChanged="ddlTipImot_SelectedIndexChange" /></td></tr>
        <tr><td><asp:Label ID="lblKomision" runat="server" Text="Комисионна:" /></td>
            <td><asp:DropDownList ID="ddlKomision" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblStrSma" runat="server" Text="Строителство:" /></td>
            <td><asp:DropDownList ID="ddlStrSma" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblStrEtap" runat="server" Text="Етап на строителство:" /></td>
            <td><asp:DropDownList ID="ddlStrEtap" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblSyst" runat="server" Text="Състояние:" /></td>
            <td><asp:DropDownList ID="ddlSyst" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblCena" runat="server" Text="Цена:" /></td>
            <td><asp:TextBox ID="txtCena" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblValuta" runat="server" Text="Валута:" /></td>
            <td><asp:DropDownList ID="ddlValuta" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblPlosht" runat="server" Text="Площ (кв.м.):" /></td>
            <td><asp:TextBox ID="txtPlosht" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblEtag" runat="server" Text="Етаж:" /></td>
            <td><asp:DropDownList ID="ddlEtag" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblEtagTotal" runat="server" Text="Етажност:" /></td>
            <td><asp:DropDownList ID="ddlEtagTotal" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblOtopl" runat="server" Text="Отопление:" /></td>
            <td><asp:DropDownList ID="ddlOtoplenie" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblExtras" runat="server" Text="Екстри:" /></td>
            <td><asp:CheckBoxList ID="lbExtras" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblDays" runat="server" Text="Актуалност:" /></td>
            <td><asp:DropDownList ID="ddlActualnost" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblStatus" runat="server" Text="Статус:" /></td>
            <td><asp:DropDownList ID="ddlStatus" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblClientNum" runat="server" Text="Ваш номер на обявата:" /></td>
            <td><asp:TextBox ID="txtClientNum" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblMap" runat="server" Text="Карта:" /></td>
            <td><asp:TextBox ID="txtMap" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblDesc" runat="server" Text="Описание:" /></td>
            <td><asp:TextBox ID="txtDesc" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td></td>
            <td><asp:CheckBox ID="chbAlarmMe" runat="server" Text="Съобщавай ми за търсения, съвпадащи с обявата" /></td></tr>
    </table>
    <uc:ucAddPic ID="AddPic" runat="server" />
    <mb:BasicLinkButton ID="btnSavePic" runat="server" Text="Добави снимката" Width="150" OnClick="btnSavePic_Click" />
    <uc:ucListPic ID="ListPic" runat="server" HaveButtons="true" PicWidth="200" />
</asp:Panel>
