namespace Solnerel.user_controls
{
    public partial class ucConnectWithUs
    {
        protected global::System.Web.UI.WebControls.Panel pnlBG;
        protected global::System.Web.UI.WebControls.Label lblID;
        protected global::System.Web.UI.WebControls.TextBox txtMessages;
        protected global::System.Web.UI.WebControls.TextBox txtCode;
        protected MyButton.BasicLinkButton btnSend;
        protected MyButton.BasicLinkButton btnClear;
        protected global::System.Web.UI.WebControls.Label lblRes;
    }
}
