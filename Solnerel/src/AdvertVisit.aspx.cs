/*
 * Counts a click on an advert and forwards the visitor to the advert's target; a missing, zero or
 * inactive advert sends them to the main page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solnerel
{
   public partial class AdvertVisit : System.Web.UI.Page
   {
      protected void Page_Load(object sender, EventArgs e)
      {
         int id = Nomekl.GetInteger(0, Request["id"]);
         if (id > 0)
         {
            string url = Tools.PageManager(Tools.Pages.Main);
            Advert MyAdvert = new Advert(id);
            // Only adverts with status 0 count a visit and redirect; AdvertsBuy sets this status
            // from the buyer's own status.
            if (MyAdvert.nStatus == 0)
            {
               Advert.SaveVisit(MyAdvert);
               url = MyAdvert.SZURL;
               if (MyAdvert.SZURL.IndexOf("http://") == -1 && MyAdvert.SZURL.IndexOf("https://") == -1 && !MyAdvert.SZURL.StartsWith("ShowClientAdvert.aspx") && MyAdvert.Sold == true)
               {
                  url = "http://" + MyAdvert.SZURL;
               }
            }

            Response.Redirect(url);

         }
         else
         {
            Response.Redirect(Tools.PageManager(Tools.Pages.Main));
         }
      }
   }
}
