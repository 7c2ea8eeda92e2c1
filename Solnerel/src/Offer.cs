/*
 * Offer detail page: it reads a property id from the query string, loads that property's row and
 * fills the labels, pictures, map link, price and contact blocks. On the first request Page_Load
 * fills the currency list, then either redirects to the main page (id 0) or calls LoadData, which
 * ends in SetUserInfo. Changing the currency recalculates the price from the stored property data.
 * The owner ids that SetUserInfo writes into hidden-purpose labels are read back by the More
 * offers buttons on later postbacks, because label text is kept in view state. The public helper
 * methods build picture URLs, script calls, dates and prefixed text.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
    public class Offer : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lblUser;
        protected System.Web.UI.WebControls.Label lblUserMain;
        protected System.Web.UI.WebControls.Label lblOfferNumber;
        protected System.Web.UI.WebControls.Label lblDateActualnost;
        protected System.Web.UI.WebControls.Label lblUsl;
        protected System.Web.UI.WebControls.Label lblUserType;
        protected System.Web.UI.WebControls.Label lblCommision;
        protected System.Web.UI.WebControls.Label lblPic;
        protected System.Web.UI.WebControls.DataList dlPic;
        protected System.Web.UI.WebControls.LinkButton btnAddToNote;
        protected System.Web.UI.WebControls.Label lblAddToNote;
        protected System.Web.UI.WebControls.LinkButton btnSendToFriend;
        protected System.Web.UI.WebControls.LinkButton btnIncorectOffer;
        protected System.Web.UI.HtmlControls.HtmlTableCell tblTopBannerR5;
        protected System.Web.UI.WebControls.Label lblTypeProperty;
        protected System.Web.UI.WebControls.Label lblAreaSize;
        protected System.Web.UI.WebControls.Label lblRaion;
        protected System.Web.UI.UpdatePanel pnlValuta;
        protected System.Web.UI.WebControls.Label lblPrice;
        protected System.Web.UI.WebControls.DropDownList ddlValuta;
        protected System.Web.UI.WebControls.Label lblPriceM2;
        protected System.Web.UI.WebControls.HyperLink btnGoToMap;
        protected System.Web.UI.WebControls.LinkButton LinkButton1;
        protected System.Web.UI.WebControls.Label lblTipStr;
        protected System.Web.UI.WebControls.Label lblStrEtap;
        protected System.Web.UI.WebControls.Label lblOtoplenie;
        protected System.Web.UI.WebControls.Label lblSyst;
        protected System.Web.UI.WebControls.Label lblEtag;
        protected System.Web.UI.WebControls.Label lblEtagTotal;
        protected System.Web.UI.WebControls.Label lblExtras;
        protected System.Web.UI.WebControls.Label lblDesc;
        protected System.Web.UI.WebControls.Label lblInfoUser;
        protected System.Web.UI.WebControls.LinkButton btnMoreOffers;
        protected System.Web.UI.WebControls.LinkButton btnMoreSearch;
        protected System.Web.UI.WebControls.Label lblInfoUserMain;
        protected System.Web.UI.WebControls.LinkButton btnMoreOffersCompany;

        protected Solnerel.user_controls.ucSendMessageToOwner SendMessage;

        /// <summary>
        /// Parsed from the "id" request value on every access. Page_Load treats a result of 0 as
        /// "no offer" and redirects.
        /// </summary>
        private int Id_Property
        {
            get
            {
                return Nomekl.GetInteger(0, Request["id"]);
            }
        }

        /// <summary>
        /// Reuses the shared property query for all statuses and narrows it to one property number.
        /// This lets pending offers load too; LoadData then hides their content.
        /// </summary>
        private SqlDataSet Prop(int id)
        {
            string sql = Property.SQL_Base(string.Empty, string.Empty, string.Empty, Property.PropertyStatus.All);
            sql += " and P.NID = " + id.ToString();

            SqlQuery q = new SqlQuery();
            return q.ExecDs(sql);
        }

        /// <summary>
        /// Each column is cast straight to its .NET type, so the row must supply exactly int,
        /// double or string values; a different type or DBNull throws InvalidCastException.
        /// </summary>
        private void LoadData(int id_prop)
        {
            SqlDataSet pr = Prop(id_prop);
            lblOfferNumber.Text = ((int)pr["nprop_id"]).ToString();
            lblDateActualnost.Text = (string)pr["dDateUpdateText"];
            lblUsl.Text        = (string)pr["SZUSLUGA"];
            lblUserType.Text   = (string)pr["SZOBIAVAOT"];
            lblCommision.Text  = (string)pr["SZKOMISION"];
            lblTypeProperty.Text = (string)pr["SZTIPIMOT"];
            lblAreaSize.Text   = ((double)pr["nsizetotal"]).ToString();
            // The custom format "### ###" rounds to a whole number and groups by the literal
            // space. For example, 250000 becomes "250 000" and 1234.6 becomes "1 235".
            lblPrice.Text      = ((double)pr["NCENA"]).ToString("### ###");
            // The currency list must already be filled (Page_Load does this before calling
            // LoadData), or SelectedItem on the next line would have nothing to return.
            Nomekl.SetDropDownList(ddlValuta, ((int)pr["nVal"]).ToString());
            lblPriceM2.Text    = ((double)pr["NCENAM2"]).ToString("### ###.00") + " " + ddlValuta.SelectedItem.Text + "/кв.м.";
            lblRaion.Text      = (string)pr["SZRAION"];
            lblTipStr.Text     = (string)pr["SZTIPSTR"];
            lblStrEtap.Text    = (string)pr["SZSTRETAP"];
            lblOtoplenie.Text  = (string)pr["SZOTOPLENIE"];
            lblSyst.Text       = (string)pr["szSyst"];
            lblEtag.Text       = (string)pr["szEtag"];
            lblEtagTotal.Text  = (string)pr["SZEtagTotal"];
            lblExtras.Text     = (string)pr["SZEXTRAS"];

            int id_pic = 0;
            // Status 2 means waiting for approval: the description is replaced by a notice and
            // pictures are not bound. id_pic stays 0, so no main image is shown either.
            if ((int)pr["nStatusAdmin"] == 2) // Чака
            {
                lblDesc.Text = "ЧАКА ОДОБРЕНИЕ";
            }
            else
            {
                lblDesc.Text = HttpUtility.HtmlEncode((string)pr["SZDESC"]);
                dlPic.DataSource = Pic2.PicList(id_prop);
                dlPic.DataBind();
                id_pic = (int)pr["nID_Pic"];
            }
            if (id_pic > 0)
            {
                // The main image is requested from pic.aspx at width 350; the height is passed as
                // 0.
                lblPic.Text      = "<img border=0 src=pic.aspx?id=" + id_pic.ToString() + "&h=0&w=350 />";
            }
            else
            {
                lblPic.Text = string.Empty;
            }
            // The map link is disabled when the stored value is empty, because WebUrl returns an
            // empty string unchanged.
            btnGoToMap.NavigateUrl = WebUrl((string)pr["SZMAP"]);
            btnGoToMap.Enabled = btnGoToMap.NavigateUrl != string.Empty;

            SetUserInfo((int)pr["nID_UserSite"]);
        }

        /// <summary>
        /// Recomputes the price in the selected currency. It first converts the stored price using
        /// the Value of the list item whose Text equals the property's currency number, then
        /// divides by the target currency's nValue. For example, a price of 1000 with a matching
        /// item value of 2 gives 2000, and a target nValue of 4 shows 500. If no item matches, the
        /// price stays 0. The per-m² label is refreshed only when the size is positive; otherwise
        /// it keeps its previous text.
        /// </summary>
        protected void ddlValuta_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            Property p = new Property(Id_Property);
            double price = 0;
            foreach (ListItem li in Valuta.ValList())
            {
                if (p.NVAL.ToString() == li.Text)
                {
                    price = p.NCENA * Nomekl.GetDouble(0, li.Value);
                    break;
                }
            }
            Valuta v = new Valuta(Nomekl.GetInteger(0, ddlValuta.SelectedValue));
            double res = price / v.nValue;
            lblPrice.Text = res.ToString("### ###");
            if (p.NSIZETOTAL > 0)
            {
                lblPriceM2.Text = (res / p.NSIZETOTAL).ToString("### ###.00") + " " + ddlValuta.SelectedItem.Text + "/кв.м.";
            }
        }

        /// <summary>
        /// All loading happens only on the first request. On postbacks the controls keep their
        /// state, and the event handlers act on it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.Valuta, ddlValuta.Items, string.Empty); // запълва Валута

                int id_prop = Id_Property;
                if (id_prop == 0)
                {
                    Response.Redirect(Tools.PageManager(Tools.Pages.Main));
                }
                else
                {
                    LoadData(id_prop);
                    // The client-side send-to-friend call receives the property id as a quoted
                    // string.
                    btnSendToFriend.OnClientClick = "javascript:SendOfferToFriend('" + id_prop.ToString() + "')";
                }
                tblTopBannerR5.InnerHtml = BannersMain.GetBanner((int)BannersMain.BannersType.Top_right_5, Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.banner_site_advert_url));
            }
            
        }

        
        /// <summary>
        /// Builds the contact HTML for the offer's user, with each user field HTML-encoded, and
        /// remembers the id in lblUser. When the user has a main (parent) account, it also builds
        /// that account's block and stores its id in lblUserMain. The company-offers button is
        /// shown only in that case. The message form appears only when the user's e-mail passes
        /// validation, and it then sends to that address.
        /// </summary>
        private void SetUserInfo(int id_user)
        {
            string info = string.Empty;
            UserSite def_user = new UserSite(id_user);
            info =  "<table><tr><td>" + Pic2.GetSinglePic(id_user, 110) + "</td><td valign='top'><b>лице за контакт:</b><br>" + HttpUtility.HtmlEncode(def_user.szName) + "<br>" + HttpUtility.HtmlEncode(def_user.szPhone) + "<br>" + HttpUtility.HtmlEncode(def_user.szEmail) + 
                                                    "<br>" + HttpUtility.HtmlEncode(def_user.szAddress) + "<br><a href=\"" + HttpUtility.HtmlEncode(WebUrl(def_user.szWebSite)) + "\" target='_blank'>" + HttpUtility.HtmlEncode(def_user.szWebSite) + "</a></tr></table>";
            lblInfoUser.Text = info;
            lblUser.Text = id_user.ToString();
            if (def_user.nID_Main > 0)
            {
                UserSite main_user = new UserSite(def_user.nID_Main);
                info = "<table><tr><td>" + Pic2.GetSinglePic(main_user.nID, 130) + "</td><td valign='top'>" + HttpUtility.HtmlEncode(main_user.szName) + "<br>" + HttpUtility.HtmlEncode(main_user.szPhone) + "<br>" + HttpUtility.HtmlEncode(main_user.szEmail) +
                                                           "<br>" + HttpUtility.HtmlEncode(main_user.szAddress) + "<br><a href=\"" + HttpUtility.HtmlEncode(WebUrl(main_user.szWebSite)) + "\" target='_blank'>" + HttpUtility.HtmlEncode(main_user.szWebSite) + "</a></tr></table>";
                lblInfoUserMain.Text = info;
                lblUserMain.Text = def_user.nID_Main.ToString();
            }
            btnMoreOffersCompany.Visible = def_user.nID_Main > 0;
            if (SendMail.ValidMail(def_user.szEmail))
            {
                SendMessage.Visible = true;
                SendMessage.SendTo = def_user.szEmail;
            }
            else
            {
                SendMessage.Visible = false;
            }
        }

        internal static string WebUrl(string url)
        {
            if (!string.IsNullOrEmpty(url)
                && !url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return "http://" + url;
            }
            return url;
        }

        /// <summary>
        /// Adds the current property id to a note list kept through the session, then confirms in
        /// the label.
        /// </summary>
        protected void btnAddToNote_Click(object sender, EventArgs e)
        {
            Nomekl.AddToNote.Add(Id_Property, Session);
            lblAddToNote.Text = "Добавена в Бележник";
        }

        protected void btnPrintOffer_Click(object sender, EventArgs e)
        {

        }

        protected void btnIncorectOffer_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Uses the owner id that SetUserInfo stored in the label on the first load.
        /// </summary>
        protected void btnMoreOffers_Click(object sender, EventArgs e)
        {
            Response.Redirect(Tools.PageManager(Tools.Pages.Offers) + "?user=" + lblUser.Text);
        }
        /// <summary>
        /// lblUserMain is set only when the user has a main account. This button is visible only in
        /// that case, so the label holds that id whenever the button can be clicked.
        /// </summary>
        protected void btnMoreOffersCompany_Click(object sender, EventArgs e)
        {
            Response.Redirect(Tools.PageManager(Tools.Pages.Offers) + "?user=" + lblUserMain.Text);
        }
        public string FormatURL(object id, object w, object h)
        {
            return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString() + "&h=" + h.ToString();
        }

        /// <summary>
        /// The arguments go into the script call in the order id, h, w, which matches this method's
        /// own parameter order, not FormatURL's.
        /// </summary>
        public string js_ShowBigPic(object id, object h, object w)
        {
            return "javascript:ShowPicsInOffer(" + id.ToString() + "," + h.ToString() + "," + w.ToString() + ")";
        }

        /// <summary>
        /// Any value that cannot be parsed falls back to the current time. This includes null,
        /// whose ToString throws inside the try.
        /// </summary>
        public string GetDate(object date)
        {
            DateTime dt;
            try
            {
                dt = DateTime.Parse(date.ToString());
            }
            catch
            {
                dt = DateTime.Now;
            }

            return Tools.DateText.GetDate2(dt);
        }

        /// <summary>
        /// Returns an empty string for empty text, so no dangling prefix is shown. Otherwise it
        /// returns the prefix followed by the bolded text.
        /// </summary>
        public string GetTextWithPrefix(object prefix, object text)
        {
            if (text.ToString() != string.Empty)
            {
                return prefix.ToString() + "<b>" + text.ToString() + "</b>";
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
