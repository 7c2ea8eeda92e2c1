<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.MyAccount" %>
<%@ Register Src="~/user_controls/ucTransferMoney.ascx" TagPrefix="uc" TagName="ucTransferMoney" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>Моята сметка</h3>
    <asp:Label ID="lblAccountInfo" runat="server" />
    <asp:LinkButton ID="btnTransferMoney" runat="server" Text="Прехвърли пари" OnClick="btnTransferMoney_Click" />
    <table id="tblTransferMoney" runat="server" visible="false">
        <tr>
            <td>
                <uc:ucTransferMoney ID="TM" runat="server" />
                <mb:BasicLinkButton ID="btnTransfer" runat="server" Text="Прехвърли" Width="120" OnClick="btnTransfer_Click" />
                <mb:BasicLinkButton ID="btnCloseTransferMoney" runat="server" Text="Затвори" Width="120" OnClick="btnCloseTransferMoney_Click" />
            </td>
        </tr>
    </table>
    <br />
    <asp:RadioButton ID="rbAll" runat="server" GroupName="TipPrihod" Checked="true" AutoPostBack="true" OnCheckedChanged="tipPrihod_Change" Text="всички" />
    <asp:RadioButton ID="rbPrihod" runat="server" GroupName="TipPrihod" AutoPostBack="true" OnCheckedChanged="tipPrihod_Change" Text="приходи" />
    <asp:RadioButton ID="rbRazhod" runat="server" GroupName="TipPrihod" AutoPostBack="true" OnCheckedChanged="tipPrihod_Change" Text="разходи" />
    <asp:GridView ID="gvData" runat="server" AllowPaging="true" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="DDATE" HeaderText="Дата" />
            <asp:BoundField DataField="szOperation" HeaderText="Операция" />
            <asp:BoundField DataField="NVALUE" HeaderText="Сума" />
            <asp:BoundField DataField="SZDESC" HeaderText="Описание" />
        </Columns>
    </asp:GridView>
    <asp:Label ID="lblBotomInfo" runat="server" />
</asp:Content>
