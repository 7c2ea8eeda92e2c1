using System;
using System.Web.UI.WebControls;

namespace Solnerel.user_controls
{
    /// <summary>
    /// Панел на главната страница: брой непрочетени съобщения на влезлия потребител.
    /// </summary>
    public class ucAccountEMessages : System.Web.UI.UserControl
    {
        protected Label lblTitle;
        protected Label lblEMessagesInfo;
        protected LinkButton btnEMessages;

        protected void btnEMessages_Click(object sender, EventArgs e)
        {
            Response.Redirect(Tools.PageManager(Tools.Pages.Emessages));
        }

        public void SetEMessageCount(int id_user)
        {
            lblEMessagesInfo.Text = EMessagesReceive.CountUnreadMessage(id_user).ToString();
        }
    }
}
