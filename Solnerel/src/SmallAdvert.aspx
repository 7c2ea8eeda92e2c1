<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.SmallAdvert" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <h3>Малки рекламни карета</h3>
    Услуга:
    <asp:DropDownList ID="ddlUsluga" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlRaion_Changed" />
    Район:
    <asp:DropDownList ID="ddlRaion" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlRaion_Changed" />
    <asp:DataList ID="dlData" runat="server">
        <ItemTemplate>
            <table bgcolor='<%# Eval("SZCOLOR") %>'>
                <tr>
                    <td>
                        <a href='<%# Eval("szShowUrl") %>'><%# Eval("SZTEXT") %><br /><%# Eval("SZTEXTDESC") %><br /><%# Eval("SZTEXTDESC2") %></a>
                    </td>
                </tr>
                <tr>
                    <td>
                        <asp:HyperLink ID="lnkBuy" runat="server" NavigateUrl='<%# "AdvertsBuy.aspx?id=" + Eval("NID") %>'
                            Text='<%# Eval("szStatus") %>' Visible='<%# Eval("NSELL").ToString() == "0" %>' />
                        <asp:Label ID="lblSold" runat="server" Text='<%# Eval("szStatus") + " " + Eval("szFreeFrom") %>'
                            Visible='<%# Eval("NSELL").ToString() != "0" %>' />
                    </td>
                </tr>
            </table>
        </ItemTemplate>
    </asp:DataList>
</asp:Content>
