namespace Solnerel.user_controls
{
    public partial class ucForumAddComment
    {
        protected global::System.Web.UI.WebControls.Label lblAddComment;
        protected global::System.Web.UI.WebControls.Label lblVisitorName;
        protected global::System.Web.UI.WebControls.TextBox txtVisitorName;
        protected global::System.Web.UI.WebControls.Label lblComment;
        protected global::System.Web.UI.WebControls.TextBox txtComment;
        protected global::System.Web.UI.WebControls.Label lblRes;
    }
}
