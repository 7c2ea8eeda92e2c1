public partial class ucListPic
{
    protected global::System.Web.UI.WebControls.Label lblID_Owner;
    protected global::System.Web.UI.WebControls.Label lblWidth;
    protected global::System.Web.UI.WebControls.Label lblHeight;
    protected global::System.Web.UI.WebControls.Label lblHaveButtons;
    protected global::System.Web.UI.WebControls.DataList dlPic;
}
