namespace Solnerel
{
    public partial class MySearch
    {
        protected global::System.Web.UI.WebControls.DataList dlData;
    }
}
