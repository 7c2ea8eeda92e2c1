/*
 * Binds the Bulgarian staff list to the data list on the first load only; postbacks reuse the
 * bound state.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel.user_controls
{
    public class ucStaffShow : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.DataList dlData;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                dlData.DataSource = Staff.Staffs("BG");
                dlData.DataBind();
            }
        }

        
        /// <summary>
        /// Builds a pic.aspx address with only the width given, unlike the Offer page helper, which
        /// also passes a height.
        /// </summary>
        public string FormatURL(object id, object w)
        {
            return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString();
        }
    }
}
