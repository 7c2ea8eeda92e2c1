/*
 * Builds the main page. On a first request it binds the two region lists, colours and titles each
 * section panel from a per-session colour list, and fills the latest sale and rent lists for the
 * visitor's area. On every request, postbacks included, it refreshes the two top banners,
 * reattaches the list command handlers and rebinds the advert list for the service held in
 * session. A request with a positive source number is logged as a banner visit and redirected
 * before any of that runs. Clicking a region stores an ID in session as RAION1 and redirects to a
 * page chosen by the session's current service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;

namespace Solnerel
{
    public class Main : System.Web.UI.Page
    {
        protected Panel pnlAdvert;
        protected HtmlGenericControl div3;
        protected Label lblTitleAdv;
        protected LinkButton btnMyAdverts;
        protected HtmlGenericControl div2;
        protected DataList dlAdvert;
        protected HtmlGenericControl div4;
        protected Panel pnlRaion1;
        protected HtmlGenericControl div5;
        protected Label lblTitleRaion1;
        protected HtmlGenericControl divMain;
        protected DataList dlData;
        protected HtmlGenericControl div6;
        protected HtmlTableCell tblTopBannerR2;
        protected HtmlTableCell tblTopBannerR3;
        protected Panel pnlRaion2;
        protected HtmlGenericControl div7;
        protected Label lblTitleRaion2;
        protected HtmlGenericControl div1;
        protected DataList dlAreas;
        protected HtmlGenericControl div8;
        protected Panel pnlSells;
        protected HtmlGenericControl div11;
        protected Label lblTitleSells;
        protected HtmlGenericControl div12;
        protected Solnerel.user_controls.ucOffersList dlLastSells;
        protected HtmlGenericControl div13;
        protected Panel pnlRents;
        protected HtmlGenericControl div14;
        protected Label lblTitleRents;
        protected HtmlGenericControl div15;
        protected Solnerel.user_controls.ucOffersList dlLastRents;
        protected HtmlGenericControl div16;

        public delegate void ReloadAdvert(int usl, HttpApplicationState app);

        public class ReloadAdv
        {
            public static void ReloadAdvert2(int usl, HttpApplicationState app)
            {
            }
        }

        private int nID_Usluga
        {
            get
            {
                return Nomekl.GetInteger(150, SessionManager.Value(SessionManager.ValueName.USL, this.Session));
            }
        }

        /// <summary>
        /// Goes to the visitor's own adverts page; the button is shown only to a session user with
        /// a positive ID (see the end of Page_Load).
        /// </summary>
        protected void btnMoiteReklami_Click(object sender, EventArgs e)
        {
            Response.Redirect(Tools.PageManager(Tools.Pages.MyAdverts));
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // A positive source value is saved as a banner visit and the request is redirected,
            // which ends processing here, so none of the binding below runs for it.
            if (Request["source"] != null)
            {
                string source = Request["source"];

                if (Nomekl.GetInteger(0, source) > 0)
                {
                    Banners_Visit.Save(Nomekl.GetInteger(0, source));
                    Response.Redirect(Tools.PageManager(Tools.Pages.Main));
                }
            }

            if (!this.IsPostBack)
            {
                this.dlData.DataSource = RaionMenu.RaioniMenuList();
                this.dlData.DataBind();

                this.dlAreas.DataSource = Raion.RaioniListOnFirstPage();
                this.dlAreas.DataBind();

                // The colour list is loaded once per session, and later requests reuse the cached
                // copy.
                if (Session[MainPageColor.SessionName] == null)
                {
                    Session.Add(MainPageColor.SessionName, MainPageColor.MainPageColorList());
                }

                // The list must hold at least six entries: indexes 0, 1, 2, 4 and 5 each give a
                // panel background, a title colour name and the title text.
                List<MainPageColor> mainlist = (List<MainPageColor>)Session[MainPageColor.SessionName];

                this.pnlAdvert.BackColor = Color.FromName(mainlist[0].ColorBackGr);
                this.lblTitleAdv.ForeColor = Color.FromName(mainlist[0].ColorFont);
                this.lblTitleAdv.Text = mainlist[0].szTitle;

                this.pnlRaion1.BackColor = Color.FromName(mainlist[1].ColorBackGr);
                this.lblTitleRaion1.ForeColor = Color.FromName(mainlist[1].ColorFont);
                this.lblTitleRaion1.Text = mainlist[1].szTitle;

                this.pnlRaion2.BackColor = Color.FromName(mainlist[2].ColorBackGr);
                this.lblTitleRaion2.ForeColor = Color.FromName(mainlist[2].ColorFont);
                this.lblTitleRaion2.Text = mainlist[2].szTitle;

                this.pnlSells.BackColor = Color.FromName(mainlist[4].ColorBackGr);
                this.lblTitleSells.ForeColor = Color.FromName(mainlist[4].ColorFont);
                this.lblTitleSells.Text = mainlist[4].szTitle;

                this.pnlRents.BackColor = Color.FromName(mainlist[5].ColorBackGr);
                this.lblTitleRents.ForeColor = Color.FromName(mainlist[5].ColorFont);
                this.lblTitleRents.Text = mainlist[5].szTitle;

                UserSite us = UserSite.SessionUser(Session);

                // Both offer lists use the session user's area; an area of 0 or less means no area
                // filter (see LastOffers).
                this.dlLastSells.dlData.DataSource = this.LastOffers(Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.uslSells), us.nOblast);
                this.dlLastSells.dlData.DataBind();

                this.dlLastRents.dlData.DataSource = this.LastOffers(Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.uslRents), us.nOblast);
                this.dlLastRents.dlData.DataBind();
            }

            // These sit outside the IsPostBack check, so the banners are rebuilt on every request.
            this.tblTopBannerR2.InnerHtml = BannersMain.GetBanner(2, Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.banner_site_advert_url));
            this.tblTopBannerR3.InnerHtml = BannersMain.GetBanner(3, Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.banner_site_advert_url));

            // Handlers added in code are not kept between requests, so they are attached on every
            // load; postback events are raised after Page_Load, so they are in place when an item
            // command fires.
            dlData.ItemCommand += dlData_ItemCommand;
            dlAreas.ItemCommand += dlAreas_ItemCommand;

            this.ReLoadAdvert(this.nID_Usluga, Application);

            this.btnMyAdverts.Visible = UserSite.SessionUser(Session).nID > 0;
        }

        /// <summary>
        /// Returns active, still-valid offers for the given services, newest update first. usl goes
        /// as is inside an IN (...) list, so it must be a comma-separated list of numbers, for
        /// example "3,5".
        /// </summary>
        private SqlDataSet LastOffers(string usl, int id_area)
        {
            SqlQuery q = new SqlQuery();

            string sql = Property.SQL_Base(7, Property.PropertyStatus.Active);
            sql += " and P.NUSLUGA in (" + usl + ")";

            // Only a positive area narrows the result, to properties that carry that area as an
            // attribute.
            if (id_area > 0)
            {
                sql += " and P.nID in (select nID_Property from Property_Atribut PA where PA.nID_Atribut in (" + id_area.ToString() + "))";
            }

            // Keeps offers still in date: one updated 10 days ago with ndays 14 stays listed 4
            // more days; status and admin status must both be 0.
            sql += " and P.ddateupdate + P.ndays >= current_timestamp and P.nstatus = 0 and P.nStatusAdmin = 0";

            sql += " order by P.dDateUpdate desc";

            return q.ExecDs(sql);
        }

        /// <summary>
        /// The row key is read as int, so the list's key field must be an integer column. Only Show
        /// acts: it stores the area as RAION1 and redirects, which ends the request.
        /// </summary>
        private void dlAreas_ItemCommand(object source, DataListCommandEventArgs e)
        {
            int item = e.Item.ItemIndex;
            int id = (int)dlAreas.DataKeys[item];

            if (e.CommandName == "Show")
            {
                SessionManager.SetValueByName(SessionManager.ValueName.RAION1, id.ToString(), this.Session);

                // The session service is compared as text with the usluga_sgradi setting: equal
                // goes to OffersB, any other value, unset included, to Search.
                if (this.Usl != Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.usluga_sgradi))
                {
                    Response.Redirect(Tools.PageManager(Tools.Pages.Search));
                }
                else
                {
                    Response.Redirect(Tools.PageManager(Tools.Pages.OffersB));
                }
            }
        }

        private void dlData_ItemCommand(object source, DataListCommandEventArgs e)
        {
            int item = e.Item.ItemIndex;
            int id = (int)dlData.DataKeys[item];

            // Loads the clicked menu entry so its city or region ID can be stored.
            RaionMenu r = new RaionMenu(id);

            switch (e.CommandName)
            {
                case "Grad":
                    SessionManager.SetValueByName(SessionManager.ValueName.RAION1, r.nID_Grad.ToString(), this.Session);
                    break;
                case "Oblast":
                    SessionManager.SetValueByName(SessionManager.ValueName.RAION1, r.nID_Oblast.ToString(), this.Session);
                    break;
                // Any other command leaves RAION1 unchanged but still redirects below.
                default:
                    break;
            }

            if (this.Usl != Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.usluga_sgradi))
            {
                Response.Redirect(Tools.PageManager(Tools.Pages.Search));
            }
            else
            {
                Response.Redirect(Tools.PageManager(Tools.Pages.OffersB));
            }
        }

        private string Usl
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.USL, Session);
            }
        }

        /// <summary>
        /// Turns a colour name from a data-binding expression into a Color; a null argument throws
        /// on ToString.
        /// </summary>
        public Color GetColor(object color)
        {
            return Color.FromName(color.ToString());
        }

        public void ReLoadAdvert(int usl, HttpApplicationState app)
        {
            this.dlAdvert.DataSource = Advert.AdvertList(0, usl, 105, 43, app);
            this.dlAdvert.DataBind();
        }
    }
}
