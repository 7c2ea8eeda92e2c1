<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucForumTheme" %>
<%@ Register Src="~/user_controls/ucForumAddComment.ascx" TagPrefix="uc" TagName="ucForumAddComment" %>
<asp:LinkButton ID="btnBackToGroups" runat="server" Text="Към групите" OnClick="btnBackToGroups_Click" />
<asp:LinkButton ID="btnBackToThemes" runat="server" Text="Към темите" OnClick="btnBackToThemes_Click" />
<h2><asp:Label ID="lblTheme" runat="server" /></h2>
<p><asp:Label ID="lblText" runat="server" /></p>
<asp:DataList ID="dlData" runat="server">
    <ItemTemplate>
        <p><b><%# Eval("NNUM") %>. <%# Eval("SZVISITORNAME") %></b> <%# Eval("DDATE") %><br /><%# Eval("SZTEXT") %></p>
    </ItemTemplate>
</asp:DataList>
<uc:ucForumAddComment ID="add_comment" runat="server" />
<asp:LinkButton ID="btnAddComment" runat="server" Text="Добави коментар" OnClick="btnAddComment_Click" />
