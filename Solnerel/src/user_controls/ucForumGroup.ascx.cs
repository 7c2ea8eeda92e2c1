/*
 * Lists the themes of one forum group, whose id is read from the request under
 * Forum.Request_ID_Forum. Clicking a theme's show command sends the visitor to that theme's page.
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
    public partial class ucForumGroup : System.Web.UI.UserControl
    {
        /// <summary>
        /// Gives 0 when the request has no such value.
        /// </summary>
        int ID_Group
        {
            get 
            {
                int ret = 0;
                string id = Request[Forum.Request_ID_Forum];
                if (id != null)
                {
                    ret = Nomekl.GetInteger(0, id);
                }
                return ret; 
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                dlData.DataSource = Forum.ForumGroupThemas(ID_Group);
                dlData.DataBind();
            }
            // Wired on every load, postbacks included, because event handlers are not kept between
            // requests; the command event is raised after Page_Load.
            dlData.ItemCommand += new DataListCommandEventHandler(Command);
        }


        void Command(object sender, DataListCommandEventArgs e)
        {
            int itemIndex = e.Item.ItemIndex;
            // The clicked row's data key is the theme id and must be a boxed int.
            int id = (int) dlData.DataKeys[itemIndex];

            switch (e.CommandName)
            { 
                case "show":
                    {
                        Response.Redirect("ForumTheme.aspx?"+Forum.Request_ID_Forum+"=" + id.ToString());
                        break;
                    }
            }
        }
    }
}
