using System;
using System.Web.UI.WebControls;

namespace Solnerel
{
    /// <summary>
    /// The text of an advert's own page (ucAdvertBuy btnInsideLink, ?id= advert id), shown by
    /// ShowClientAdvert.aspx. Saves only for an advert of the logged-in user; new lines become &lt;br&gt;.
    /// </summary>
    public class RTF : System.Web.UI.Page
    {
        protected TextBox txtText;
        protected Label lblInfo;

        public int ID_Advert { get { return Nomekl.GetInteger(0, Request["id"]); } }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                txtText.Text = new cRTF(ID_Advert).SZTEXT.Replace("<br>", "\r");
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            UserSite US = UserSite.SessionUser(Session);
            SqlDataSet own;
            using (SqlQuery sql = new SqlQuery())
            {
                sql.AddParameter("@ID", ID_Advert);
                sql.AddParameter("@OWNER", US.nID);
                own = sql.ExecDs("select nID from ADVERT where nID = @ID and nID_Owner = @OWNER");
            }
            if (US.nID > 0 && own.RecordsCount == 1)
            {
                cRTF rtf = new cRTF(ID_Advert);
                rtf.SZTEXT = Nomekl.NewLine(txtText.Text);
                lblInfo.Text = rtf.Save() ? "Текстът е записан." : "Грешка при записа!";
            }
            else
            {
                lblInfo.Text = "Можете да пишете само текста на свое каре!";
            }
        }
    }
}
