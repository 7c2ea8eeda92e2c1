namespace Solnerel
{
   public partial class ErrorPage
   {
       protected global::System.Web.UI.WebControls.Label lblInfo;
   }
}
