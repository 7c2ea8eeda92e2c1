<%@ Control Language="C#" Inherits="Solnerel.user_controls.ucOffers" %>
Моите обяви<br />
Активни: <asp:Label ID="lblActiveOffersCount" runat="server" Text="0" /><br />
Неактивни: <asp:Label ID="lblInActiveOfferCount" runat="server" Text="0" /><br />
ВИП обяви: <asp:Label ID="lblVIPOffersInfo" runat="server" Text="0" /><br />
ВИП връзки: <asp:Label ID="lblVipLinkCount" runat="server" Text="0" /><br />
Повдигнати: <asp:Label ID="lblPovdOfferCount" runat="server" Text="0" />
