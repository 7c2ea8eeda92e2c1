<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucForumGroup" %>
<asp:DataList ID="dlData" runat="server" DataKeyField="NID">
    <ItemTemplate>
        <asp:LinkButton ID="btnShow" runat="server" CommandName="show" Text='<%# Eval("SZTHEMANAME") %>' />
        (коментари: <%# Eval("NCOUNT_VISITORS") %>)
    </ItemTemplate>
</asp:DataList>
