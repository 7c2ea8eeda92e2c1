/*
 * A contact form: the panel background is set on the first load, and sending stores the message
 * only if the typed security code matches TextToPicCode.Get(). Clear empties just the message box.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel.user_controls
{
    public partial class ucConnectWithUs : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                pnlBG.BackColor = MainPageColor.GetColor(15);
            }
        }
        protected void btnSend_Click(object sender, EventArgs e)
        {
            // The comparison is exact and case-sensitive; on a mismatch the message text is kept
            // so it can be resent.
            if (txtCode.Text == TextToPicCode.Get())
            {
                EMessagesReceive.InsertMessage(txtMessages.Text, 0);
                lblRes.Text = "Съобщението беше изпратено успешно!";
                // Both boxes are emptied only after the insert, so a failed insert leaves them
                // filled.
                txtCode.Text = string.Empty;
                txtMessages.Text = string.Empty;
            }
            else
            {
                lblRes.Text = "Грешен код за сигурност! Съобщението не беше изпратено!";
            }
        }
        protected void btnClear_Click(object sender, EventArgs e)
        {
            txtMessages.Text = string.Empty;
        }
    }
}
