<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucStaffShow" %>
<asp:DataList ID="dlData" runat="server">
    <ItemTemplate>
        <asp:Image ID="imgPic" runat="server" ImageUrl='<%# FormatURL(Eval("ID_PIC"), 100) %>' Visible='<%# Eval("ID_PIC") != DBNull.Value %>' />
        <b><%# Eval("SZNAME") %></b><br />
        <%# Eval("SZDESC") %>
    </ItemTemplate>
</asp:DataList>
