<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucPropListPics" %>
<asp:Label ID="lblID" runat="server" Visible="false" />
<asp:DataList ID="dlPic" runat="server" DataKeyField="NID" OnItemCommand="dlPic_ItemCommand" RepeatDirection="Horizontal">
    <ItemTemplate>
        <asp:Image ID="imgPic" runat="server" ImageUrl='<%# FormatURL(Eval("NID"), 120, 90) %>' /><br />
        <asp:LinkButton ID="btnUp" runat="server" CommandName="Up" Text="Нагоре" />
        <asp:LinkButton ID="btnDown" runat="server" CommandName="Down" Text="Надолу" />
        <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" Text="Изтрий" />
    </ItemTemplate>
</asp:DataList>
