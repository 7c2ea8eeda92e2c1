namespace Solnerel.user_controls
{
    public partial class ucForumTheme
    {
        protected global::Solnerel.user_controls.ucForumAddComment add_comment;
        protected global::System.Web.UI.WebControls.DataList dlData;
        protected global::System.Web.UI.WebControls.Label lblTheme;
        protected global::System.Web.UI.WebControls.Label lblText;
    }
}
