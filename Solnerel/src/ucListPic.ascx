<%@ Control Language="C#" Inherits="ucListPic" %>
<asp:Label ID="lblID_Owner" runat="server" Visible="false" />
<asp:Label ID="lblWidth" runat="server" Visible="false" />
<asp:Label ID="lblHeight" runat="server" Visible="false" />
<asp:Label ID="lblHaveButtons" runat="server" Visible="false" />
<asp:DataList ID="dlPic" runat="server" DataKeyField="NID" OnItemCommand="dlPic_ItemCommand">
    <ItemTemplate>
        <asp:Image ID="imgPic" runat="server" ImageUrl='<%# FormatURL(Eval("NID"), GetWidth()) %>' />
        <asp:LinkButton ID="btnUp" runat="server" CommandName="Up" Text="Нагоре" Visible='<%# ShowButtons() %>' />
        <asp:LinkButton ID="btnDown" runat="server" CommandName="Down" Text="Надолу" Visible='<%# ShowButtons() %>' />
        <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" Text="Изтрий" Visible='<%# ShowButtons() %>' />
    </ItemTemplate>
</asp:DataList>
