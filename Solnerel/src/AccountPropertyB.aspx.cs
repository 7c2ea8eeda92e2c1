/*
 * Lists the signed-in user's building properties in a paged DataList, filtered by the active,
 * inactive or all radio buttons, and lets the user add, edit, delete or attach offers to them
 * through an editor panel on the same page. LoadData builds the SQL and runs it as a paged query
 * that also returns the total row count and page count. It stores both counts in Session, binds
 * the list and then calls SetButtons to rebuild the pager. The current page, page count, row count
 * and the IDs of properties saved here all live in Session, so they survive postbacks and the
 * redirect that Page_Load makes when a pagenum value arrives in the query string. Each save
 * records the property ID in Session, so the list can be narrowed to the properties touched on
 * this page.
 */
namespace Solnerel {
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class AccountPropertyB : Page {
        protected MyButton.BasicLinkButton btnAdd;
        protected Label lblActivateStatus;
        protected HtmlGenericControl divEditProperty;
        protected user_controls.ucAccountPropertyB AccProp;
        protected MyButton.BasicLinkButton btnSave;
        protected MyButton.BasicLinkButton btnAddProp;
        protected MyButton.BasicLinkButton btnClose;
        protected RadioButton rbActiveProperty;
        protected RadioButton rbInActiveProperty;
        protected RadioButton rbAll;
        protected Label lblCurrentOffersTop;
        protected Label lblPagingTop;
        protected DataList dlData;
        protected MyButton.BasicLinkButton btnFirst;
        protected MyButton.BasicLinkButton btnPrev;
        protected Label lblCurrentPage;
        protected Label lblCurrentOffers;
        protected MyButton.BasicLinkButton btnNext;
        protected MyButton.BasicLinkButton btnLast;
        protected Label lblPages;

        #region property Offers
        /// <summary>
        /// Session key for the list of property IDs saved from this page.
        /// </summary>
        private const string PropertyInSession = "properties";

        /// <summary>
        /// Creates and stores an empty list on first access, so callers never receive null; the
        /// cast throws if another type is stored under the same key.
        /// </summary>
        private System.Collections.Generic.List<int> GetOffersFromSession {
            get {
                System.Collections.Generic.List<int> coll = (System.Collections.Generic.List<int>)Session[PropertyInSession];
                if (coll == null) {
                    coll = new System.Collections.Generic.List<int>();
                    Session.Add(PropertyInSession, coll);
                }
                return coll;
            }
        }
        /// <summary>
        /// Adds the ID only when it is absent, so duplicates are ignored, and then stores the list
        /// again under the key. The result is Count - 1 after the add: with [5,9], adding 5 returns
        /// 1. The only caller ignores it.
        /// </summary>
        private int AddOfferInSession(int id_prop) {
            System.Collections.Generic.List<int> coll = this.GetOffersFromSession;
            if (coll.IndexOf(id_prop) == -1) {
                coll.Add(id_prop);
            }
            Session.Remove(PropertyInSession);
            Session.Add(PropertyInSession, coll);
            return coll.Count - 1;
        }
        /// <summary>
        /// Builds the value list for an SQL IN clause, seeded with "-1" so the clause is never
        /// empty: an empty list gives "-1", and IDs 5 and 9 give "-1,5,9".
        /// </summary>
        private string GetPropertyInSession {
            get {
                string prop = "-1";
                System.Collections.Generic.List<int> _coll = this.GetOffersFromSession;
                foreach (int _i in _coll) {
                    prop += "," + _i.ToString();
                }
                return prop;
            }
        }
        #endregion
        #region paging
        /// <summary>
        /// Session keys for the page count and the total row count kept between requests.
        /// </summary>
        private string page_numbers = "pn";
        private string count_oferti = "co";

        private int CurrentPage {
            get {
                return SessionManager.GetCurrentPage(Session);
            } set {
                SessionManager.SetCurrentPage(Session, value);
            }
        }
        /// <summary>
        /// The getter seeds 1 when the key is missing, so the int cast never meets null. The setter
        /// removes the key and then adds it again.
        /// </summary>
        private int PageNumbers {
            get {
                if(Session[page_numbers] == null) {
                    PageNumbers = 1;
                }
                return (int)Session[page_numbers];
            } set {
                if(Session[page_numbers] != null) {
                    Session.Remove(page_numbers);
                }
                Session.Add(page_numbers, value);
            }
        }
        /// <summary>
        /// Same pattern as PageNumbers, seeded with 0 rows.
        /// </summary>
        private int CountOferti {
            get{
                if(Session[count_oferti] == null) {
                    CountOferti = 0;
                }
                return (int)Session[count_oferti];
            } set {
                if(Session[count_oferti] != null) {
                    Session.Remove(count_oferti);
                }
                Session.Add(count_oferti, value);
            }
        }
        /// <summary>
        /// Rows per page; it is passed to the paged query and used in the row-range arithmetic in
        /// SetButtons.
        /// </summary>
        private int m_max_record_per_page = 10;
        /// <summary>
        /// Reads the current page and the stored counts from Session, so it must run after LoadData
        /// has stored the new counts.
        /// </summary>
        private void SetButtons() {
            string a = Lang.GetLang(Request, Session);
            btnFirst.Enabled = (CurrentPage != 1);
            btnPrev.Enabled = (CurrentPage > 1);
            btnNext.Enabled = (CurrentPage < PageNumbers);
            btnLast.Enabled = (CurrentPage < PageNumbers);
            string lblCurrentPageText = "страница: " + System.Convert.ToString(CurrentPage) + " от " + System.Convert.ToString(PageNumbers);
            // First row number on the page; for example, page 3 with 10 rows per page gives
            // 3*10-10+1 = 21.
            int currentOffersFrom = CurrentPage * m_max_record_per_page - m_max_record_per_page + 1;
            int currentOffersTo = 0;
            // Only the last page ends at the total row count; for example, 47 rows on 5 pages
            // shows 41 - 47 on page 5 and 11 - 20 on page 2.
            if (CurrentPage != PageNumbers) {
                currentOffersTo = CurrentPage * m_max_record_per_page;
            } else {
                currentOffersTo = CountOferti;
            }
            // With no rows, the range would read 1 - 0, so the start is pulled down to give 0 - 0.
            if (currentOffersFrom > currentOffersTo) {
                currentOffersFrom = currentOffersTo;
            }
            lblCurrentPage.Text = lblCurrentPageText;
            lblCurrentOffers.Text = "(оферти:" + System.Convert.ToString(currentOffersFrom) + " - " + currentOffersTo.ToString() + " от " + System.Convert.ToString(CountOferti) + ")";
            lblCurrentOffersTop.Text = lblCurrentOffers.Text;
            int PagesAround = 5;//how many pages to show before and after the current one
            // Both labels are cleared here because SetPaging only appends, and it adds the top
            // title only while the top label is empty.
            lblPages.Text = string.Empty;
            lblPagingTop.Text = string.Empty;
            // Middle case: page 12 of 30 renders pages 7 to 16, because the upper bound is
            // exclusive.
            if (CurrentPage - PagesAround >= 1 && CurrentPage + PagesAround <= PageNumbers) {
                for (int i = CurrentPage - PagesAround; i < CurrentPage + PagesAround; i++) {
                    this.SetPaging(i);
                }
            } else {
                // Near the start: pages 1 to 10 are rendered, capped at PageNumbers, so 4 pages
                // show only 1 to 4.
                if (CurrentPage <= PagesAround * 2) {
                    for (int i = 1; i <= PagesAround * 2; i++) {
                        if (i <= PageNumbers) {
                            this.SetPaging(i);
                        }
                    }
                } else {
                    // Near the end: page 28 of 30 renders pages 20 to 30. This branch needs
                    // CurrentPage above 10, so PageNumbers is at least 11 and the start stays at 1
                    // or above.
                    if (CurrentPage + PagesAround > PageNumbers) {
                        for (int i = PageNumbers - PagesAround * 2; i <= PageNumbers; i++) {
                            this.SetPaging(i);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Renders the current page as a plain span and every other page as a link back to this
        /// page with pagenum set. Page_Load turns that link into a session value and a redirect.
        /// Each page number goes to both the bottom and the top pager.
        /// </summary>
        private void SetPaging(int page) {
            string lbl = string.Empty;
            string lblTop = string.Empty;
            if (page == CurrentPage) {
                lbl = "<span id='lbl" + page.ToString() + "'>" + page.ToString() + " </span>";
                lblTop = "<span id='lblTop" + page.ToString() + "'>" + page.ToString() + " </span>";
            } else {
                lbl = "<a id='lbl" + page.ToString() + "' href=\"AccountPropertyB.aspx?pagenum=" + page.ToString() + "\">" + page.ToString() + " </a>";
                lblTop = "<a id='lblTop" + page.ToString() + "' href=\"AccountPropertyB.aspx?pagenum=" + page.ToString() + "\">" + page.ToString() + " </a>";
            }
            lblPages.Text += lbl;
            if (lblPagingTop.Text == string.Empty) {
                lblPagingTop.Text = "<span id='lblPagingTopTitle'>страници&nbsp;</span>" + lblTop;
            } else {
                lblPagingTop.Text += lblTop;
            }
        }
        //-------------paging ---------------
        protected void btnFirst_Click(object sender, System.EventArgs e)
        {
            CurrentPage = 1;
            LoadData(this.StatusOffer, false);
        }
        protected void btnLast_Click(object sender, System.EventArgs e)
        {
            CurrentPage = PageNumbers;
            LoadData(this.StatusOffer, false);
        }
        protected void btnNext_Click(object sender, System.EventArgs e)
        {
            // No bounds check is made here; SetButtons disables Next and Last on the last page and
            // Prev on the first.
            CurrentPage += 1;
            LoadData(this.StatusOffer, false);
        }
        protected void btnPrev_Click(object sender, System.EventArgs e)
        {
            CurrentPage -= 1;
            LoadData(this.StatusOffer, false);
        }
        /// <summary>
        /// Maps the radio buttons to the status code passed to SQL_Base: inactive 1, active 0, all
        /// -1. When none is checked the result is 0.
        /// </summary>
        private int StatusOffer {
            get {
                int status = 0;
                if (rbInActiveProperty.Checked) {
                    status = 1;
                } else if (rbActiveProperty.Checked) {
                    status = 0;
                } else if (rbAll.Checked) {
                    status = -1;
                }
                return status;
            }
        }
        #endregion
        protected void Page_Load(object sender, System.EventArgs e) {
            // The page number from a pager link is stored in Session, and
            // Response.Redirect(string) ends the request, so the rest of Page_Load does not run on
            // that pass.
            if (Request["pagenum"] != null) {
                SessionManager.SetValueByName(SessionManager.ValueName.CURRENTPAGE, Request["pagenum"], Session);
                Response.Redirect(Tools.PageManager(Tools.Pages.AccountPropertyB));
            }
            // Attached on every request, including postbacks, so that row commands raise
            // dlData_ItemCommand.
            dlData.ItemCommand += new DataListCommandEventHandler(dlData_ItemCommand);
            if (!IsPostBack) {
                LoadData(this.StatusOffer, false);
                // The ADDPROP flag opens an empty editor once; it is cleared first so that a later
                // load does not reopen it.
                if (SessionManager.Value(SessionManager.ValueName.ADDPROP, Session) == "1") {
                    SessionManager.SetValueByName(SessionManager.ValueName.ADDPROP, string.Empty, Session);
                    btnAdd_Click(null, null);
                }
            }
        }
        /// <summary>
        /// Opens the editor with property ID 0 and narrows the list to the properties saved from
        /// this page. The add-offer button stays hidden until a save succeeds.
        /// </summary>
        protected void btnAdd_Click(object sender, System.EventArgs e) {
            divEditProperty.Visible = true;
            AccProp.nID_Property = 0;
            LoadData(this.StatusOffer, true);
            btnAddProp.Visible = false;
        }
        protected void btnClose_Click(object sender, System.EventArgs e) {
            divEditProperty.Visible = false;
            AccProp.nID_Property = 0;
            LoadData(this.StatusOffer, false);
        }
        private void dlData_ItemCommand(object source, DataListCommandEventArgs e) {
            // The DataList key of the clicked row holds the building ID; the cast assumes an int
            // key.
            int id_building = (int)dlData.DataKeys[e.Item.ItemIndex];
            if (e.CommandName == "Edit") {
                divEditProperty.Visible = true;
                AccProp.nID_Property = id_building;
                LoadData(this.StatusOffer, true);
                btnAddProp.Visible = true;
            } else if (e.CommandName == "Del") {
                PropertyBuilding.Del(id_building);
                LoadData(this.StatusOffer, false);
            } else if (e.CommandName == "AddProp") {
                // Passes the flag and the building ID through Session to the AccountProperty page,
                // which the redirect then loads.
                SessionManager.SetValueByName(SessionManager.ValueName.ADDPROP, "1", Session);
                SessionManager.SetValueByName(SessionManager.ValueName.BUILD_ID,id_building.ToString(), Session);
                Response.Redirect(Tools.PageManager(Tools.Pages.AccountProperty));
            }
        }
        private void LoadData(int status, bool show_only_in_session) {
            // The color list is built once per session and cached; entry 6 supplies the two colors
            // given to the base query.
            if (Session[MainPageColor.SessionName] == null) {
                Session.Add(MainPageColor.SessionName, MainPageColor.MainPageColorList());
            }
            System.Collections.Generic.List<MainPageColor> HtmlColor = (System.Collections.Generic.List<MainPageColor>)Session[MainPageColor.SessionName];
            string ColorBackGr = HtmlColor[6].ColorBackGr;
            string ColorFont = HtmlColor[6].ColorFont;
            int count_oferti = 0;
            int page_numbers = 0;
            string query = PropertyBuilding.SQL_Base(ColorBackGr, ColorFont, status);
            // Every query is limited to properties owned by the signed-in session user.
            query += " and P.nID_UserSite = " + global::Solnerel.UserSite.SessionUser(Session).nID.ToString();
            if (show_only_in_session) {
                query += " and P.nID in (" + this.GetPropertyInSession + ")";
            }
            query += " order by P.DDATEUPDATE desc";
            SqlQuery sql = new SqlQuery();
            // Fetches only the rows of CurrentPage and fills the total row count and page count
            // through the ref parameters.
            SqlDataSet ds = sql.ExecDs(query, CurrentPage, m_max_record_per_page, ref count_oferti, ref page_numbers);
            CountOferti = count_oferti;
            PageNumbers = page_numbers;
            dlData.DataSource = ds;
            dlData.DataBind();
            SetButtons();
        }
        protected void btnSave_Click(object sender, System.EventArgs e) {
            // The short description is the only required field; a blank value leaves the record
            // unsaved and shows a message in the editor.
            if (AccProp.ShortDesc.Trim() != string.Empty) {
                UserSite user = global::Solnerel.UserSite.SessionUser(Session);
                PropertyBuilding prop = new PropertyBuilding(AccProp.nID_Property);
                prop.NTYPEBUILDING = AccProp.TypeBuilding;
                prop.NPREDNAZN = AccProp.Prednazn;
                prop.Raion1.nID_Atribut = AccProp.Raion1;
                prop.Raion2.nID_Atribut = AccProp.Raion2;
                prop.NSTRSMA = AccProp.StrSma;
                prop.NSTRETAP = AccProp.StrEtap;
                prop.NETAG = AccProp.Etag;
                prop.SZDESC = AccProp.Desc;
                prop.NID_USERSITE = user.nID;
                prop.szMap = AccProp.szMap;
                prop.SZSHORTDESC = AccProp.ShortDesc;
                prop.SZSROK = AccProp.Srok;
                // Users with status 0 save properties as status 0; all other users save them as
                // status 2.
                if (user.nStatut == 0) { // activen
                    prop.nStatut = 0;
                } else {
                    prop.nStatut = 2;//active-offer should be seen by editor
                }
                AccProp.nStat = prop.nStatut;
                prop.Save();
                // After Save, prop.nID holds the stored record's ID; the editor adopts it so the
                // next Save, add-offer click or edit uses that ID.
                if (AccProp.nID_Property != prop.nID) {
                    AccProp.nID_Property = prop.nID;
                }
                AddOfferInSession(prop.nID);
                // The list is narrowed to this session's saved IDs, so the property just saved
                // appears along with earlier ones.
                this.LoadData(this.StatusOffer, true);
                AccProp.Info = string.Empty;
                btnAddProp.Visible = true;
            } else {
                AccProp.Info = "Полето \"Кратко описание\" е задължително!";
            }
        }
        /// <summary>
        /// Does the same as the AddProp row command, but uses the property open in the editor.
        /// </summary>
        protected void btnAddProp_Click(object sender, System.EventArgs e) {
            SessionManager.SetValueByName(SessionManager.ValueName.ADDPROP, "1", Session);
            SessionManager.SetValueByName(SessionManager.ValueName.BUILD_ID, AccProp.nID_Property.ToString(), Session);
            Response.Redirect(Tools.PageManager(Tools.Pages.AccountProperty));
        }
        protected void rbStatus_Click(object sender, System.EventArgs e) {
            this.LoadData(this.StatusOffer, false);
        }
        /// <summary>
        /// Builds the pic.aspx image URL used in data binding; a null argument throws on ToString.
        /// </summary>
        public string FormatURL(object id, object w, object h) {
            return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString() + "&h=" + h.ToString();
        }
    }
}
