<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucLeftMenu" %>
<asp:DataList ID="dlUsl" runat="server" DataKeyField="NID">
    <ItemTemplate>
        <img src='<%# SetCheckBox(Eval("NID")) %>' alt="" />
        <asp:LinkButton ID="btnUsl" runat="server" CommandName="Usl" Text='<%# Eval("SZNAME") %>' />
    </ItemTemplate>
</asp:DataList>
