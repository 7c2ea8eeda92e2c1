/*
 * Shows a list of account kinds for registration and sends the visitor on according to the kind
 * picked. The handler compares the clicked item's key with configured setting values. A
 * private-person pick goes to the private account page. A subaccount pick needs a logged-in user
 * whose own type is neither private nor subaccount; that user's ID is then stored as the session's
 * main ID. Any other pick is saved in the session as the account type and leads to the company
 * account page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;

namespace Solnerel
{
    public class NewRegistration : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lblInfo;
        protected System.Web.UI.WebControls.Label lblInfoTop;
        protected System.Web.UI.WebControls.DataList dlData;
        protected Solnerel.user_controls.ucLogIn2 LogIn;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                dlData.DataSource = Nomenklatura.NomenklaturiList((int)Nomenklatura.Group.PredlojenaOt, string.Empty);
                dlData.DataBind();

                // A pending session message, when present, is shown once on first load.
                if (SessionManager.Value(SessionManager.ValueName.MESSAGE, Session) != string.Empty)
                {
                    lblInfo.Text = SessionManager.Value(SessionManager.ValueName.MESSAGE, Session, true);
                }
            }

            // Attached on every request, postbacks included, because event handlers are not kept
            // between requests and item clicks arrive as postbacks.
            dlData.ItemCommand +=new DataListCommandEventHandler(dlData_ItemCommand);
        }

        private void dlData_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The DataList keys hold the item IDs, so the row index of the clicked item picks its
            // key; IDs are compared as strings with the settings.
            Int32 id = (Int32)dlData.DataKeys[e.Item.ItemIndex];
            
            if (id.ToString() == Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.chastno_lice))
            {
                Response.Redirect(Tools.PageManager(Tools.Pages.AccountPrivate));
            }
            else
            {
                if (id.ToString() == Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.subaccount))
                {
                    UserSite lLogInUser = UserSite.SessionUser(Session);

                    // A session user with nID of 0 or less counts as not logged in, so the login
                    // control is shown instead of redirecting.
                    if (lLogInUser.nID > 0)
                    {
                        if (lLogInUser.nType.ToString() != Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.chastno_lice)
                            && lLogInUser.nType.ToString() != Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.subaccount))
                        {
                            // The main ID is stored before the redirect so the private account
                            // page can link the new account under this user.
                            Session.Remove(UserSite.SessionMainID);

                            Session[UserSite.SessionMainID] = lLogInUser.nID.ToString();

                            Response.Redirect(Tools.PageManager(Tools.Pages.AccountPrivate));
                        }
                        else
                        {
                            lblInfo.Text = "С този вид акаунт не можете да създаване подакаунти!";
                        }
                    }
                    else
                    {
                        LogIn.Visible = true;
                    }
                }
                else
                {
                    // The chosen kind is handed to the company account page through the session,
                    // not the URL.
                    SessionManager.SetValueByName(SessionManager.ValueName.TYPE_Account, id.ToString(), Session);
                    Response.Redirect(Tools.PageManager(Tools.Pages.AccountCompany));
                }
            }
        }
    }
}
