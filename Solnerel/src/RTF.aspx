<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.RTF" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>Текст на страницата на карето</h3>
    <asp:TextBox ID="txtText" runat="server" TextMode="MultiLine" Rows="15" Columns="80" /><br />
    <mb:BasicLinkButton ID="btnSave" runat="server" Text="Запиши" Width="120" OnClick="btnSave_Click" />
    <asp:Label ID="lblInfo" runat="server" />
</asp:Content>
