/*
 * User control whose Set fills lblAdvertInfo with the count Advert.AdvertCount returns for a user
 * id; the host must call Set, since Page_Load does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Solnerel
{
    public class ucMyAdverts : System.Web.UI.UserControl
    {
        protected Panel pnlBill;
        protected Label lblTitle;
        protected Label lblBill;
        protected Label lblAdvertInfo;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public void Set(Int32 id_user)
        {
            lblAdvertInfo.Text = Advert.AdvertCount(id_user).ToString();
        }
    }
}
