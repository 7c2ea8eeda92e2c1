/*
 * Lists messages and, for a logged-in user, that user's received messages, and lets the user read
 * or delete each one. The first request binds dlData to the general message list, then loads the
 * inbox only when the session user has an id above 0. The Read and Del commands act on the row's
 * data key and then rebind the inbox, so the change shows at once. GetURL and GetColor are public
 * helpers that take bound values as object. Both advert buttons redirect to the same small-advert
 * page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;

namespace Solnerel
{
    public class Emessages : System.Web.UI.Page
    {
        protected Label lblEMessages;
        protected Label lblReadMessage;
        protected DataList dlReceiveMessages;
        protected LinkButton btnFreeAdvertHere;
        protected LinkButton btnFreeAdvert;
        protected DataList dlData;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                dlData.DataSource = EMessages.EMessagesList();
                dlData.DataBind();


                UserSite us = UserSite.SessionUser(Session);
                if (us.nID > 0)
                {
                    LoadUserMessages(us.nID);
                }
            }

            // Attached on every request because the subscription does not persist across
            // postbacks; without it the Read and Del clicks would go unhandled.
            dlReceiveMessages.ItemCommand += new DataListCommandEventHandler(dlReceiveMessages_ItemCommand);

        }

        private void LoadUserMessages(int id_user)
        {
            dlReceiveMessages.DataSource = EMessagesReceive.UserMessages(id_user);
            dlReceiveMessages.DataBind();
        }

        private void dlReceiveMessages_ItemCommand(object source, DataListCommandEventArgs e)
        {
            int itemindex = e.Item.ItemIndex;
            // The key identifies the received message; the same id goes to the read, mark-as-read
            // and delete calls.
            int id = (int)dlReceiveMessages.DataKeys[itemindex];
            if (e.CommandName== "Read")
            {
                lblReadMessage.Text = EMessagesReceive.GetEMessage(id);
                // The text is shown first and the message is then marked as read; the inbox is
                // rebound afterwards so the list reflects its new state.
                EMessagesReceive.SetMessageAsRead(id);
                UserSite us = UserSite.SessionUser(Session);
                if (us.nID > 0)
                {
                    LoadUserMessages(us.nID);
                }
                               
            }
            else if (e.CommandName == "Del")
            {
                EMessagesReceive.Delete(id);
                UserSite us = UserSite.SessionUser(Session);
                if (us.nID > 0)
                {
                    LoadUserMessages(us.nID);
                }

            }

        }


        public string GetURL(object id)
        {
            // For id 15 this gives the Info page address followed by "?id=15".
            return Tools.PageManager(Tools.Pages.Info) + "?id=" + id.ToString();
        }

        protected void btnFreeAdvertHere_Click(object sender, EventArgs e)
        {
            Response.Redirect(Tools.PageManager(Tools.Pages.SmallAdvert));
        }

        protected void btnFreeAdvert_Click(object sender, EventArgs e)
        {
            Response.Redirect(Tools.PageManager(Tools.Pages.SmallAdvert));
        }
        public Color GetColor(object read)
        {
            // Compares the value's text form, so an int 0 or a string "0" both give red; any other
            // value, an empty string included, gives green.
            if (read.ToString() == "0")
                return Color.Red;
            else
                return Color.Green;

        }

    }
}
