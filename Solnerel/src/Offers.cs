/*
 * Lists real-estate offers a page at a time, built from search criteria kept in the session or
 * from a user or building ID in the query string. Page_Load binds the first page only on the first
 * request; the First, Prev, Next and Last buttons change the session-held current page and call
 * Get_Data again. Page links are plain URLs with pagenum, which Page_Load stores in the session
 * before redirecting back without it. Get_Data runs Execute, saves the total count and page count
 * in the session, binds the list and lets SetButtons draw the navigation from those values. When
 * no user ID is given, a strip of seven VIP offers matching the same filters is filled at random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

namespace Solnerel
{
    public class Offers : System.Web.UI.Page
    {
        protected MyButton.BasicLinkButton btnCorectSearch;
        protected MyButton.BasicLinkButton btnNewSearch;
        protected System.Web.UI.WebControls.Label lblPagingTop;
        protected System.Web.UI.WebControls.Label lblCurrentOffersTop;
        protected Solnerel.user_controls.ucOffersList dlOffersLinks;
        protected System.Web.UI.WebControls.Label lblBuildingInfo;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.WebControls.Label lblInfoNotes;
        protected System.Web.UI.WebControls.DataList dlData;
        protected MyButton.BasicLinkButton btnFirst;
        protected MyButton.BasicLinkButton btnPrev;
        protected System.Web.UI.WebControls.Label lblCurrentPage;
        protected System.Web.UI.WebControls.Label lblCurrentOffers;
        protected MyButton.BasicLinkButton btnNext;
        protected MyButton.BasicLinkButton btnLast;
        protected System.Web.UI.WebControls.Label lblPages;
        /// <summary>
        /// Fills the VIP strip with exactly k_count rows: a random pick of distinct rows when there
        /// are more than k_count, otherwise every row, then placeholder rows until the count is
        /// reached. For example, 3 matches give 3 copied rows plus 4 placeholders; 20 matches give
        /// 7 distinct random rows.
        /// </summary>
        private void GetVipLinks()
        {
            int k_count = 7;
            SqlDataSet ds = this.ExecuteVipLinks();
            System.Data.DataTable dt = ds.Tables[0];
            System.Data.DataTable lDt = new System.Data.DataTable();
            int r;

            // Holds the row indexes already picked; -1 marks a free slot and can never clash with
            // a real index.
            int[] IDs = new int[k_count];
            for (int i = 0; i < k_count; i++)
            {
                IDs[i] = -1;
            }

            if (dt.Rows.Count > k_count)
            {
                Random random = new Random();
                for (int i = 0; i < k_count; i++)
                {
                    // Random.Next excludes its upper bound, so every row from 0 to Count - 1 can be
                    // picked; since Count is above k_count the loop finds a free index.
                    do
                        r = random.Next(dt.Rows.Count);
                    while (Nomekl.ExistValueInArray(IDs, r));

                    IDs[i] = r;
                    System.Data.DataRow dr = dt.Rows[r];
                    System.Data.DataRow new_dr = Nomekl.ExportDataRowIntoNewRow(dr, ref lDt);
                    lDt.Rows.Add(new_dr);
                }
            }
            else
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        System.Data.DataRow new_dr = Nomekl.ExportDataRowIntoNewRow(row, ref lDt);
                        lDt.Rows.Add(new_dr);

                    }
                }
            }

            // Placeholder rows carry only nID_Pic = 1 so the user control still gets k_count items
            // to bind.
            while (lDt.Rows.Count < k_count)
            {
                System.Data.DataRow dr = lDt.NewRow();

                // If no row has been copied, lDt was never given columns by the export, so the
                // source schema is added here before nID_Pic can be set.
                if (lDt.Rows.Count == 0)
                    for (int i = 0; i < dt.Columns.Count; i++)
                        if (lDt.Columns.IndexOf(dt.Columns[i].ColumnName) == -1)
                            lDt.Columns.Add(dt.Columns[i].ColumnName, dt.Columns[i].DataType);

                dr["nID_Pic"] = 1;
                lDt.Rows.Add(dr);
            }

            dlOffersLinks.dlData.DataSource = lDt;
            dlOffersLinks.dlData.DataBind();
        }
        

        /// <summary>
        /// Builds the VIP query from the same session filters as the main search, but only for
        /// service, property types and district. Only properties with an nType 1 Property_Vip entry
        /// whose dDateTo is still ahead are returned, and the disposing of the query object ends
        /// its use here.
        /// </summary>
        private SqlDataSet ExecuteVipLinks()
        {
            using (SqlQuery query = new SqlQuery())
            {
                String lSql = Property.SQL_Base(string.Empty, string.Empty, string.Empty, Property.PropertyStatus.Active);

                lSql += " and P.nStatusAdmin = 0 ";


                // "0" and empty both mean no service filter.
                if (Usl != "0"
                    && Usl != string.Empty)
                {
                    lSql = lSql + " and P.NUSLUGA = " + Nomekl.GetInteger(0, Usl);
                }

                if (Properties != string.Empty)
                {
                    // SqlIdList reduces the session value to integers before it goes into the IN
                    // list.
                    lSql = lSql + " and P.NTIPIMOT in (" + SqlIdList(Properties) + ")";
                }

                string raioni = string.Empty;
                // The finer district choice Raion2 replaces Raion1 when both are set.
                if (Raion2 != string.Empty)
                {
                    raioni = Raion2;
                }
                else if (Raion1 != string.Empty)
                {
                    raioni = Raion1;
                }

                if (raioni != string.Empty)
                {
                    lSql = lSql + " and P.nID in (select nid_property from property_atribut where nID_Atribut in (" + SqlIdList(raioni) + ") )";
                }

                // Keeps offers whose last update plus their day count has not yet passed.
                lSql += " and P.ddateupdate + P.ndays >= current_timestamp and P.nstatus = 0 ";

                lSql += " and P.nID in (select nid_prop from Property_Vip where nType = 1 and dDateTo > current_timestamp)";

                return query.ExecDs(lSql);
            }
        }

        /// <summary>
        /// A pagenum in the query string is only moved into the session; Response.Redirect ends
        /// this request, so the list is built on the next request from the session page number.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["pagenum"] != null)
            {
                SessionManager.SetValueByName(SessionManager.ValueName.CURRENTPAGE, Request["pagenum"], Session);
                Response.Redirect("Offers.aspx");
            }

            if (!IsPostBack)
            {
                // Binding only on first load keeps paging buttons from binding twice, since each
                // button handler calls Get_Data itself.
                Get_Data();
               // build_id is parsed here only to show the building's short description; Execute
               // uses it separately as a filter.
               int lBuilding_ID = Nomekl.GetInteger(0, BuildingID);
                if (lBuilding_ID > 0)
                {
                    PropertyBuilding ins_building = new PropertyBuilding(lBuilding_ID);
                    lblBuildingInfo.Text = ins_building.SZSHORTDESC;
                }
            }

            // Only the general listing, with no user in the query string, shows the VIP strip; it
            // is rebuilt on every request, so postbacks draw a new random pick.
            if (Id_User == 0)
            {
                GetVipLinks();
            }

            // Wired on every request so that item clicks raised on postback reach the handler.
            dlData.ItemCommand +=new DataListCommandEventHandler(dlData_ItemCommand);
        }

        private void dlData_ItemCommand(object source, DataListCommandEventArgs e)
        {
            int index = e.Item.ItemIndex;
            int ID = (int)dlData.DataKeys[index];

            // Only the AddToNote command is handled; the label shows the count returned after
            // adding the offer.
            if (e.CommandName == "AddToNote")
            {
                lblInfoNotes.Text = "Оферти в бележник: " + Nomekl.AddToNote.Add(ID,Session).ToString();
                lblInfoNotes.DataBind();
            }
        }

#region PAGING
        /// <summary>
        /// The current page is kept in the session so it survives redirects from the page links.
        /// </summary>
        private int CurrentPage
        {
            get
            {
                return SessionManager.GetCurrentPage(Session);
            }
            set
            {
                SessionManager.SetCurrentPage(Session, value);
            }
        }

        /// <summary>
        /// Defaults to one page when the session has no value, storing that default through the
        /// setter.
        /// </summary>
        private int PageNumbers
        {
            get
            {
                if (Session["page_numbers"] == null)
                {
                    PageNumbers = 1;
                }

                // The setter always leaves an int under the key, so this cast holds after the
                // default is stored.
                return (int)Session["page_numbers"];
            }
            set
            {
                if (Session["page_numbers"] != null)
                {
                    Session.Remove("page_numbers");
                }

                Session.Add("page_numbers", value);
            }
        }

        /// <summary>
        /// Total number of matching offers from the last query, defaulting to 0 when unset.
        /// </summary>
        private int CountOferti
        {
            get
            {
                if (Session["count_oferti"] == null)
                {
                    CountOferti = 0;
                }

                return (int)Session["count_oferti"];
            }
            set
            {
                if (Session["count_oferti"] != null)
                {
                    Session.Remove("count_oferti");
                }

                Session.Add("count_oferti", value);
            }
        }

        /// <summary>
        /// Sets the button states, the page and offer range text and the numbered links from
        /// CurrentPage, PageNumbers and CountOferti, so Get_Data must store those first.
        /// </summary>
        private void SetButtons()
        {
            string lang = Lang.GetLang(Request, Session);

            btnFirst.Enabled = CurrentPage == 1 ? false : true;
            btnPrev.Enabled = CurrentPage > 1;
            btnNext.Enabled = CurrentPage < PageNumbers;
            btnLast.Enabled = CurrentPage < PageNumbers;

            String lPageText =
                     "страница: "
                    + System.Convert.ToString(CurrentPage)
                    + " от "
                    + System.Convert.ToString(PageNumbers);

            string lOfferStart = "(оферти:";
            // First offer number of the page: on page 3 with 10 per page it is 21.
            int lOfferFrom = (CurrentPage * m_max_record_per_page) - m_max_record_per_page + 1;
            int lOfferTo = 0;

            // Full pages end at CurrentPage times the page size; the last page ends at the total,
            // so page 3 of 3 with 25 offers reads 21 - 25.
            if (CurrentPage < PageNumbers)
                lOfferTo = CurrentPage * m_max_record_per_page;
            else
                lOfferTo = CountOferti;

            // With no offers, lOfferFrom is 1 and lOfferTo 0, so the start is lowered to show 0 -
            // 0.
            if (lOfferFrom > lOfferTo)
                lOfferFrom = lOfferTo;

            string FromOffers = System.Convert.ToString(lOfferFrom);
            string ToSymbol = " - ";
            string ToOffers = lOfferTo.ToString();
            string FromSymbol = " от ";
            string AllOffers = System.Convert.ToString(CountOferti);

            this.lblCurrentPage.Text = lPageText;
            this.lblCurrentOffers.Text = lOfferStart + FromOffers + ToSymbol + ToOffers + FromSymbol + AllOffers + ")";
            this.lblCurrentOffersTop.Text = this.lblCurrentOffers.Text;

            int lLinksPerSide = 5;  //number of links for each side
            lblPages.Text = string.Empty;
            lblPagingTop.Text = string.Empty;
            // With five links per side, page 7 of 20 shows links 2 to 11, since the loop stops
            // before CurrentPage plus five.
            if (CurrentPage - lLinksPerSide >= 1 && CurrentPage + lLinksPerSide <= PageNumbers)
            {
                for (int i = CurrentPage - lLinksPerSide; i < CurrentPage + lLinksPerSide; i++)
                {
                    SetPaging(i);
                }

            }
            else
            {
                // Near the start, such as page 3 of 20, pages 1 to 10 are shown, cut at
                // PageNumbers when there are fewer pages.
                if (CurrentPage <= (lLinksPerSide * 2))
                {
                    for (int i = 1; i <= (lLinksPerSide * 2); i++)
                    {
                        if (i <= this.PageNumbers)
                        {
                            SetPaging(i);
                        }
                    }
                }
                else if (CurrentPage + lLinksPerSide <= PageNumbers)
                {
                }
                else
                {
                    // Near the end, such as page 18 of 20, the last eleven pages 10 to 20 are
                    // shown.
                    for (int i = PageNumbers - (lLinksPerSide * 2); i <= PageNumbers; i++)
                    {
                        SetPaging(i);
                    }
                }
            }

        }

        /// <summary>
        /// renders the link or label
        /// </summary>
        /// <param name="page">the page number that reach on click</param>
        private void SetPaging(int page)
        {
            string lbl = string.Empty;
            string lblTop = string.Empty;
            if (page == CurrentPage)
            {
                // The current page is drawn as a span, not a link, in both the bottom and top
                // bars.
                lbl = "<span id='lbl" + page.ToString() + "' class=\"label_orange_bold\">" + page.ToString() + " </span>";
                lblTop = "<span id='lblTop" + page.ToString() + "' class=\"label_orange_bold\">" + page.ToString() + " </span>";
            }
            else
            {
                // Other pages link back with pagenum so Page_Load can store the number in the
                // session.
                lbl = "<a id='lbl" + page.ToString() + "' href=\"Offers.aspx?pagenum=" + page.ToString() + "\">" + page.ToString() + " </a>";
                lblTop = "<a id='lblTop" + page.ToString() + "' href=\"Offers.aspx?pagenum=" + page.ToString() + "\">" + page.ToString() + " </a>";
            }

            lblPages.Text += lbl;

            // The first link added to the top bar is prefixed with a title span; later links are
            // appended.
            if (lblPagingTop.Text == string.Empty)
                lblPagingTop.Text = "<span id='lblPagingTopTitle' class=\"label_orange_bold\">страници&nbsp;</span>" + lblTop;
            else
                lblPagingTop.Text += lblTop;
        }

        protected void btnFirst_Click(object sender, EventArgs e)
        {
            CurrentPage = 1;
            Get_Data();
        }

        protected void btnLast_Click(object sender, EventArgs e)
        {
            CurrentPage = PageNumbers;
            Get_Data();
        }

        protected void btnNext_Click(object sender, EventArgs e)
        {
            // No bound check here; the Next and Prev buttons are disabled on the last and first
            // page by SetButtons.
            CurrentPage = CurrentPage + 1;
            Get_Data();
        }

        protected void btnPrev_Click(object sender, EventArgs e)
        {
            CurrentPage = CurrentPage - 1;
            Get_Data();
        }
#endregion

        /// <summary>
        /// execute Sql query
        /// </summary>
        private SqlDataSet Execute(int page_num, int page_size, ref Int32 total, ref Int32 total_pages)
        {
            // The colour list is loaded once per session and reused; entries 6 and 14 supply the
            // colours passed to the base query.
            List<MainPageColor> mpc;

            if (Session[MainPageColor.SessionName] == null)
            {
                mpc = MainPageColor.MainPageColorList();
                Session.Add(MainPageColor.SessionName, mpc);
            }

            mpc = (List<MainPageColor>)Session[MainPageColor.SessionName];
            String lBackGrOffer = mpc[6].ColorBackGr;
            String lFontOffer = mpc[6].ColorFont;
            String lBackGrP = mpc[14].ColorBackGr;

            // total and total_pages are filled by ExecDs for the requested page, which Get_Data
            // stores as the offer count and page count.
            SqlQuery query = new SqlQuery();

            String lSql = Property.SQL_Base(lBackGrOffer,lFontOffer,lBackGrP,Property.PropertyStatus.Active);

            lSql += " and P.nStatusAdmin != 1 ";


            // A user listing shows that user's offers and those of users whose nID_Main points at
            // them, ignoring all search filters.
            if (Id_User > 0)
            {
                lSql += " and (P.nID_UserSite = " + Id_User.ToString() +
                        " or P.nID_UserSite in (select nID from UserSite where nID_Main = " + Id_User.ToString() + "))";
            }
            else
            {
                string BuildID = BuildingID;
                // A build_id in the query string, even an empty one, limits the list to that
                // building and skips the session search filters.
                if (BuildID != null)
                {
                    lSql = lSql + " and P.NID_BUILDING = " + Nomekl.GetInteger(0, BuildID);
                }
                else
                {
                    if (Usl != "0"
                        && Usl != string.Empty)
                    {
                        lSql = lSql + " and P.NUSLUGA = " + Nomekl.GetInteger(0, Usl);
                    }

                    if (Properties != string.Empty)
                    {
                        lSql = lSql + " and P.NTIPIMOT in (" + SqlIdList(Properties) + ")";
                    }

                    if (TipStr != string.Empty)
                    {
                        lSql = lSql + " and P.NTIPSTR in (" + SqlIdList(TipStr) + ")";
                    }

                    if (StrEtap != string.Empty)
                    {
                        lSql = lSql + " and P.NSTRETAP in (" + SqlIdList(StrEtap) + ")";
                    }

                    if (Syst != string.Empty)
                    {
                        lSql = lSql + " and P.NSYST in (" + SqlIdList(Syst) + ")";
                    }
                    
                    // Both bounds and each stored price are multiplied by a currency factor, so
                    // they compare in one unit: a lower bound of 1000 in a currency with nValue 2
                    // keeps offers where nCena times their currency's nValue is at least 2000.
                    if (CenaOt > 0
                        || CenaDo > 0)
                    {
                        Valuta val = new Valuta(Val);

                        if (CenaOt > 0)
                        {
                            double dPriceFrom = CenaOt * val.nValue;
                            lSql = lSql + " and (p.nCena*v.nValue) >= " + dPriceFrom;
                        }

                        if (CenaDo > 0)
                        {
                            double dPriceTo = CenaDo * val.nValue;
                            lSql = lSql + " and (p.nCena*v.nValue) <= " + dPriceTo;
                        }
                    }

                    if (PloshtOt > 0)
                    {
                        lSql = lSql + " and P.NSIZETOTAL >= " + PloshtOt;
                    }

                    if (PloshtDo > 0)
                    {
                        lSql = lSql + " and P.NSIZETOTAL <= " + PloshtDo;
                    }

                    // Floor bounds are stored as nomenclature IDs; their NORDER values are
                    // compared so floors are filtered by order, not by ID.
                    if (EtagOt > 0)
                    {
                        Nomenklatura ins_etag = new Nomenklatura(EtagOt);
                        lSql = lSql + " and Etag.nOrder >= " + ins_etag.NORDER;
                    }

                    if (EtagDo > 0)
                    {
                        Nomenklatura ins_etag = new Nomenklatura(EtagDo);
                        lSql = lSql + " and Etag.nOrder <= " + ins_etag.NORDER;
                    }

                    // District, heating and commission IDs go into one IN list, so an offer
                    // matches if it has any one of them.
                    string lAtribut = string.Empty;

                    if (Raion2 != string.Empty)
                    {
                        lAtribut = PropertyAtribut.PropertyAtributAdd(lAtribut, Raion2);
                    }
                    else if (Raion1 != string.Empty)
                    {
                        lAtribut = PropertyAtribut.PropertyAtributAdd(lAtribut, Raion1);
                    }

                    if (Otoplenie != string.Empty)
                    {
                        lAtribut = PropertyAtribut.PropertyAtributAdd(lAtribut, Otoplenie);
                    }

                    if (Komision != string.Empty)
                    {
                        lAtribut = PropertyAtribut.PropertyAtributAdd(lAtribut, Komision);
                    }

                    if (lAtribut != string.Empty)
                    {
                        lSql = lSql + " and P.nID in (select nID_Property from Property_Atribut PA where PA.nID_Atribut in (" + SqlIdList(lAtribut) + "))";
                    }

                    // Extras work the other way: SearchInExtras requires every chosen extra to be
                    // present on the offer.
                    if (Extras != string.Empty)
                    {
                        string lInCondition = " select nID from Property p1 where " + SearchInExtras(Extras);

                        lSql = lSql + " and (P.nID in (" + lInCondition + "))";
                    }
                }
            }

            lSql += " and P.ddateupdate + P.ndays >= current_timestamp and P.nstatus = 0";

            // Ordering uses column positions in the select list of Property.SQL_Base, so changing
            // that list's column order changes these sorts; the sort choices below only add
            // secondary keys.
            lSql += " order by 39 desc ";

            if (Sort != string.Empty)
            {
                // An unknown Sort value adds no secondary key and leaves only the first ordering.
                switch (Sort)
                {
                    case "0":
                        { lSql += ", 24  "; }            //asc nCena
                        break;
                    case "1":
                        { lSql += ", 25 "; }             //desc nCena
                        break;
                    case "2":
                        { lSql += ", 19 "; }             //asc nSizeTotal
                        break;
                    case "3":
                        { lSql += ", P.ddateupdate desc "; }            //desc dDateUpdate
                        break;
                }
            }

            return query.ExecDs(lSql, page_num, page_size, ref total, ref total_pages);
        }

        /// <summary>
        /// modify the sql condition for the extras amenities. 
        /// </summary>
        /// <param name="extras">the ids of the amenities</param>
        /// <returns>a sql condition expression</returns>
        private string SearchInExtras(string extras)
        {
            // Builds one EXISTS test per list item, joined with and, for use inside the subquery
            // whose alias is p1; an extras list of two IDs gives two EXISTS clauses.
            string retValue = string.Empty;
            
            System.Web.UI.WebControls.ListItemCollection lic = Nomekl.ConvertStringToList(extras);

            for (short i = 0; i < lic.Count; i++)
            {
                if (retValue == string.Empty)
                {
                    retValue = " exists (select nID_Property from Property_Atribut pa where p1.nID = pa.nID_Property  and pa.nID_Atribut = " + Nomekl.GetInteger(0, lic[i].ToString()) + ")";
                }
                else
                {
                    retValue = retValue + " and exists (select nID_Property from Property_Atribut pa where p1.nID = pa.nID_Property  and pa.nID_Atribut = " + Nomekl.GetInteger(0, lic[i].ToString()) + ")";
                }

            }
            return retValue;
        }

        /// <summary>
        /// keeps only the numeric ids of a comma separated list
        /// </summary>
        private static string SqlIdList(string ids)
        {
            // A null or fully non-numeric input returns -1 so the IN list still has one element
            // and the SQL stays valid.
            if (ids == null)
                return "-1";

            List<string> lIds = new List<string>();
            // Each comma-separated part is trimmed and kept only if it parses as an int, so " 3,
            // x,7" becomes "3,7".
            foreach (string lId in ids.Split(','))
            {
                int lValue;
                if (int.TryParse(lId.Trim(), out lValue))
                    lIds.Add(lValue.ToString());
            }

            return lIds.Count > 0 ? string.Join(",", lIds.ToArray()) : "-1";
        }

        private void Get_Data()
        {
            int lCount = 0;
            int lTotal = 0;

            // lCount receives the total offer count and lTotal the page count; both are stored
            // before SetButtons reads them.
            SqlDataSet ds = this.Execute(CurrentPage, m_max_record_per_page, ref lCount, ref lTotal);

            CountOferti = lCount;
            PageNumbers = lTotal;

            dlData.DataSource = ds;
            dlData.DataBind();

            SetButtons();
        }

        protected void btnCorectSearch_Click(object sender, EventArgs e)
        {
            Response.Redirect(Tools.PageManager(Tools.Pages.Search));
        }

        protected void btnNewSearch_Click(object sender, EventArgs e)
        {
            // These two values are read before the session is cleared so the new search keeps the
            // service and first district and drops every other filter.
            string Usl = SessionManager.Value(SessionManager.ValueName.USL, Session);
            string Raion1 = SessionManager.Value(SessionManager.ValueName.RAION1, Session);

            SessionManager.Clear(Session);

            SessionManager.SetValueByName(SessionManager.ValueName.USL, Usl, Session);
            SessionManager.SetValueByName(SessionManager.ValueName.RAION1, Raion1, Session);

            Response.Redirect(Tools.PageManager(Tools.Pages.Search));
        }

        public string FormatURL(object id, object w, object h)
        {
            return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString() + "&h=" + h.ToString();
        }

        /// <summary>
        /// DBNull converts to an empty string, so a missing database value hides both the prefix
        /// and the bold text.
        /// </summary>
        public string GetTextWithPrefix(object prefix, object val)
        {
            if (val.ToString() != string.Empty)
            {
                return prefix.ToString() + "<b>" + val.ToString() + "</b>";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// for find price format
        /// </summary>
        public string FormatPrice(object value)
        {
            // The custom format groups the last three digits with a space and drops decimals:
            // 250000 becomes "250 000".
            return Nomekl.GetDouble(0, value.ToString()).ToString("### ###");
        }

        /// <summary>
        /// Turns a list of picture IDs into small 35 by 38 thumbnails; null gives an empty string.
        /// </summary>
        public string CreatePics(object pics)
        {
            string pics2 = string.Empty;

            if (pics != null)
            {
                System.Web.UI.WebControls.ListItemCollection lic = Nomekl.ConvertStringToList(pics.ToString());

                foreach (System.Web.UI.WebControls.ListItem onItem in lic)
                {
                    pics2 = pics2 + "<div style=\"margin:2px;\"><img src=\"../pic.aspx?id=" + onItem.Value + "&w=35&h=38\" border=\"1\" /></div>";
                }
            }

            return pics2;
        }

        /// <summary>
        /// The colour name stored in the data is turned into a Color through Color.FromName, as in
        /// GetFontColor.
        /// </summary>
        public System.Drawing.Color GetBackGrColor(object color)
        {
            return Color.FromName(color.ToString());
        }
        
        public System.Drawing.Color GetFontColor(object color)
        {
            return Color.FromName(color.ToString());
        }

        public string JSDisplayOffer(object id)
        {
            return "Offer.aspx?id=" + id.ToString();
        }

        #region REQUEST_PARAM
        /// <summary>
        /// Parsed from the "user" query value; 0 means a general listing with search filters and
        /// the VIP strip.
        /// </summary>
        private int Id_User
        {
            get
            {
                return Nomekl.GetInteger(0, Request["user"]);
            }
        }

        /// <summary>
        /// The raw build_id value, null when absent; Execute tests it against null, not empty.
        /// </summary>
        private string BuildingID
        {
            get
            {
                return Request["build_id"];
            }
        }
        #endregion

        #region SEARCH_PARAM
        /// <summary>
        /// The search parameters below are read from the session on every access, so a change made
        /// there shows on the next query without a reload.
        /// </summary>
        private string Usl
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.USL, Session);
            }
        }

        private string Raion1
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.RAION1, Session);
            }
        }

        private string Raion2
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.RAION2, Session);
            }
        }

        private string Properties
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.PROP, Session);
            }
        }

        private double CenaOt
        {
            get
            {
                return Nomekl.GetDouble(0, SessionManager.Value(SessionManager.ValueName.CENAOT, Session));
            }
        }

        private double CenaDo
        {
            get
            {
                return Nomekl.GetDouble(0, SessionManager.Value(SessionManager.ValueName.CENADO, Session));
            }
        }

        private int Val
        {
            get
            {
                return Nomekl.GetInteger(0, SessionManager.Value(SessionManager.ValueName.VAL, Session));
            }
        }

        private double PloshtOt
        {
            get
            {
                return Nomekl.GetDouble(0, SessionManager.Value(SessionManager.ValueName.PLOSHTOT, Session));
            }
        }

        private double PloshtDo
        {
            get
            {
                return Nomekl.GetDouble(0, SessionManager.Value(SessionManager.ValueName.PLOSHTDO, Session));
            }
        }

        private int EtagOt
        {
            get
            {
                return Nomekl.GetInteger(0, SessionManager.Value(SessionManager.ValueName.ETAGOT, Session));
            }
        }

        private int EtagDo
        {
            get
            {
                return Nomekl.GetInteger(0, SessionManager.Value(SessionManager.ValueName.ETAGDO, Session));
            }
        }

        private string StrEtap
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.STRETAP, Session);
            }
        }

        private string TipStr
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.TIPSTR, Session);
            }
        }

        private string Otoplenie
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.OTOPL, Session);
            }
        }

        private string Syst
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.SYST, Session);
            }
        }

        private string Komision
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.KOMISION, Session);
            }
        }

        private string Extras
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.EXTRAS, Session);
            }
        }

        private string Sort
        {
            get
            {
                return SessionManager.Value(SessionManager.ValueName.SORT, Session);
            }
        }
        #endregion
        
        
        /// <summary>
        /// Page size shared by Execute through Get_Data and by the range text in SetButtons.
        /// </summary>
        private int m_max_record_per_page = 10;
    }
}
