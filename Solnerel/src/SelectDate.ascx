<%@ Control Language="C#" Inherits="SelectDate" %>
<asp:Label ID="lblYear" runat="server" Text="Година:" />
<asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged">
        <asp:ListItem>2000</asp:ListItem>
        <asp:ListItem>2001</asp:ListItem>
        <asp:ListItem>2002</asp:ListItem>
        <asp:ListItem>2003</asp:ListItem>
        <asp:ListItem>2004</asp:ListItem>
        <asp:ListItem>2005</asp:ListItem>
        <asp:ListItem>2006</asp:ListItem>
        <asp:ListItem>2007</asp:ListItem>
        <asp:ListItem>2008</asp:ListItem>
        <asp:ListItem>2009</asp:ListItem>
        <asp:ListItem>2010</asp:ListItem>
        <asp:ListItem>2011</asp:ListItem>
        <asp:ListItem>2012</asp:ListItem>
        <asp:ListItem>2013</asp:ListItem>
        <asp:ListItem>2014</asp:ListItem>
        <asp:ListItem>2015</asp:ListItem>
        <asp:ListItem>2016</asp:ListItem>
        <asp:ListItem>2017</asp:ListItem>
        <asp:ListItem>2018</asp:ListItem>
        <asp:ListItem>2019</asp:ListItem>
        <asp:ListItem>2020</asp:ListItem>
        <asp:ListItem>2021</asp:ListItem>
        <asp:ListItem>2022</asp:ListItem>
        <asp:ListItem>2023</asp:ListItem>
        <asp:ListItem>2024</asp:ListItem>
        <asp:ListItem>2025</asp:ListItem>
        <asp:ListItem>2026</asp:ListItem>
        <asp:ListItem>2027</asp:ListItem>
        <asp:ListItem>2028</asp:ListItem>
        <asp:ListItem>2029</asp:ListItem>
        <asp:ListItem>2030</asp:ListItem>
        <asp:ListItem>2031</asp:ListItem>
        <asp:ListItem>2032</asp:ListItem>
        <asp:ListItem>2033</asp:ListItem>
        <asp:ListItem>2034</asp:ListItem>
        <asp:ListItem>2035</asp:ListItem>
</asp:DropDownList>
<asp:Label ID="lblMonth" runat="server" Text="Месец:" />
<asp:DropDownList ID="ddlMonth" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged">
        <asp:ListItem Value="1" Text="януари" />
        <asp:ListItem Value="2" Text="февруари" />
        <asp:ListItem Value="3" Text="март" />
        <asp:ListItem Value="4" Text="април" />
        <asp:ListItem Value="5" Text="май" />
        <asp:ListItem Value="6" Text="юни" />
        <asp:ListItem Value="7" Text="юли" />
        <asp:ListItem Value="8" Text="август" />
        <asp:ListItem Value="9" Text="септември" />
        <asp:ListItem Value="10" Text="октомври" />
        <asp:ListItem Value="11" Text="ноември" />
        <asp:ListItem Value="12" Text="декември" />
</asp:DropDownList>
<asp:Label ID="lblDay" runat="server" Text="Ден:" />
<asp:DropDownList ID="ddlDay" runat="server" />
