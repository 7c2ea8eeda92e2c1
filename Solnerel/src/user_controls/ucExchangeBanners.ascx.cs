/*
 * Edits one exchange banner: its type, two text lines, an uploaded picture, a link and a region.
 * The values live in the controls themselves, with the banner id kept in a label, so they carry
 * across postbacks through the controls' own state. Changing the type shows the text table for "1"
 * and the picture upload and hint for "0". The region list is filled only on the first request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Solnerel.user_controls
{
    public class ucExchangeBanners : System.Web.UI.UserControl
    {
        protected Label lblID;
        protected Label lblTypeBanner;
        protected DropDownList ddlType;
        protected Label lblInfoPic;
        protected HtmlTable tblText;
        protected Label lblRed1;
        protected TextBox txtRed1;
        protected Label lblRed2;
        protected TextBox txtRed2;
        protected FileUpload txtFile;
        protected Label lblURL;
        protected TextBox txtURL;
        protected DropDownList ddlRaion;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Filled only on the first request, so refilling does not discard the region
                // chosen before a postback.
                Raion.FillRaioniInListAll(6663, ddlRaion.Items, string.Empty);
            }
        }
        protected void ddlType_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Any value other than "0" or "1" hides the text table, the upload and the hint
            // together.
            tblText.Visible = ddlType.SelectedValue == "1";
            txtFile.Visible = ddlType.SelectedValue == "0";
            lblInfoPic.Visible = ddlType.SelectedValue == "0";

        }
        #region Props
        public int nID
        {
            get { return Nomekl.GetInteger(0, lblID.Text); }
            // BannersExchange sets the id here on Select and reads it back through the getter in
            // btnSave_Click.
            set { lblID.Text = value.ToString(); }
        }
        public int nID_Raion
        {
            get { return Nomekl.GetInteger(0, ddlRaion.SelectedValue); }
            set { Nomekl.SetDropDownList(ddlRaion, value.ToString()); }

        }

        public int nType
        {
            // Passes 1 as GetInteger's first argument, where nID and nID_Raion pass 0.
            get { return Nomekl.GetInteger(1, ddlType.SelectedValue); }
            set { Nomekl.SetDropDownList(ddlType, value.ToString()); }

        }
        public string szRed1
        {
            get { return txtRed1.Text; }
            set { txtRed1.Text = value; }
        }
        public string szRed2
        {
            get { return txtRed2.Text; }
            set { txtRed2.Text = value; }
        }
        public System.Web.HttpPostedFile File
        {
            // Exposes the upload's posted file; BannersExchange saves it only when the type is 0
            // and the file is not null.
            get { return txtFile.PostedFile; }
        }
        public string szURL
        {
            get { return txtURL.Text; }
            set { txtURL.Text = value; }
        }
        #endregion
    }
}
