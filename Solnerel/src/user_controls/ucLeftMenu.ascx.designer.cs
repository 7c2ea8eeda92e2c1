namespace Solnerel.user_controls
{
    public partial class ucLeftMenu
    {
        protected global::System.Web.UI.WebControls.DataList dlUsl;
    }
}
