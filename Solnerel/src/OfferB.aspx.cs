/*
 * Shows one property offer selected by the id query parameter, with its fields, pictures, map link
 * and the contact details of both the owner and the owner's main account. A first request without
 * a usable id redirects to the main page. Otherwise LoadData fetches the offer row, fills the
 * labels and passes the owner id to SetUserInfo. SetUserInfo keeps the owner and main-account ids
 * in lblUser and lblUserMain; the two more-offers buttons read these labels on postback to build
 * their redirects. The public helpers at the end take bound values as object and return text for
 * URLs, script calls and dates.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
    public class OfferB : System.Web.UI.Page
    {
        protected Label lblUser;
        protected Label lblUserMain;
        protected Label lblOfferNumber;
        protected Label lblDateActualnost;
        protected Label lblUserType;
        protected Label lblPic;
        protected DataList dlPic;
        protected LinkButton btnSendToFriend;
        protected LinkButton btnIncorectOffer;
        protected HtmlTableCell tblTopBannerR5;
        protected Label lblRaion;
        protected HyperLink btnGoToMap;
        protected LinkButton LinkButton1;
        protected Label lblTipStr;
        protected Label lblStrEtap;
        protected Label lblEtag;
        protected Label lblDesc;
        protected Label lblInfoUser;
        protected LinkButton btnMoreOffers;
        protected LinkButton btnMoreSearch;
        protected Label lblInfoUserMain;
        protected LinkButton btnMoreOffersCompany;
        protected Solnerel.user_controls.ucSendMessageToOwner SendMessage;

        /// <summary>
        /// Reads the id query parameter through GetInteger with 0 as its first argument; Page_Load
        /// treats 0 as "no offer".
        /// </summary>
        private int Id_Property
        {
            get
            {
                return Nomekl.GetInteger(0, Request["id"]);
            }
        }
        private SqlDataSet Prop(int id)
        {
            // The base property query is narrowed with a filter on P.NID; the id is an int, so
            // only its digits are appended.
            string sSQL = PropertyBuilding.SQL_Base(string.Empty, string.Empty, -1);
            sSQL += " and P.NID = " + id;

            SqlQuery sql = new SqlQuery();
            return sql.ExecDs(sSQL);

        }
        private void LoadData(int id_prop)
        {
            SqlDataSet prop = Prop(id_prop);
            lblOfferNumber.Text = ((int)prop["nprop_id"]).ToString();
            lblDateActualnost.Text = (string)prop["dDateUpdateText"];
            lblUserType.Text = (string)prop["SZOBIAVAOT"];
            lblRaion.Text = (string)prop["SZRAION"];
            lblTipStr.Text = (string)prop["SZTIPSTR"];
            lblStrEtap.Text = (string)prop["SZSTRETAP"];
            lblEtag.Text = (string)prop["szEtag"];

            int id_pic_main = 0;
            // A status of 2 replaces the description with a waiting text and skips the pictures;
            // id_pic_main stays 0, so no main picture is shown either.
            if ((int)prop["nStatusAdmin"] == 2)
                lblDesc.Text = "ЧАКА ОДОБРЕНИЕ";
            else
            {

                // The description is HTML-encoded because Label.Text is rendered as raw HTML.
                lblDesc.Text = HttpUtility.HtmlEncode((string)prop["SZDESC"]);


                dlPic.DataSource = Pic2.PicList(id_prop);
                dlPic.DataBind();
                id_pic_main = (int)prop["nID_Pic"];
            }

            if (id_pic_main > 0)
            {
                // A picture id of 42 gives an img tag pointing at pic.aspx?id=42&h=0&w=350.
                lblPic.Text = "<img border=0 src=pic.aspx?id=" + id_pic_main + "&h=0&w=350 />";
            }
            else
            {
                lblPic.Text = string.Empty;
            }


            string URLMap = (string)prop["SZMAP"];
            if (!URLMap.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !URLMap.StartsWith("https://", StringComparison.OrdinalIgnoreCase) && URLMap != string.Empty)
            {
                URLMap = "http://" + URLMap;
            }
            btnGoToMap.NavigateUrl = URLMap;
            btnGoToMap.Enabled = btnGoToMap.NavigateUrl != string.Empty;


            SetUserInfo((int)prop["nID_UserSite"]);

        }
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!IsPostBack)
            {
                int id = Id_Property;
                if (id == 0)
                    Response.Redirect(Tools.PageManager(Tools.Pages.Main));
                else
                {
                    LoadData(id);

                    // The offer id is embedded in the client script call, so the send-to-friend
                    // script knows which offer is meant.
                    btnSendToFriend.OnClientClick = "javascript:SendOfferToFriend('" + id + "')";

                }
                // Reached only when an id is present, because Response.Redirect with one argument
                // ends the request.
                tblTopBannerR5.InnerHtml = BannersMain.GetBanner((int)BannersMain.BannersType.Top_right_5, Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.banner_site_advert_url));
            }

        }
        private void SetUserInfo(int id_user)
        {
            string SZABOUT = string.Empty;
            UserSite user = new UserSite(id_user);
            // Contact fields are HTML-encoded, and the website goes through Offer.WebUrl and
            // attribute encoding, because the whole table is written into a label as raw HTML.
            SZABOUT = "<table>" +
                                "<tr><td>" + Pic2.GetSinglePic(id_user, 110) + "</td><td valign='top'><b>лице за контакт:</b><br>" +
                                           HttpUtility.HtmlEncode(user.szName) + "<br>" +
                                           HttpUtility.HtmlEncode(user.szPhone) + "<br>" +
                                           HttpUtility.HtmlEncode(user.szEmail) + "<br>" +
                                            HttpUtility.HtmlEncode(user.szAddress) + "<br>" +
                                            "<a href='" + HttpUtility.HtmlAttributeEncode(Offer.WebUrl(user.szWebSite)) + "' target='_blank'>" + HttpUtility.HtmlEncode(user.szWebSite) + "</a>" +
                               "</tr></table>";
            lblInfoUser.Text = SZABOUT;



            // The owner id is kept in a label, so btnMoreOffers_Click can read it back from view
            // state after a postback.
            lblUser.Text = id_user.ToString();

            // The main-account block is filled only when the owner has a main account id above 0;
            // the company button is hidden otherwise.
            if (user.nID_Main > 0)
            {
                UserSite main = new UserSite(user.nID_Main);
                SZABOUT = "<table>" +
                                    "<tr><td>" + Pic2.GetSinglePic(main.nID, 130) + "</td><td valign='top'>" +
                                               HttpUtility.HtmlEncode(main.szName) + "<br>" +
                                               HttpUtility.HtmlEncode(main.szPhone) + "<br>" +
                                               HttpUtility.HtmlEncode(main.szEmail) + "<br>" +
                                                HttpUtility.HtmlEncode(main.szAddress) + "<br>" +
                                                "<a href='" + HttpUtility.HtmlAttributeEncode(Offer.WebUrl(main.szWebSite)) + "' target='_blank'>" + HttpUtility.HtmlEncode(main.szWebSite) + "</a>" +
                                      "</tr></table>";
                lblInfoUserMain.Text = SZABOUT;
                lblUserMain.Text = user.nID_Main.ToString();
            }
            btnMoreOffersCompany.Visible = user.nID_Main > 0;

            // The message form is shown only for an address that SendMail accepts, and that
            // address becomes the recipient.
            if (SendMail.ValidMail(user.szEmail))
            {
                SendMessage.Visible = true;
                SendMessage.SendTo = user.szEmail;
            }
            else
            {
                SendMessage.Visible = false;
            }


        }



        protected void btnPrintOffer_Click(object sender, EventArgs e)
        {

        }

        protected void btnIncorectOffer_Click(object sender, EventArgs e)
        {

        }

        protected void btnMoreOffers_Click(object sender, EventArgs e)
        {
            // If lblUser holds "12", this redirects to the Offers page with ?user=12.
            Response.Redirect(Tools.PageManager(Tools.Pages.Offers) + "?user=" + lblUser.Text);
        }

        protected void btnMoreOffersCompany_Click(object sender, EventArgs e)
        {
            Response.Redirect(Tools.PageManager(Tools.Pages.Offers) + "?user=" + lblUserMain.Text);
        }



        public string FormatURL(object id, object w, object h)
        {
            // Id 5, w 100 and h 80 give ../pic.aspx?id=5&w=100&h=80.
            return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString() + "&h=" + h.ToString();
        }
        public string js_ShowBigPic(object id, object h, object w)
        {
            // The script call receives h before w, matching this method's own parameter order (id,
            // h, w).
            return "javascript:ShowPicsInOffer(" + id.ToString() + "," + h.ToString() + "," + w.ToString() + ")";
        }
        public string GetDate(object date)
        {
            DateTime dt;
            try
            {
                // Any parse failure falls back to the current time, so a bad or empty value shows
                // today's date instead of throwing.
                dt = DateTime.Parse(date.ToString());
            }
            catch
            {
                dt = DateTime.Now;
            }
            return Tools.DateText.GetDate2(dt);
        }
        public string GetTextWithPrefix(object prefix, object text)
        {
            // Empty text returns an empty string and drops the prefix as well; otherwise the text
            // is bolded after the prefix, so "Area: " and "80" give "Area: <b>80</b>".
            if (text.ToString() != string.Empty)
                return prefix.ToString() + "<b>" + text.ToString() + "</b>";
            return string.Empty;
        }
    }
}
