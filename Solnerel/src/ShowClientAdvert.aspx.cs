/*
 * Page that shows stored rich text by id: when an "id" request value is present, it loads that
 * record and writes its SZTEXT into the label. With no id, the label is left as it was.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
    public class ShowClientAdvert : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lblInfo;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["id"] != null) // постъпил е номер ..
            {
                int id = Nomekl.GetInteger(0, Request["id"]);
                cRTF lb = new cRTF(id);
                lblInfo.Text = lb.SZTEXT;
            }
        }
    }
}
