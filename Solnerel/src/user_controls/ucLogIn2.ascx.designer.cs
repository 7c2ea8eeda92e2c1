namespace Solnerel.user_controls
{
    public partial class ucLogIn2
    {
        protected global::System.Web.UI.WebControls.Label lblUserName;
        protected global::System.Web.UI.WebControls.TextBox txtUserName;
        protected global::System.Web.UI.WebControls.Label lblPass;
        protected global::System.Web.UI.WebControls.TextBox txtPass;
        protected global::System.Web.UI.WebControls.LinkButton btnLogIn;
        protected global::System.Web.UI.WebControls.Label lblInfo;
    }
}
