/*
 * Login box that shows name and password fields, or, when a session user is signed in, a greeting
 * and a logout button. Page_Load refreshes this state on every request before the click handlers
 * run, so a message set by a failed login replaces the default prompt.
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
    public partial class ucLogIn : System.Web.UI.UserControl
    {
        private void SetButtons()
        {
            UserSite us = UserSite.SessionUser(Session);
            
            // An empty user name in the session means nobody is signed in. Every other control's
            // visibility is the opposite of the logout button's.
            btnLogOut.Visible = (us.szUserName != string.Empty);

            btnLogIn.Visible = !btnLogOut.Visible;

            txtUserName.Visible = !btnLogOut.Visible;
            
            lblPass.Visible = !btnLogOut.Visible;

            txtPass.Visible = !btnLogOut.Visible;

            lblUserName.Visible = !btnLogOut.Visible;
            
            if (btnLogOut.Visible)
                lblInfo.Text = "Здравей, " + us.szUserName;
            else
                lblInfo.Text = "Въведете име и парола";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            SetButtons();
        }

        protected void btnLogIn_Click(object sender, EventArgs e)
        {
            lblInfo.Text = string.Empty;

            if (txtUserName.Text.Trim() != string.Empty && txtPass.Text.Trim() != string.Empty)
            {
                // A positive result is the user id; -1 marks a blocked account, and any other
                // value means a wrong name or password.
                int nID_Usr = UserSite.CheckPass(txtUserName.Text.Trim(), txtPass.Text.Trim());

                if (nID_Usr > 0)
                {
                    UserSite us = new UserSite(nID_Usr);

                    UserSite.SetSessionUser(us, Session);

                    // Logs the sign-in with the client address and host name joined by "->".
                    UserSiteTimeLogin.Insert(Request.UserHostAddress + "->" + Request.UserHostName, nID_Usr);

                    SetButtons();

                    Response.Redirect(Tools.PageManager(Solnerel.Tools.Pages.Main));
                }
                else
                {
                    if(nID_Usr == - 1)
                        lblInfo.Text = "Блокиран акаунт!";
                    else
                        lblInfo.Text = "Грешно име и/или парола!";
                }
            }
            else
                lblInfo.Text = "Въведете име и парола!";
        }

        protected void btnLogOut_Click(object sender, EventArgs e)
        {
            // The redirect makes the next request render the signed-out state.
            UserSite.ClearSessionUser(Session);

            Response.Redirect(Solnerel.Tools.PageManager(Tools.Pages.Main));
        }
    }
}
