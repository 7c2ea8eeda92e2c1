namespace Solnerel
{
    public partial class AdvertsBuy
    {
        protected global::System.Web.UI.WebControls.Label lblTotal;
        protected global::Solnerel.user_controls.ucAdvertBuy BA;
        protected global::MyButton.BasicLinkButton btnBuyIt;
        protected global::System.Web.UI.WebControls.Label lblInfo;
    }
}
