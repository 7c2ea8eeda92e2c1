/*
 * Lets a visitor refine a property search whose service and top-level area come from session
 * values, then send the criteria to the offers listing, save them as a stored search, or notify
 * the owners of matching adverts. On the first request, FillControls fills the choice lists from
 * those session values and leaves for the main page when the area is empty. SetControls then
 * restores earlier criteria from session, and panel colours and titles come from a colour list
 * cached in session. The private properties wrap the controls and supply every read and write of
 * criteria. SetSearchCriteria writes them to session, SaveSearch persists them as a SearchBN, and
 * Execute turns them into SQL and returns matching adverts whose owners opted in. FillControls
 * must run before SetControls, because the Properties setter can only check rows that listProp has
 * already bound.
 */
namespace Solnerel
{
    using MyButton;

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;


    public partial class Search : System.Web.UI.Page
    {
        private string prop = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            UserSite currentUser = UserSite.SessionUser(Session);
            // Sending and the own-adverts link need a registered user, which is one whose id is
            // above zero. This check runs on every request, postbacks included.
            btnSendThis.Enabled = currentUser.nID > 0;
            btnSendTo.Enabled = currentUser.nID > 0;
            btnMyAdverts.Visible = currentUser.nID > 0;

            // Filling, restoring and colouring run only on the first request. On postbacks the
            // controls keep their state and user edits through view state, so restoring from
            // session again would overwrite the edits.
            if (!IsPostBack)
            {
                FillControls();
                SetControls();

                // The side advert list is filtered by the session area and service, each converted
                // with Nomekl.GetInteger.
                dlAdvert.DataSource = Advert.AdvertList(Solnerel.Nomekl.GetInteger(0, Raion1), Solnerel.Nomekl.GetInteger(0, Usl), 135, 45, 0);
                dlAdvert.DataBind();

                // цветове за оформленето
                if (Session[MainPageColor.SessionName] == null)
                {
                    // The colour list is loaded once per session and reused on later visits.
                    List<MainPageColor> colors = MainPageColor.MainPageColorList();
                    Session.Add(MainPageColor.SessionName, colors);
                }
                List<MainPageColor> mainColor = ((List<MainPageColor>)Session[MainPageColor.SessionName]);

                // Fixed indexes 8 to 13 map list entries to the six panels. The cached list must
                // therefore hold at least 14 entries, or the indexer throws.
                pnlProperty.BackColor = System.Drawing.Color.FromName(mainColor[8].ColorBackGr);
                lblTitleProperty.ForeColor = System.Drawing.Color.FromName(mainColor[8].ColorFont);
                lblTitleProperty.Text = mainColor[8].szTitle;

                pnlAdvert.BackColor = System.Drawing.Color.FromName(mainColor[9].ColorBackGr);
                lblTitleAdvert.ForeColor = System.Drawing.Color.FromName(mainColor[9].ColorFont);
                lblTitleAdvert.Text = mainColor[9].szTitle;

                pnlArea.BackColor = System.Drawing.Color.FromName(mainColor[10].ColorBackGr);
                lblTitleArea.ForeColor = System.Drawing.Color.FromName(mainColor[10].ColorFont);
                lblTitleArea.Text = mainColor[10].szTitle;

                pnlPriceSize.BackColor = System.Drawing.Color.FromName(mainColor[11].ColorBackGr);
                lblTitlePriceSize.ForeColor = System.Drawing.Color.FromName(mainColor[11].ColorFont);
                lblTitlePriceSize.Text = mainColor[11].szTitle;

                pnlOtherCrit.BackColor = System.Drawing.Color.FromName(mainColor[12].ColorBackGr);
                lblTitleOtherCrit.ForeColor = System.Drawing.Color.FromName(mainColor[12].ColorFont);
                lblTitleOtherCrit.Text = mainColor[12].szTitle;

                pnlExtras.BackColor = System.Drawing.Color.FromName(mainColor[13].ColorBackGr);
                lblTitleExtras.ForeColor = System.Drawing.Color.FromName(mainColor[13].ColorFont);
                lblTitleExtras.Text = mainColor[13].szTitle;
            }

        }

        protected void btnMoiteReklami_Click(object sender, EventArgs e)
        {
            Response.Redirect(Tools.PageManager(Tools.Pages.MyAdverts));
        }

