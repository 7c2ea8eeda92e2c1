/*
 * On first load only, prefills the send-to-friend control with a message linking to the offer
 * whose id is in the request; without an id the control's message is left as it is.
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
    public class SendOfferToFriend : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Solnerel.user_controls.ucSendToFriend SendToFriend;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack && Request["id"] != null)
            {
                SendToFriend.Message = "Харесах този имот в страницата на " + Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.DefaultSite) + ": http://" + Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.DefaultSite) + "/Offer.aspx?id=" + Request["id"] + " мисля, че ще е атрактивен за теб!";
            }
        }
    }
}
