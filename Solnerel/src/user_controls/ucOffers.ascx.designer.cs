namespace Solnerel.user_controls
{
    public partial class ucOffers
    {
        protected global::System.Web.UI.WebControls.Label lblActiveOffersCount;
        protected global::System.Web.UI.WebControls.Label lblInActiveOfferCount;
        protected global::System.Web.UI.WebControls.Label lblVIPOffersInfo;
        protected global::System.Web.UI.WebControls.Label lblVipLinkCount;
        protected global::System.Web.UI.WebControls.Label lblPovdOfferCount;
    }
}
