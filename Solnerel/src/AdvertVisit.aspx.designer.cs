namespace Solnerel
{
   public partial class AdvertVisit
   {
      protected global::System.Web.UI.HtmlControls.HtmlForm form1;
   }
}
