/*
 * Shows one forum theme and its visitor comments, with the theme id read from the request. The
 * visitor can add a comment, go back to the group's themes or go back to the list of groups.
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
    public partial class ucForumTheme : System.Web.UI.UserControl
    {
        int ID_Forum
        {
            get 
            {
                return Nomekl.GetInteger(0, Request[Forum.Request_ID_Forum]); 
            }
        }

        protected void btnBackToGroups_Click(object sender, EventArgs e)
        {
            Response.Redirect("ForumGroups.aspx");
        }

        protected void btnBackToThemes_Click(object sender, EventArgs e)
        {
            Forum frm = new Forum(ID_Forum);
            // The theme's group id is sent out under the same request key that the group page
            // reads.
            Response.Redirect("ForumGroup.aspx?" + Forum.Request_ID_Forum + "=" + frm.nID_Group);
        }

        protected void btnAddComment_Click(object sender, EventArgs e)
        {
            // Saving and then rebinding shows the new comment within this postback.
            add_comment.Save();
            LoadComments();
        }

        void LoadComments()
        {
            dlData.DataSource = ForumVisitor.ForumVisitors(ID_Forum);
            dlData.DataBind();
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Forum frm = new Forum(ID_Forum);
                lblTheme.Text = frm.SZNAME;
                // Newlines in the text become HTML line breaks for the label.
                lblText.Text = frm.SZTEXT.Replace("\n", "<BR>");
                LoadComments();
            }
        }
    }
}
