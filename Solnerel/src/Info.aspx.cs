/*
 * Shows the RTF content chosen by the id query value, once on the first load.
 */
using System;

namespace Solnerel {

	public class Info : System.Web.UI.Page {

        protected System.Web.UI.WebControls.Label lblInfo;

		protected void Page_Load(object sender, System.EventArgs e) {
            if (!IsPostBack) {
                lblInfo.Text = cRTF.GetRTF(Nomekl.GetInteger(0, Request["id"]));
            }
        }
    }
}
