/*
 * Lists an owner's pictures in a DataList and handles delete and move commands, rebinding each
 * time from the owner id that ReLoadPic keeps in lblID.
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
    public partial class ucPropListPics : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
		
        protected void dlPic_ItemCommand(object source, DataListCommandEventArgs e)
        {
            int i = e.Item.ItemIndex;

            // The clicked row's position selects that picture's id from DataKeys.
            int id = (int)dlPic.DataKeys[i];

            switch (e.CommandName)
            {
                case "Del": Pic2.Delete(id); break;

                case "Up": Pic2.MoveUp(id); break;

                case "Down": Pic2.MoveDown(id); break;

            }

            ReLoadPic(Nomekl.GetInteger(0, lblID.Text));
        }

        public int ID_Owner
        {
            // Setting the owner id loads and binds that owner's pictures at once.
            set { ReLoadPic(value); }
        }

        public void ReLoadPic(int id)
        {
            lblID.Text = id.ToString();
            dlPic.DataSource = Pic2.PicList(id);
            dlPic.DataBind();
        }

        public string FormatURL( object id, object w, object h)
        {
            // The link passes both the width and the height to pic.aspx.
            return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString() + "&h=" + h.ToString();
        }
    }
}
