namespace Solnerel
{
   public partial class ucLandscape
   {
       protected global::System.Web.UI.WebControls.DataList dlData;
   }
}
