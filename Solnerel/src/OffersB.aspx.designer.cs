namespace Solnerel
{
   public partial class OffersB
   {
      protected global::System.Web.UI.WebControls.Label lblPagingTop;
      protected global::System.Web.UI.WebControls.Label lblCurrentOffersTop;
      protected global::System.Web.UI.UpdatePanel UpdatePanel1;
      protected global::System.Web.UI.WebControls.Label lblInfoNotes;
      protected global::System.Web.UI.WebControls.DataList dlData;
      protected global::MyButton.BasicLinkButton btnFirst;
      protected global::MyButton.BasicLinkButton btnPrev;
      protected global::System.Web.UI.WebControls.Label lblCurrentPage;
      protected global::System.Web.UI.WebControls.Label lblCurrentOffers;
      protected global::MyButton.BasicLinkButton btnNext;
      protected global::MyButton.BasicLinkButton btnLast;
      protected global::System.Web.UI.WebControls.Label lblPages;
   }
}
