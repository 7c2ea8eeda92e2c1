/*
 * Page that, on first load, binds dlPic to the pictures Pic2.PicList returns for the request's id;
 * two helpers build a script call and an image URL from row values.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class PicBig : System.Web.UI.Page
{
    protected HtmlForm frmPics;
    protected DataList dlPic;
    protected Label lblPic;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string id_news = Request["id_news"];
            this.Title = "dormeria.bg"; 
            string id = Request["id"];
            dlPic.DataSource = Solnerel.Pic2.PicList(Solnerel.Nomekl.GetInteger(0, id));
            dlPic.DataBind();
        }
    }

    public string js_ShowBigPic(object id, object h, object w)
    {
        return "javascript:ShowPicsInOffer(" + id.ToString() + "," + h.ToString() + "," + w.ToString() + ")";
    }

    public string FormatURL1(object id, object w, object h)
    {
        // Parameters arrive as id, w, h, but the query writes h before w: id 5, w 100, h 80 gives
        // pic.aspx?id=5&h=80&w=100.
        return "pic.aspx?id=" + id.ToString() + "&h=" + h.ToString() + "&w=" + w.ToString();
    }
}
