/*
 * Adds a visitor comment to the forum whose id comes from the request; the hosting page calls the
 * public Save, since this control has no button of its own.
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
    public partial class ucForumAddComment : System.Web.UI.UserControl
    {
        /// <summary>
        /// Read from the request on every access; a missing or non-numeric value has to come back
        /// as 0 or below for Save to report an unknown topic.
        /// </summary>
        private int ID_Forum
        {
            get 
            {
                return Nomekl.GetInteger(0, Request[Forum.Request_ID_Forum]);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {


        }

        public void Save()
        {
            if (ID_Forum > 0)
            {
                ForumVisitor fv = new ForumVisitor();
                fv.nID_Forum = ID_Forum;
                fv.SZVISITORNAME = txtVisitorName.Text;
                fv.SZTEXT = txtComment.Text;
                // After a successful save, the comment number shown comes from NNUM on the same
                // object, and the inputs are cleared.
                if (fv.Save())
                {
                    lblRes.Text = "Вашият коментар беше добавен успешно под номер: " + fv.NNUM.ToString();
                    txtComment.Text = string.Empty;
                    txtVisitorName.Text = string.Empty;
                }
                else
                {
                    lblRes.Text = "Грешка при добавяне на коментар!";
                }
            }
            else
            {
                // Reached whenever the request gives no positive forum id, without trying to save.
                lblRes.Text = "Несъществуваща тема, моля, презаредете страницата!";
            }
        }
    }
}
