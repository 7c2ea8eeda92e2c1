<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.SelectedProperties" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <asp:Label ID="lblInfo" runat="server" />
    <asp:DataList ID="dlData" runat="server" DataKeyField="nid">
        <ItemTemplate>
            <asp:Panel ID="pnlOffer" runat="server" BackColor='<%# GetBackGrColor(Eval("BackColor")) %>' ForeColor='<%# GetFontColor(Eval("FontColor")) %>'>
                <a href='<%# JSDisplayOffer(Eval("nid")) %>'><img src='<%# FormatURL(Eval("nID_Pic"), 100) %>' border="0" alt="" /></a>
                <a href='<%# JSDisplayOffer(Eval("nid")) %>'><%# Eval("SZTIPIMOT") %>, <%# Eval("SZRAION") %></a><br />
                <%# GetTextWithPrefix("Цена: ", FormatPrice(Eval("ncena"))) %> <%# Eval("SZVAL") %>
                <%# GetTextWithPrefix(" Площ: ", Eval("nsizetotal")) %> кв.м.<br />
                <%# HttpUtility.HtmlEncode(Eval("szDescShort")) %><br />
                <%# CreatePics(Eval("FirstPic")) %>
                <asp:LinkButton ID="btnRemove" runat="server" CommandName="Remove" Text="Премахни от бележника" />
            </asp:Panel>
        </ItemTemplate>
    </asp:DataList>
    <asp:Label ID="lblSendToMail" runat="server" Text="Изпрати бележника по e-mail" /><br />
    <asp:Label ID="lblNoted" runat="server" Text="Бележка:" /><br />
    <asp:TextBox ID="txtNote" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /><br />
    <asp:Label ID="lblMail" runat="server" Text="E-mail:" />
    <asp:TextBox ID="txtSendToMail" runat="server" />
    <asp:LinkButton ID="btnSendToMail" runat="server" Text="Изпрати" OnClick="btnSendToMail_Click" />
    <asp:Label ID="lblRes" runat="server" />
</asp:Content>
