<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucAccountPropertyB" %>
<%@ Register Src="~/user_controls/ucAddPic.ascx" TagPrefix="uc" TagName="ucAddPic" %>
<%@ Register Src="~/ucListPic.ascx" TagPrefix="uc" TagName="ucListPic" %>
<asp:Panel ID="pnlBG" runat="server">
    <asp:Label ID="lblID" runat="server" Visible="false" />
    <asp:Label ID="lblStat" runat="server" Visible="false" />
    <table>
        <tr><td><asp:Label ID="Label2" runat="server" Text="Номер на сградата:" /></td>
            <td><asp:Label ID="lblProp_ID" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblTypeProp" runat="server" Text="Вид сграда:" /></td>
            <td><asp:DropDownList ID="ddlTypeProp" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblKomision" runat="server" Text="Предназначение:" /></td>
            <td><asp:DropDownList ID="ddlPrednazn" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblRaion" runat="server" Text="Район:" /></td>
            <td><asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
                <asp:DropDownList ID="ddlRaion1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlRaion_SelectedIndexChanged" />
                <asp:DropDownList ID="ddlRaion2" runat="server" />
            </ContentTemplate></asp:UpdatePanel></td></tr>
        <tr><td><asp:Label ID="lblStrSma" runat="server" Text="Строителство:" /></td>
            <td><asp:DropDownList ID="ddlStrSma" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblStrEtap" runat="server" Text="Етап на строителство:" /></td>
            <td><asp:DropDownList ID="ddlStrEtap" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblEtag" runat="server" Text="Етажност:" /></td>
            <td><asp:DropDownList ID="ddlEtag" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblSrok" runat="server" Text="Срок на завършване:" /></td>
            <td><asp:TextBox ID="txtSrok" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblMap" runat="server" Text="Карта:" /></td>
            <td><asp:TextBox ID="txtMap" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblShortDesc" runat="server" Text="Кратко описание:" /><asp:Label ID="Label1" runat="server" Text="*" /></td>
            <td><asp:TextBox ID="txtShortDesc" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblDesc" runat="server" Text="Описание:" /></td>
            <td><asp:TextBox ID="txtDesc" runat="server" TextMode="MultiLine" /></td></tr>
    </table>
    <uc:ucAddPic ID="AddPic" runat="server" />
    <mb:BasicLinkButton ID="btnSavePic" runat="server" Text="Добави снимката" Width="150" OnClick="btnSavePic_Click" />
    <uc:ucListPic ID="ListPic" runat="server" HaveButtons="true" PicWidth="200" />
    <asp:Label ID="lblInfo" runat="server" />
    <br />
    <asp:LinkButton ID="btnShowProperty" runat="server" Text="Покажи имотите в сградата" OnClick="btnShowProperty_Click" />
    <asp:LinkButton ID="btnHideProperty" runat="server" Text="Скрий имотите в сградата" OnClick="btnHideProperty_Click" />
    <asp:DataList ID="dlData" runat="server" DataKeyField="nid">
        <ItemTemplate>
            <img src='<%# FormatURL(Eval("nID_Pic"), 80, 60) %>' alt="" />
            <a href='Offer.aspx?id=<%# Eval("nid") %>'>Обява № <%# Eval("nprop_id") %></a>
            <%# Eval("SZTIPIMOT") %>, <%# Eval("ncena") %> <%# Eval("SZVAL") %>, <%# Eval("nsizetotal") %> кв.м.,
            валидна до <%# Eval("dValidTo") %> <%# Eval("szStatusAdmin") %> <%# Eval("szVIP") %>
            <asp:LinkButton ID="btnStatus" runat="server" CommandName='<%# GetBtnStatusCommand(Eval("nStatus")) %>' Text='<%# GetBtnStatusText(Eval("nStatus")) %>' />
            <asp:LinkButton ID="btnActualize" runat="server" CommandName="Actualize" Text="Поднови" Visible='<%# GetBtnActualizeText(Eval("dDateValidTo")) %>' />
            <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" Text="Изтрий" />
            <asp:LinkButton ID="btnSendTo" runat="server" CommandName="SendTo" Text="Изпрати до търсещите" />
            <a href='<%# GetURL_MakeVIP(Eval("nid"), 0) %>'>ВИП обява</a>
            <a href='<%# GetURL_MakeVIP(Eval("nid"), 1) %>'>ВИП линк</a>
            <a href='<%# GetURL_MakeVIP(Eval("nid"), 2) %>'>Повдигане</a>
        </ItemTemplate>
    </asp:DataList>
</asp:Panel>
