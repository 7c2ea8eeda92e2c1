/*
 * Logs in a main account that is allowed to create sub-accounts and opens the private account
 * page. Accounts whose type matches the chastno_lice or subaccount setting are refused.
 * Credentials are checked first, then the account type, and only then are the session and login
 * record written.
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
    public partial class ucLogIn2 : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btnLogIn_Click(object sender, EventArgs e)
        {
            lblInfo.Text = string.Empty;
            // Both fields must be non-blank after trimming, and the trimmed values are what
            // CheckPass receives.
            if (txtUserName.Text.Trim() != string.Empty && txtPass.Text.Trim() != string.Empty)
            {
                Int32 nUserID = UserSite.CheckPass(txtUserName.Text.Trim(), txtPass.Text.Trim());
                if (nUserID > 0)
                {
                    UserSite user = new UserSite(nUserID);
                    // The type is compared as a string with the two setting values, so the user is
                    // allowed through only if it matches neither.
                    if (user.nType.ToString() != Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.chastno_lice) &&
                        user.nType.ToString() != Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.subaccount))
                    {
                        // The session user is set before the login is recorded with the host
                        // address and name. The main-id key is then replaced with this user's id,
                        // and the redirect comes last.
                        UserSite.SetSessionUser(user, Session);
                        UserSiteTimeLogin.Insert(Request.UserHostAddress + "->" + Request.UserHostName, nUserID);
                        Session.Remove(UserSite.SessionMainID);
                        Session[UserSite.SessionMainID] = user.nID.ToString();
                        Response.Redirect(Tools.PageManager(Tools.Pages.AccountPrivate));
                    }
                    else
                    {
                        lblInfo.Text = "С този вид акаунт не можете да създаване подакаунти!";
                    }
                }
                else
                {
                    // CheckPass returning -1 gets the blocked-account message; any other
                    // non-positive result is reported as a wrong name or password.
                    if (nUserID == -1)
                    {
                        lblInfo.Text = "Блокиран акаунт!";
                    }
                    else
                    {
                        lblInfo.Text = "Грешно име и/или парола!";
                    }
                }
            }
            else
            {
                lblInfo.Text = "Въведете име и парола!";
            }
        }
    }
}
