/*
 * Account bill panel: the host calls SetBill to show a user's bill amount, and the bill button
 * sends the user to the My Account page. Page_Load does nothing, so the amount appears only if
 * SetBill is called.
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
    public class ucBills : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.Panel pnlBill;
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblBill;
        protected System.Web.UI.WebControls.Label lblBillInfo;
        protected System.Web.UI.WebControls.Label lblBillVal;
        protected System.Web.UI.WebControls.Label lblAbon;
        protected System.Web.UI.WebControls.Label lblAbonInfo;
        protected System.Web.UI.WebControls.Label lblAbonCount;
        protected System.Web.UI.WebControls.LinkButton btnFill;
        protected System.Web.UI.WebControls.LinkButton btnBill;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnBill_Click(object sender, EventArgs e)
        {
            Response.Redirect(Tools.PageManager(Tools.Pages.MyAccount));
        }

        /// <summary>
        /// The "0.##" format drops trailing zeros and rounds to two decimals. For example, 12
        /// becomes "12", 12.5 becomes "12.5", and 12.456 becomes "12.46".
        /// </summary>
        public void SetBill(int id_user)
        {
            lblBillInfo.Text = UserSite.UserBill(id_user).ToString("0.##");
        }
    }
}
