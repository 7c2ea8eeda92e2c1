/*
 * Sends a visitor from an advert id to that advert's stored URL. When no id is given, or the
 * advert has no URL, it sends them to the portal's home address instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Solnerel;

namespace Solnerel
{
    public partial class ShowAdvert : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Request["id"] looks in the query string, form, cookies and server variables.
            if (Request["id"] != null)
            {
                // The raw id goes through Nomekl.GetInteger with 0 as its first argument, and the
                // advert is then loaded by the result.
                int ID_Advert = Nomekl.GetInteger(0,Request["id"]);
                Solnerel.Advert adv = new Solnerel.Advert(ID_Advert);
                if (adv.SZURL != string.Empty)
                {
                    // Response.Redirect ends the current response, so nothing after it in this
                    // handler runs.
                    Response.Redirect(adv.SZURL);
                }
                else
                {
                    Response.Redirect("http://www.realty-portal.example");
                }
            }
            else
            {
                Response.Redirect("http://www.realty-portal.example");
            }
        }
    }
}
