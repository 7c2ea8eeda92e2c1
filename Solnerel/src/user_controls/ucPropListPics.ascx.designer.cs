namespace Solnerel.user_controls
{
    public partial class ucPropListPics
    {
        protected global::System.Web.UI.WebControls.Label lblID;
        protected global::System.Web.UI.WebControls.DataList dlPic;
    }
}
