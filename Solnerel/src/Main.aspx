<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="Solnerel.Main" %>
<%@ Register Src="~/user_controls/ucOffersList.ascx" TagPrefix="uc" TagName="ucOffersList" %>
<asp:Content ID="Content1" ContentPlaceHolderID="mainContent" runat="server">
    <asp:Panel ID="pnlAdvert" runat="server">
        <div id="div3" runat="server">
            <asp:Label ID="lblTitleAdv" runat="server" />
            <asp:LinkButton ID="btnMyAdverts" runat="server" Text="Моите реклами" OnClick="btnMoiteReklami_Click" />
        </div>
        <div id="div2" runat="server">
            <asp:DataList ID="dlAdvert" runat="server" RepeatDirection="Horizontal" RepeatColumns="4">
                <ItemTemplate>
                    <asp:Panel ID="pnlAdvertItem" runat="server" BackColor='<%# GetColor(Eval("SZCOLOR")) %>'>
                        <a href='<%# Eval("szShowUrl") %>' target="_blank"><%# Eval("szLink") %></a><br />
                        <%# Eval("szShowTextDesc") %>
                    </asp:Panel>
                </ItemTemplate>
            </asp:DataList>
        </div>
    </asp:Panel>
    <div id="div4" runat="server">
        <asp:Panel ID="pnlRaion1" runat="server">
            <div id="div5" runat="server"><asp:Label ID="lblTitleRaion1" runat="server" /></div>
            <div id="divMain" runat="server">
                <asp:DataList ID="dlData" runat="server" DataKeyField="nID" RepeatDirection="Horizontal" RepeatColumns="4">
                    <ItemTemplate>
                        <%# Eval("szTITLE") %><br />
                        <asp:LinkButton ID="btnGrad" runat="server" CommandName="Grad" Text='<%# Eval("szTITLE_Grad") %>' />
                        <asp:LinkButton ID="btnOblast" runat="server" CommandName="Oblast" Text='<%# Eval("szTITLE_Oblast") %>' />
                    </ItemTemplate>
                </asp:DataList>
            </div>
        </asp:Panel>
    </div>
    <div id="div6" runat="server">
        <table>
            <tr>
                <td id="tblTopBannerR2" runat="server"></td>
                <td id="tblTopBannerR3" runat="server"></td>
            </tr>
        </table>
    </div>
    <asp:Panel ID="pnlRaion2" runat="server">
        <div id="div7" runat="server"><asp:Label ID="lblTitleRaion2" runat="server" /></div>
        <div id="div1" runat="server">
            <asp:DataList ID="dlAreas" runat="server" DataKeyField="nID" RepeatDirection="Horizontal" RepeatColumns="4">
                <ItemTemplate>
                    <asp:LinkButton ID="btnShow" runat="server" CommandName="Show" Text='<%# Eval("szNAME") %>' />
                </ItemTemplate>
            </asp:DataList>
        </div>
    </asp:Panel>
    <div id="div8" runat="server">
        <asp:Panel ID="pnlSells" runat="server">
            <div id="div11" runat="server"><asp:Label ID="lblTitleSells" runat="server" /></div>
            <div id="div12" runat="server"><uc:ucOffersList ID="dlLastSells" runat="server" /></div>
        </asp:Panel>
    </div>
    <div id="div13" runat="server">
        <asp:Panel ID="pnlRents" runat="server">
            <div id="div14" runat="server"><asp:Label ID="lblTitleRents" runat="server" /></div>
            <div id="div15" runat="server"><uc:ucOffersList ID="dlLastRents" runat="server" /></div>
        </asp:Panel>
    </div>
    <div id="div16" runat="server"></div>
</asp:Content>