        protected void btnBack_Click(object sender, EventArgs e)
        {
            Response.Redirect(Tools.PageManager(Tools.Pages.Main));
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // The criteria must be in session before the redirect, because Response.Redirect ends
            // the current request.
            SetSearchCriteria();
            Response.Redirect(Tools.PageManager(Tools.Pages.Offers));
        }

        private void SetSearchCriteria()
        {
            // Usl and Raion1 read their values from session, so they are copied to locals first.
            // After the Clear below, the getters would return the cleared values and the service
            // and area would be lost.
            string Usluga = Usl;
            string Raione = Raion1;

            // Clearing first drops any criterion from an earlier search that is not written again
            // below.
            SessionManager.Clear(Session);
            SessionManager.SetValueByName(SessionManager.ValueName.RAION1, Raione, Session);
            SessionManager.SetValueByName(SessionManager.ValueName.RAION2, Raion2, Session);

            SessionManager.SetValueByName(SessionManager.ValueName.USL, Usluga, Session);
            SessionManager.SetValueByName(SessionManager.ValueName.PROP, Properties, Session);

            SessionManager.SetValueByName(SessionManager.ValueName.CENAOT, CenaOt.ToString(), Session);
            SessionManager.SetValueByName(SessionManager.ValueName.CENADO, CenaDo.ToString(), Session);
            SessionManager.SetValueByName(SessionManager.ValueName.VAL, Valuta, Session);
            SessionManager.SetValueByName(SessionManager.ValueName.PLOSHTOT, PloshtOt.ToString(), Session);
            SessionManager.SetValueByName(SessionManager.ValueName.PLOSHTDO, PloshtDo.ToString(), Session);
            SessionManager.SetValueByName(SessionManager.ValueName.ETAGOT, EtagOt.ToString(), Session);
            SessionManager.SetValueByName(SessionManager.ValueName.ETAGDO, EtagDo.ToString(), Session);
            SessionManager.SetValueByName(SessionManager.ValueName.STRETAP, StrEtap, Session);
            SessionManager.SetValueByName(SessionManager.ValueName.TIPSTR, TipStr, Session);
            SessionManager.SetValueByName(SessionManager.ValueName.OTOPL, Otoplenie, Session);
            SessionManager.SetValueByName(SessionManager.ValueName.SYST, Syst, Session);
            SessionManager.SetValueByName(SessionManager.ValueName.KOMISION, Komision, Session);
            SessionManager.SetValueByName(SessionManager.ValueName.EXTRAS, Extras, Session);
            // The chosen sort option is stored only in session and is not part of a saved search.
            SessionManager.SetValueByName(SessionManager.ValueName.SORT, ucSortBy.szSelected, Session);
        }

        /// <summary>
        /// Builds a SearchBN from the current control values, saves it and returns the same
        /// instance. Single values go into fields, and each multi-select string is added as
        /// attributes tagged with a group number. The confirmation label is set on every call,
        /// including calls from the two send buttons.
        /// </summary>
        private SearchBN SaveSearch(int id_user)
        {
            SearchBN sBN = new SearchBN();
            sBN.nID_UserSite = id_user;
            // The service goes through the same conversion used elsewhere, but with 150 as the
            // first argument instead of 0.
            sBN.NUSLUGA = Solnerel.Nomekl.GetInteger(150, Usl);
            sBN.nPloshtFrom = PloshtOt;
            sBN.nPloshtTo = PloshtDo;
            sBN.nPriceFrom = CenaOt;
            sBN.nPriceTo = CenaDo;
            sBN.NVALUTA = Solnerel.Nomekl.GetInteger(0, Valuta);
            sBN.nEtagFrom = EtagOt;
            sBN.nEtagTo = EtagDo;
            // The two area levels are tagged with -1 and 0, while the other lists use their
            // Nomenklatura group values.
            sBN.AddAtributes(Raion1, -1);
            sBN.AddAtributes(Raion2, 0);
            sBN.AddAtributes(Properties, (int)Nomenklatura.Group.VidoveImoti);
            sBN.AddAtributes(StrEtap, (int)Nomenklatura.Group.StroitelenEtap);
            sBN.AddAtributes(TipStr, (int)Nomenklatura.Group.TipStr);
            sBN.AddAtributes(Otoplenie, (int)Nomenklatura.Group.Otoplenie);
            sBN.AddAtributes(Syst, (int)Nomenklatura.Group.Systoianie);
            sBN.AddAtributes(Komision, (int)Nomenklatura.Group.Komision);
            sBN.AddAtributes(Extras, (int)Nomenklatura.Group.ExtriImoti);
            sBN.Save();
            lblSearchSaveInfo.Text = "Вашето търсене беше записано!";
            return sBN;
        }

