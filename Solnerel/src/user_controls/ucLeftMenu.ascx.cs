/*
 * Shows the service entries as a list with check images. The chosen entry's id is kept in session
 * under USL, with 150 when none is set. A click stores the row's key and reloads the same URL, so
 * the list is drawn again with the new choice marked.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Solnerel;

namespace Solnerel.user_controls
{
    public partial class ucLeftMenu : System.Web.UI.UserControl
    {
        private void LoadUsl()
        {
           dlUsl.DataSource =  Solnerel.Nomenklatura.NomenklaturiList((int)Nomenklatura.Group.Uslugi, string.Empty);
           dlUsl.DataBind();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Wired on every load so that clicks on postback reach the handler.
            dlUsl.ItemCommand += new DataListCommandEventHandler(dlUsl_ItemCommand);
            if (!IsPostBack)
            {
                LoadUsl();

                // An empty session value is replaced by 150, which is written to the session.
                if (SessionManager.Value(SessionManager.ValueName.USL, Session) == string.Empty)
                {
                    Usl = 150;
                }
                else
                {
                    Usl = Nomekl.GetInteger(150, SessionManager.Value(SessionManager.ValueName.USL, Session));
                }
               
            }
        }


        void dlUsl_ItemCommand(object source, DataListCommandEventArgs e)
        {
            int itemIndex = e.Item.ItemIndex;
            Usl = (int)(dlUsl.DataKeys[itemIndex]);
            // Redirecting to the same URL starts a fresh request, so the list binds again and
            // SetCheckBox sees the new value.
            Response.Redirect(Request.Url.ToString());
        }


        /// <summary>
        /// Compares as strings so the bound key need not be an int. The selected entry gets Left1
        /// and every other entry gets Left2.
        /// </summary>
        public string SetCheckBox(object id)
        {
            if (Usl.ToString() == id.ToString())
            {
                return "..\\siteimgs\\CheckBox\\Left1.png";
            }
            else
            {
                return "..\\siteimgs\\CheckBox\\Left2.png";
            }
        }


        /// <summary>
        /// Reads and writes go straight to the session, so the value is shared by every control
        /// that uses USL in this session.
        /// </summary>
        private int Usl
        {
            get { return Nomekl.GetInteger(150, SessionManager.Value(SessionManager.ValueName.USL, Session)); }
            set { SessionManager.SetValueByName(SessionManager.ValueName.USL, value.ToString(), Session); }
        }
    }
}
