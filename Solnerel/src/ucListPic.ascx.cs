/*
 * User control that lists one owner's pictures in a DataList with delete and move commands. The
 * owner id, the size and the button flag are kept as label text, so they survive postbacks, and
 * every command rebinds the list from the stored owner id.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Solnerel;

public partial class ucListPic : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
        }
    }

    public bool HaveButtons
    {
        set
        {
            // The flag is stored as "1" or "0", and ShowButtons compares the label text against
            // "1".
            if (value)
                lblHaveButtons.Text = "1";
            else
                lblHaveButtons.Text = "0";
        }
    }

    public int ReLoadPic(int id)
    {
        lblID_Owner.Text = id.ToString();

        SqlDataSet ds = Pic2.PicList(id);

        dlPic.DataSource = ds;
        dlPic.DataBind();

        return ds.RecordsCount;
    }
 
    public bool ShowButtons()
    {
        return lblHaveButtons.Text == "1";
    }

	public int ID_Owner
    {
        set { ReLoadPic(value); }
    }
	
 public int LoadPics(int id_owner)
    {
        return ReLoadPic(id_owner);
    }

    public string FormatURL(object id, object w)
    {
        return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString(); 
    }

    public string FormatURL(object id, object w, object h)
    {
        // Builds the same URL as the two-argument form; h is not added to it.
        return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString();
    }

    public string GetWidth()
    {
        return lblWidth.Text;
    }

    public string GetHeight()
    {
        return lblHeight.Text;
    }

    protected void dlPic_ItemCommand(object source, DataListCommandEventArgs e)
    {
        int i = e.Item.ItemIndex;
        // DataKeys is indexed by the clicked row's position and holds that picture's id.
        int id = (int)dlPic.DataKeys[i];

        switch (e.CommandName)
        {
            case "Del": Pic2.Delete(id); break;
            case "Up": Pic2.MoveUp(id); break;
            case "Down": Pic2.MoveDown(id); break;
        }

        // Rebinding shows the deletion or the new order. The owner id comes back from the label
        // that ReLoadPic set.
        ReLoadPic(Nomekl.GetInteger(0, lblID_Owner.Text));
    }

    public int PicWidth
    {
        get { return Nomekl.GetInteger(0, lblWidth.Text); }
        set { lblWidth.Text = value.ToString(); }
    }

    public int PicHeight
    {
        get { return Nomekl.GetInteger(0, lblHeight.Text); }
        set { lblHeight.Text = value.ToString(); }
    }
}