        protected void btnSaveSearch_Click(object sender, EventArgs e)
        {
            UserSite currentUser = UserSite.SessionUser(Session);
            // Only a registered user can store a search under their own id; everyone else gets the
            // explanatory message instead.
            if (currentUser.nID > 0)
            {
                SaveSearch(currentUser.nID);
            }
            else
            {
                lblSearchSaveInfo.Text = "За да използвате тази функционалност трябва да се регистриран потребител!";
            }
        }

        /// <summary>
        /// Read-only and taken from session, not from a control, so this page shows the service but
        /// never changes it.
        /// </summary>
        private string Usl
        {
            get { return SessionManager.Value(SessionManager.ValueName.USL, Session); }
        }

        private string Raion1
        {
            get { return SessionManager.Value(SessionManager.ValueName.RAION1, Session); }
        }

        /// <summary>
        /// Maps to the checked items of lbRaioni through Nomekl helpers. The same string therefore
        /// round-trips through session in SetSearchCriteria and SetControls.
        /// </summary>
        private string Raion2
        {
            get
            {
                return Nomekl.GetSelectedCheckBoxList(lbRaioni);
            }
            set
            {
                 Nomekl.SetCheckListBox(lbRaioni, Nomekl.ConvertStringToList(value));
            }
        }

        /// <summary>
        /// Each listProp row is expected to hold a CheckBox and a Label among its direct child
        /// controls, and the Label text is the value collected. Checked rows are joined with commas
        /// and no spaces. For example, checked rows labelled "3" and "7" give "3,7". Controls
        /// nested deeper inside a row are not found, and if a row has several checkboxes the last
        /// one decides.
        /// </summary>
        private string Properties
        {
            get
            {
                string selectedProps = string.Empty;

                foreach (DataListItem row in listProp.Items)
                {
                    string szName = string.Empty;
                    bool Checked = false;
                    foreach (Control ctrl in row.Controls)
                    {
                        if (ctrl is CheckBox)
                        {
                            CheckBox chb = (CheckBox)ctrl;
                            Checked = chb.Checked;
                        }
                        if (ctrl is Label)
                        {
                            Label lbl = (Label)ctrl;
                            szName = lbl.Text;
                        }
                    }
                    // Unchecked rows are skipped even if their label has text. No checked rows
                    // gives an empty string, which Execute treats as no filter.
                    if (Checked)
                    {
                        if (selectedProps != string.Empty)
                        {
                            selectedProps = selectedProps + "," + szName;
                        }
                        else
                        {
                            selectedProps = szName;
                        }
                    }
                }
                return selectedProps;
            }
            // For each stored value, this checks the first row whose Label text equals it and then
            // stops scanning rows for that value. It only ever checks boxes and never clears them.
            // Values that match no row are ignored, and nothing happens if listProp has not been
            // bound yet.
            set
            {
                ListItemCollection selectedProps = Nomekl.ConvertStringToList(value);
                foreach (ListItem li in selectedProps)
                {
                    foreach (DataListItem row in listProp.Items)
                    {
                        CheckBox chb = null;
                        bool Checked = false;
                        Label lbl = null;
                        foreach (Control ctrl in row.Controls)
                        {
                            if (ctrl is CheckBox)
                            {
                                chb = (CheckBox)ctrl;
                            }
                            if (ctrl is Label)
                            {
                                lbl = (Label)ctrl;
                                // The match is decided by the last Label in the row. The CheckBox
                                // must also be found, or setting chb.Checked throws.
                                Checked = li.Text == lbl.Text;
                            }
                        }
                        if (Checked)
                        {
                            chb.Checked = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like Properties, but it collects the CheckBox display text and joins with ", ", giving a
        /// readable list for SearchCriteria rather than ids.
        /// </summary>
        private string PropertiesNames
        {
            get
            {
                string selectedProps = string.Empty;

                foreach (DataListItem row in listProp.Items)
                {
                    string szName = string.Empty;
                    bool Checked = false;
                    foreach (Control ctrl in row.Controls)
                    {
                        if (ctrl is CheckBox)
                        {
                            CheckBox chb = (CheckBox)ctrl;
                            Checked = chb.Checked;
                            szName = chb.Text;
                        }
                    }
                    if (Checked)
                    {
                        if (selectedProps != string.Empty)
                        {
                            selectedProps = selectedProps + ", " + szName;
                        }
                        else
                        {
                            selectedProps = szName;
                        }
                    }
                }
                return selectedProps;
            }
        }

        /// <summary>
        /// Price and area bounds come from from/to user controls. In Execute a value of 0 or less
        /// means that side has no bound.
        /// </summary>
        private double CenaOt
        {
            get { return ucSelectPrice.nFrom; }
            set { ucSelectPrice.nFrom = value; }
        }

        private double CenaDo
        {
            get { return ucSelectPrice.nTo; }
            set { ucSelectPrice.nTo = value; }
        }

        private string Valuta
        {
            get { return ucSelectValuta.szSelected; }
            set { ucSelectValuta.szSelected = value; }
        }

        private double PloshtOt
        {
            get { return ucSelectSize.nFrom; }
            set { ucSelectSize.nFrom = value; }
        }

        private double PloshtDo
        {
            get { return ucSelectSize.nTo; }
            set { ucSelectSize.nTo = value; }
        }

        /// <summary>
        /// Floor bounds are Nomenklatura ids chosen in a drop-down, not floor numbers. Execute
        /// compares them by each item's NORDER.
        /// </summary>
        private int EtagOt
        {
            get { return ucSelectEtag.nFrom; }
            set { ucSelectEtag.nFrom = value; }
        }

        private int EtagDo
        {
            get { return ucSelectEtag.nTo; }
            set { ucSelectEtag.nTo = value; }
        }

        /// <summary>
        /// The multi-select criteria are strings from the list controls, which Execute reduces to
        /// integer lists with ToIdList.
        /// </summary>
        private string StrEtap
        {
            get { return ucSelectStrEtap.szSelected; }
            set { ucSelectStrEtap.szSelected = value; }
        }

        private string TipStr
        {
            get { return ucSelectTipStr.szSelected; }
            set { ucSelectTipStr.szSelected = value; }
        }

        private string Otoplenie
        {
            get { return ucSelectOtoplenie.szSelected; }
            set { ucSelectOtoplenie.szSelected = value; }
        }

        private string Syst
        {
            get { return ucSyst.szSelected; }
            set { ucSyst.szSelected = value; }
        }

        private string Komision
        {
            get { return ucSelectKomision.szSelected; }
            set { ucSelectKomision.szSelected = value; }
        }

        private string Extras
        {
            get { return ucExtras.szSelected; }
            set { ucExtras.szSelected = value; }
        }

        private void FillControls()
        {
            // An empty area sends the user back to the main page through the else branch. An area
            // of "0" keeps the page but hides the second-level area list.
            if (Raion1 != string.Empty)
            {
                if (Raion1 != "0")
                {
                    // Only the subdivisions of the chosen area are listed here. btnRaioni_Click
                    // can load the longer list later.
                    Raion.FillRaioniInList(Solnerel.Nomekl.GetInteger(0, Raion1), lbRaioni.Items, string.Empty);
                    divRaioni.Visible = true;
                }
                else
                {
                    divRaioni.Visible = false;
                }

                // Property types are bound for the session service. This must happen before
                // SetControls restores the checked rows.
                listProp.DataSource = Nomenklatura.NomenklaturiList((int)Nomenklatura.Group.VidoveImoti, Usl);
                listProp.DataBind();

                // Sort options are sent as values "0" to "3", with price selected by default.
                ucSortBy.List.Items.Add(new ListItem("цена", "0"));
                ucSortBy.List.Items.Add(new ListItem("цена на кв.м.", "1"));
                ucSortBy.List.Items.Add(new ListItem("район", "2"));
                ucSortBy.List.Items.Add(new ListItem("дата", "3"));

                ucSortBy.List.Items[0].Selected = true;
                // The table of preset from/to values is cached in session on first use and shared
                // by later visits.
                if (Session["ValueFromTo"] == null)
                {
                    SqlDataSet dTable = ValueFromTo.ValueFromToList();
                    Session["ValueFromTo"] = dTable;
                }
                // Presets are added only when the service converts to a positive number. Only rows
                // for that service are used: price rows feed the price control, area rows feed the
                // size control, and other types are ignored.
                if (Nomekl.GetInteger(150, Usl) > 0)
                {
                    int nUsluga = Nomekl.GetInteger(150, Usl);
                    SqlDataSet dTable = (SqlDataSet)Session["ValueFromTo"];
                    foreach (DataRow dr in dTable)
                    {
                        if ((int)dr["NUSLUGA"] == nUsluga)
                        {
                            switch ((int)dr["nType"])
                            {
                                case (int)ValueFromTo.Group.Price:
                                    ucSelectPrice.AddValue((int)dr["nValue"]);
                                    break;
                                case (int)ValueFromTo.Group.AreaSize:
                                    ucSelectSize.AddValue((int)dr["nValue"]);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                }
            }
            else
                Response.Redirect(Tools.PageManager(Tools.Pages.Main));
        }

        private void SetControls()
        {
            // Restores the criteria that SetSearchCriteria stored, so returning from the offers
            // page shows the previous choices. Numbers are parsed back with Nomekl.GetDouble and
            // GetInteger using 0 as the first argument.
            Raion2 = SessionManager.Value(SessionManager.ValueName.RAION2, Session);
            Properties = SessionManager.Value(SessionManager.ValueName.PROP, Session);

            CenaOt = Nomekl.GetDouble(0, SessionManager.Value(SessionManager.ValueName.CENAOT, Session));
            CenaDo = Nomekl.GetDouble(0, SessionManager.Value(SessionManager.ValueName.CENADO, Session));
            Valuta = SessionManager.Value(SessionManager.ValueName.VAL, Session);
            PloshtOt = Nomekl.GetDouble(0, SessionManager.Value(SessionManager.ValueName.PLOSHTOT, Session));
            PloshtDo = Nomekl.GetDouble(0, SessionManager.Value(SessionManager.ValueName.PLOSHTDO, Session));
            EtagOt = Nomekl.GetInteger(0, SessionManager.Value(SessionManager.ValueName.ETAGOT, Session));
            EtagDo = Nomekl.GetInteger(0, SessionManager.Value(SessionManager.ValueName.ETAGDO, Session));
            StrEtap = SessionManager.Value(SessionManager.ValueName.STRETAP, Session);
            TipStr = SessionManager.Value(SessionManager.ValueName.TIPSTR, Session);
            Otoplenie = SessionManager.Value(SessionManager.ValueName.OTOPL, Session);
            Komision = SessionManager.Value(SessionManager.ValueName.KOMISION, Session);
            Extras = SessionManager.Value(SessionManager.ValueName.EXTRAS, Session);
            Syst = SessionManager.Value(SessionManager.ValueName.SYST, Session);
        }

        /// <summary>
        /// Оставя само целочислените стойности от списък, разделен със запетаи.
        /// </summary>
        private static string ToIdList(string values)
        {
            // Keeps only the parts that parse as integers and writes them back in canonical form.
            // For example, " 5, x,12" becomes "5,12". An empty input yields an empty string,
            // because its single empty part fails to parse.
            List<string> ids = new List<string>();
            foreach (string part in values.Split(','))
            {
                int id;
                if (int.TryParse(part.Trim(), out id))
                {
                    ids.Add(id.ToString());
                }
            }
            return string.Join(",", ids);
        }

        /// <summary>
        ///  изпълнява търсенето
        /// </summary>
        /// <returns>Връща един списък с items.
        /// nInt32Value1 е Id_Property
        /// nInt32Value2 е Id_User, чийто обекта е обявен
        /// </returns>
        private List<Nomekl.Int32_Int32_Int32> Execute()
        {
            // The query starts from the base SQL for active properties, excludes admin status 1,
            // and adds one condition per criterion that is set. List criteria go through ToIdList
            // and decimals are formatted with the invariant culture, so control text is not copied
            // into the SQL as typed.
            SqlQuery SQLQ = new SqlQuery();
            string szSQL = Property.SQL_Base(string.Empty, string.Empty, string.Empty, Property.PropertyStatus.Active);
            szSQL += " and P.nStatusAdmin != 1 ";

            // A service of "0" or empty means no service filter.
            if (Usl != "0" && Usl != string.Empty)
            {
                szSQL = szSQL + " and P.NUSLUGA = " + Solnerel.Nomekl.GetInteger(0, Usl).ToString();
            }
            if (Properties != string.Empty)
            {
                szSQL = szSQL + " and P.NTIPIMOT in (" + ToIdList(Properties) + ")";
            }
            if (TipStr != string.Empty)
            {
                szSQL = szSQL + " and P.NTIPSTR in (" + ToIdList(TipStr) + ")";
            }
            if (StrEtap != string.Empty)
            {
                szSQL = szSQL + " and P.NSTRETAP in (" + ToIdList(StrEtap) + ")";
            }
            if (Syst != string.Empty)
            {
                szSQL = szSQL + " and P.NSYST in (" + ToIdList(Syst) + ")";
            }
            if (CenaOt > 0 || CenaDo > 0)
            {
               
                // The property price and the bound are both multiplied by a currency nValue, so
                // the comparison happens in one unit. For example, a lower bound of 1000 in a
                // currency whose nValue is 2 becomes 2000, compared with p.nCena*v.nValue.
                Valuta val = new Valuta(Solnerel.Nomekl.GetInteger(0, Valuta));
                if (CenaOt > 0)
                {
                    double price = CenaOt * val.nValue;
                    szSQL = szSQL + " and (p.nCena*v.nValue) >= " + price.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                if (CenaDo > 0)
                {
                    double price = CenaDo * val.nValue;
                    szSQL = szSQL + " and (p.nCena*v.nValue) <= " + price.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            if (PloshtOt > 0)
            {
                szSQL = szSQL + " and P.NSIZETOTAL >= " + PloshtOt.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (PloshtDo > 0)
            {
                szSQL = szSQL + " and P.NSIZETOTAL <= " + PloshtDo.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (EtagOt > 0)
            {
                // Each floor bound loads its Nomenklatura item so the comparison uses display
                // order (NORDER) rather than raw ids.
                Nomenklatura nom = new Nomenklatura(EtagOt);
                szSQL = szSQL + " and Etag.nOrder >= " + nom.NORDER.ToString();
            }
            if (EtagDo > 0)
            {
                Nomenklatura nom = new Nomenklatura(EtagDo);
                szSQL = szSQL + " and Etag.nOrder <= " + nom.NORDER.ToString();
            }
            // Attribute ids are collected into one list. The finer area in Raion2 wins over
            // Raion1, and heating and commission are appended.
            string szAtributi = string.Empty;
            if (Raion2 != string.Empty)
            {
                szAtributi = PropertyAtribut.PropertyAtributAdd(szAtributi, Raion2);
            }
            else if(Raion1 != string.Empty)
            {
                szAtributi = PropertyAtribut.PropertyAtributAdd(szAtributi, Raion1);
            }
            if (Otoplenie != string.Empty)
            {
                szAtributi = PropertyAtribut.PropertyAtributAdd(szAtributi, Otoplenie);
            }
            if (Komision != string.Empty)
            {
                szAtributi = PropertyAtribut.PropertyAtributAdd(szAtributi, Komision);
            }
            if (szAtributi != string.Empty)
            {
                // A single IN over all collected attributes means a property qualifies if it has
                // any one of them. For example, a matching area alone is enough even if the
                // heating differs.
                szSQL = szSQL + " and P.nID in (select nID_Property from Property_Atribut PA where PA.nID_Atribut in (" + ToIdList(szAtributi) + "))";
            }
            // Only adverts still within their period are kept, meaning last update plus nDays has
            // not passed, and only those with nstatus 0.
            szSQL += " and P.ddateupdate + P.ndays >= current_timestamp and P.nstatus = 0";

            SqlDataSet dt = SQLQ.ExecDs(szSQL);
            List<Nomekl.Int32_Int32_Int32> items = new List<Nomekl.Int32_Int32_Int32>();
            foreach (DataRow dr in dt)
            {
                // Only owners who set NALARMME to 1 are returned. Each item holds the property id,
                // the owner id and 0.
                if ((int)dr["NALARMME"] == 1)
                {
                    items.Add(new Nomekl.Int32_Int32_Int32((int)dr["nID"], (int)dr["nID_UserSite"], 0));
                }
            }
            return items;
        }

        private string SearchCriteria()
        {
            // Returns a small HTML fragment with the service name and, when any type is checked, a
            // "<br>" line listing the readable type names.
            string szCriteria = "Услуга:" + Nomenklatura.NomenklaturaName(Solnerel.Nomekl.GetInteger(0, Usl));
            string szProp = PropertiesNames;
            if (szProp != string.Empty)
            {
                szCriteria = szCriteria + "<br>видове имоти: " + szProp;
            }
            return szCriteria;
        }

        protected void btnSendTo_Click(object sender, EventArgs e)
        {
            SetSearchCriteria();
            // Criteria go to session first, then the search is saved with user id 0. Its id is
            // passed in the query string to the send-to page.
            SearchBN sBN = SaveSearch(0);
            if (sBN != null)
            {
                Response.Redirect(Tools.PageManager(Tools.Pages.SearchSendTo) + "?id=" + sBN.nID.ToString());
            }
            else
                Response.Redirect(Tools.PageManager(Tools.Pages.SearchSendTo));
        }

        protected void btnSendThis_Click(object sender, EventArgs e)
        {
            // Saves the search with user id 0, runs Execute, and posts one message per matching
            // advert to that advert's owner. Each message links to the advert and to the saved
            // search.
            SearchBN sBN = SaveSearch(0);
            if (sBN != null)
            {
                List<int> userList = new List<int>();
                List<Nomekl.Int32_Int32_Int32> items = Execute();
                if (items.Count > 0)
                {
                    UserSite user = UserSite.SessionUser(Session);
                    SendMail mail = new SendMail();

                    foreach (Nomekl.Int32_Int32_Int32 item in items)
                    {
                        string szMessage = string.Empty;
                        // The sender's name, phone and email are HTML-encoded because they are
                        // placed inside the HTML message body.
                        szMessage = "<b>" + HttpUtility.HtmlEncode(user.szName) + " с координати: " + HttpUtility.HtmlEncode(user.szPhone)  + " " 
                                              + HttpUtility.HtmlEncode(user.szEmail) + "</b> има търсене(<b style='color:green;'>купувач</b>) съвпадащо с вашата обява!" + 
                                              "<br><a target='_blank' href='Offer.aspx?id=" + item.nInt32Value1.ToString() + "'>" + "виж обявата" + "</a>" +
                                              "&nbsp;&nbsp;&nbsp;<a target='_blank' href='MySearch.aspx?id=" + sBN.nID.ToString() + "'>" + "виж търсенето" + "</a>";

                        EMessagesReceive.InsertMessage(szMessage, item.nInt32Value2);
                        // Owners are counted once. For example, three matching adverts from one
                        // owner send three messages but add 1 to the count shown.
                        if (userList.IndexOf(item.nInt32Value2) == -1)
                        {
                            userList.Add(item.nInt32Value2);
                        }
                    }

                    // The receiver count is updated only when at least one advert matched, so
                    // otherwise the label keeps its previous text.
                    lblCountReceivers.Text = userList.Count.ToString();
                }

            }
        }

        protected void btnRaioni_Click(object sender, EventArgs e)
        {
            if (Raion1 != string.Empty)
            {
                // Reloads lbRaioni with Raion.FillRaioniInListAll for the same top-level area,
                // unlike the first load, which uses FillRaioniInList.
                Raion.FillRaioniInListAll(Nomekl.GetInteger(0, Raion1), lbRaioni.Items, string.Empty);
            }
        }

        protected string CutText(object str)
        {
            // Text longer than 17 characters is cut to its first 17. For example, a 20-character
            // name loses its last 3 characters. A null argument throws on ToString.
            string szRaioni = str.ToString();
            if (szRaioni.Length > 17)
            {
                return szRaioni.Remove(17, szRaioni.Length - 17);
            }
            else
                return szRaioni;
        }

        public System.Drawing.Color GetColor(object color)
        {
            // Turns a stored colour name into a Color. A name that Color.FromName does not
            // recognise gives a colour whose ARGB components are all zero.
            return System.Drawing.Color.FromName(color.ToString());
        }
    }
}
