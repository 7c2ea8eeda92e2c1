namespace Solnerel.user_controls
{
    public partial class ucForumGroup
    {
        protected global::System.Web.UI.WebControls.DataList dlData;
    }
}
