/*
 * Sends a buyer's saved search, held in session values, to the owners of active ads that match it.
 * On first load, Execute() turns the criteria into a property query and collects the distinct
 * owners of matching ads that have NALARMME set. SendToUsers then lists those owners in dlData. On
 * send, the checked rows give a list of user ids, Execute(users) reruns the same filters limited
 * to those owners, and every matching ad yields one message to its owner. The criteria getters
 * read the session on every call, so both queries see whatever the session holds at that moment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MyButton;

namespace Solnerel
{
    public class SearchSendTo : System.Web.UI.Page
    {
        protected DataList dlData;
        protected BasicLinkButton btnSend;
        protected Label lblInfo;

        private Int32 Id_Search
        {
            get
            {
                return Nomekl.GetInteger(0, Request["id"]);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                dlData.DataSource = SendToUsers();
                dlData.DataBind();
            }
        }

        /// <summary>
        /// Keeps only digits and commas before an id list is spliced into SQL; null gives empty,
        /// and "3, 5;x" gives "3,5".
        /// </summary>
        private static String IdList(String ids)
        {
            if (ids == null)
            {
                return string.Empty;
            }
            return new String(ids.Where(ch => (ch >= '0' && ch <= '9') || ch == ',').ToArray());
        }

        /// <summary>
        /// Returns each owner id once, even when several of their ads match, and counts only ads
        /// whose NALARMME is 1.
        /// </summary>
        private List<int> Execute()
        {
            SqlQuery sql = new SqlQuery();

            // Every filter below is appended as an " and ..." clause, so the base query has to end
            // inside its WHERE clause.
            String sqlStr = Property.SQL_Base("", "", "", Property.PropertyStatus.Active);

            sqlStr += " and P.nStatusAdmin != 1 ";

            // A service of "0" or empty means any service.
            if (Usl != "0" && Usl != string.Empty)
            {
                sqlStr += " and P.NUSLUGA = " + IdList(Usl);
            }

            if (Properties != string.Empty)
            {
                sqlStr += " and P.NTIPIMOT in (" + IdList(Properties) + ")";
            }

            if (TipStr != string.Empty)
            {
                sqlStr += " and P.NTIPSTR in (" + IdList(TipStr) + ")";
            }

            if (StrEtap != string.Empty)
            {
                sqlStr += " and P.NSTRETAP in (" + IdList(StrEtap) + ")";
            }

            if (Syst != string.Empty)
            {
                sqlStr += " and P.NSYST in (" + IdList(Syst) + ")";
            }

            // Both bounds are converted with the chosen currency's nValue before comparing: CenaOt
            // 100 with nValue 2 appends " and (p.nCena*v.nValue) >= 200". A bound of 0 is left
            // out.
            if (CenaOt > 0 || CenaDo > 0)
            {

                Valuta v = new Valuta(Val);
                if (CenaOt > 0)
                {
                    Double cenabgn = CenaOt * v.nValue;
                    sqlStr += " and (p.nCena*v.nValue) >= " + cenabgn;
                }
                if (CenaDo > 0)
                {
                    Double cenabgn = CenaDo * v.nValue;
                    sqlStr += " and (p.nCena*v.nValue) <= " + cenabgn;
                }
            }


            if (PloshtOt > 0)
            {
                sqlStr += " and P.NSIZETOTAL >= " + PloshtOt;
            }

            if (PloshtDo > 0)
            {
                sqlStr += " and P.NSIZETOTAL <= " + PloshtDo;
            }

            // Floors are compared by the NORDER of the chosen Nomenklatura entry, not by its id,
            // so the range follows the listed order.
            if (EtagOt > 0)
            {
                Nomenklatura n = new Nomenklatura(EtagOt);
                sqlStr += " and Etag.nOrder >= " + n.NORDER;
            }


            if (EtagDo > 0)
            {
                Nomenklatura n = new Nomenklatura(EtagDo);
                sqlStr += " and Etag.nOrder <= " + n.NORDER;
            }

            String atributList = string.Empty;

            // The second district takes precedence; Raion1 is used only when Raion2 is empty.
            if (Raion2 != string.Empty)
            {
                atributList = PropertyAtribut.PropertyAtributAdd(atributList, Raion2);
            }
            else
                if (Raion1 != string.Empty)
                {
                    atributList = PropertyAtribut.PropertyAtributAdd(atributList, Raion1);
                }

            if (Otoplenie != string.Empty)
            {
                atributList = PropertyAtribut.PropertyAtributAdd(atributList, Otoplenie);
            }

            if (Komision != string.Empty)
            {
                atributList = PropertyAtribut.PropertyAtributAdd(atributList, Komision);
            }


            // All chosen attributes go into one IN list, so a property matches when it has any one
            // of them.
            if (atributList != string.Empty)
            {
                sqlStr += " and P.nID in (select nID_Property from Property_Atribut PA where PA.nID_Atribut in (" + IdList(atributList) + "))";
            }

            sqlStr += " and P.ddateupdate + P.ndays >= current_timestamp and P.nstatus = 0"; //only active

            SqlDataSet ds = sql.ExecDs(sqlStr);

            List<int> lst = new List<int>();

            // The casts require the base query to return NALARMME and nID_UserSite as ints.
            foreach (DataRow row in ds)
            {
                // The IndexOf check keeps each owner only once.
                if ((int)row["NALARMME"] == 1 && lst.IndexOf((int)row["nID_UserSite"]) == -1)
                {
                    lst.Add((int)row["nID_UserSite"]);
                }
            }

            return lst;

        }

        /// <summary>
        /// The IN list starts with -1 so it is never empty: owners 7 and 9 give "-1,7,9", and no
        /// owners give "-1".
        /// </summary>
        private SqlDataSet SendToUsers()
        {
            List<int> alertuserids = Execute();

            String ids = "-1";

            foreach (int id in alertuserids)
            {
                ids += "," + id.ToString();
            }

            // The user query from UserSite.SqlUsers takes its WHERE clause from here and must
            // alias the user table as u.
            String sqlStr = UserSite.SqlUsers();

            sqlStr += " where u.nid in (" + ids + ")";

            SqlQuery sql = new SqlQuery();
            return sql.ExecDs(sqlStr);
        }
        /// <summary>
        /// Applies the same filters as Execute(), plus a limit to the given owners. Returns one
        /// entry per matching ad with NALARMME 1, holding the ad id, the owner id and 0, so an
        /// owner can appear several times.
        /// </summary>
        private List<Nomekl.Int32_Int32_Int32> Execute(String users)
        {
            SqlQuery sql = new SqlQuery();

            String sqlStr = Property.SQL_Base("", "", "", Property.PropertyStatus.Active);

            sqlStr += " and P.nStatusAdmin != 1 ";

            if (Usl != "0" && Usl != string.Empty)
            {
                sqlStr += " and P.NUSLUGA = " + IdList(Usl);
            }

            if (Properties != string.Empty)
            {
                sqlStr += " and P.NTIPIMOT in (" + IdList(Properties) + ")";
            }

            if (TipStr != string.Empty)
            {
                sqlStr += " and P.NTIPSTR in (" + IdList(TipStr) + ")";
            }

            if (StrEtap != string.Empty)
            {
                sqlStr += " and P.NSTRETAP in (" + IdList(StrEtap) + ")";
            }

            if (Syst != string.Empty)
            {
                sqlStr += " and P.NSYST in (" + IdList(Syst) + ")";
            }

            if (CenaOt > 0 || CenaDo > 0)
            {

                Valuta v = new Valuta(Val);
                if (CenaOt > 0)
                {
                    Double cenabgn = CenaOt * v.nValue;
                    sqlStr += " and (p.nCena*v.nValue) >= " + cenabgn;
                }
                if (CenaDo > 0)
                {
                    Double cenabgn = CenaDo * v.nValue;
                    sqlStr += " and (p.nCena*v.nValue) <= " + cenabgn;
                }
            }


            if (PloshtOt > 0)
            {
                sqlStr += " and P.NSIZETOTAL >= " + PloshtOt;
            }

            if (PloshtDo > 0)
            {
                sqlStr += " and P.NSIZETOTAL <= " + PloshtDo;
            }

            if (EtagOt > 0)
            {
                Nomenklatura n = new Nomenklatura(EtagOt);
                sqlStr += " and Etag.nOrder >= " + n.NORDER;
            }


            if (EtagDo > 0)
            {
                Nomenklatura n = new Nomenklatura(EtagDo);
                sqlStr += " and Etag.nOrder <= " + n.NORDER;
            }

            String atributList = string.Empty;

            if (Raion2 != string.Empty)
            {
                atributList = PropertyAtribut.PropertyAtributAdd(atributList, Raion2);
            }
            else
                if (Raion1 != string.Empty)
                {
                    atributList = PropertyAtribut.PropertyAtributAdd(atributList, Raion1);
                }

            if (Otoplenie != string.Empty)
            {
                atributList = PropertyAtribut.PropertyAtributAdd(atributList, Otoplenie);
            }

            if (Komision != string.Empty)
            {
                atributList = PropertyAtribut.PropertyAtributAdd(atributList, Komision);
            }


            if (atributList != string.Empty)
            {
                sqlStr += " and P.nID in (select nID_Property from Property_Atribut PA where PA.nID_Atribut in (" + IdList(atributList) + "))";
            }

            sqlStr += " and P.ddateupdate + P.ndays >= current_timestamp and P.nstatus = 0"; //only active

            // users comes from GetSelectedUsers, which builds it from Int32 keys, so it holds only
            // digits and commas.
            if (users != string.Empty)
            {
                sqlStr += " and P.nID_UserSite in (" + users + ")";
            }

            SqlDataSet ds = sql.ExecDs(sqlStr);

            List<Nomekl.Int32_Int32_Int32> lst = new List<Nomekl.Int32_Int32_Int32>();

            foreach (DataRow row in ds)
            {

                if ((int)row["NALARMME"] == 1)
                {
                    lst.Add(new Nomekl.Int32_Int32_Int32((int)row["nID"], (int)row["nID_UserSite"], 0));
                }
            }

            return lst;
        }


        /// <summary>
        /// Messages go out per ad, so an owner with three matching ads receives three messages.
        /// </summary>
        protected void btnSend_Click(object sender, EventArgs e)
        {

            if (GetCountSelectedUsers > 0)
            {
                int id = Id_Search;
                List<Nomekl.Int32_Int32_Int32> ids = Execute(GetSelectedUsers);

                if (ids.Count > 0)
                {
                    // The sender's name, phone and email are HTML-encoded before they go into the
                    // message markup.
                    UserSite userSite = UserSite.SessionUser(Session);

                    foreach (Nomekl.Int32_Int32_Int32 data in ids)
                    {
                        String message = string.Empty;

                        message = "<b>" + HttpUtility.HtmlEncode(userSite.szName) + " с координати: " + HttpUtility.HtmlEncode(userSite.szPhone) + " " + HttpUtility.HtmlEncode(userSite.szEmail) + "</b>" +
                                       " има търсене(<b style='color:green;'>купувач</b>) съвпадащо с вашата обява!<br>" +
                                       "<a target='_blank' href='Offer.aspx?id=" + data.nInt32Value1 + "'>виж обявата</a>&nbsp;&nbsp;&nbsp;";

                        // The search link is added only when the request carries a positive id.
                        if (id > 0)
                        {
                            message += "<a target='_blank' href='MySearch.aspx?id=" + id + "'>виж търсенето</a>";
                        }


                        EMessagesReceive.InsertMessage(message, data.nInt32Value2);
                    }
                }


            }

            // This line also runs when nothing was selected and then reports 0; the number is the
            // count of selected users, not of messages sent.
            lblInfo.Text = "Вашето търсене беше изпратено до " + GetCountSelectedUsers + " подателя на обяви!";

        }


        /// <summary>
        /// Counts checked rows. Each DataList item must have at least two controls, and an item
        /// whose second control is not a CheckBox counts as unchecked.
        /// </summary>
        public int GetCountSelectedUsers
        {
            get
            {
                Int32 count = 0;
                for (Int32 i = 0; i < dlData.Items.Count; i++)
                {
                    CheckBox cb = null;
                    if (dlData.Items[i].Controls[1] is CheckBox)
                    {
                        cb = (CheckBox)dlData.Items[i].Controls[1];
                    }
                    if (cb != null && cb.Checked)
                    {
                        count++;
                    }
                }
                return count;

            }
        }

        /// <summary>
        /// Joins the DataKeys of checked rows with commas: checked rows keyed 4 and 12 give "4,12".
        /// Each key is cast to Int32, and keys of 0 or less are skipped.
        /// </summary>
        public string GetSelectedUsers
        {
            get
            {
                string Keys = String.Empty;
                for (Int32 i = 0; i < dlData.Items.Count; i++)
                {
                    Int32 id = 0;
                    CheckBox cb = null;
                    if (dlData.Items[i].Controls[1] is CheckBox)
                    {
                        cb = (CheckBox)dlData.Items[i].Controls[1];
                    }
                    if (cb != null && cb.Checked)
                    {
                        id = (Int32)dlData.DataKeys[i];
                    }
                    if (id > 0)
                    {
                        if (Keys != String.Empty)
                        {
                            Keys += "," + id;
                        }
                        else
                        {
                            Keys = id.ToString();
                        }
                    }
                }
                return Keys;
            }
        }



        private Int32 Id_User
        {
            get
            {
                return Nomekl.GetInteger(0, Request["user"]);
            }
        }

        /// <summary>
        /// Each criteria getter reads its session value on every call. The numeric ones parse
        /// through Nomekl.GetDouble or Nomekl.GetInteger, and Execute treats a result of 0 as no
        /// bound.
        /// </summary>
        private String Usl
        {
            get
            {
                return Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.USL, Session);
            }
        }

        private String Raion1
        {
            get
            {
                return Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.RAION1, Session);
            }
        }

        private String Raion2
        {
            get
            {
                return Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.RAION2, Session);
            }
        }


        private String Properties
        {
            get
            {
                return Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.PROP, Session);
            }
        }


        private double CenaOt
        {
            get
            {
                return Nomekl.GetDouble(0, Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.CENAOT, Session));
            }
        }

        private double CenaDo
        {
            get
            {
                return Nomekl.GetDouble(0, Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.CENADO, Session));
            }
        }

        /// <summary>
        /// Id of the currency passed to Valuta to convert the price bounds.
        /// </summary>
        private Int32 Val
        {
            get
            {
                return Nomekl.GetInteger(0, Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.VAL, Session));
            }
        }


        private double PloshtOt
        {
            get
            {
                return Nomekl.GetDouble(0, Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.PLOSHTOT, Session));
            }
        }

        private double PloshtDo
        {
            get
            {
                return Nomekl.GetDouble(0, Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.PLOSHTDO, Session));
            }
        }

        private Int32 EtagOt
        {
            get
            {
                return Nomekl.GetInteger(0, Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.ETAGOT, Session));
            }
        }

        private Int32 EtagDo
        {
            get
            {
                return Nomekl.GetInteger(0, Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.ETAGDO, Session));
            }
        }

        private String StrEtap
        {
            get
            {
                return Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.STRETAP, Session);
            }
        }

        private String TipStr
        {
            get
            {
                return Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.TIPSTR, Session);
            }
        }

        private String Otoplenie
        {
            get
            {
                return Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.OTOPL, Session);
            }
        }

        private String Syst
        {
            get
            {
                return Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.SYST, Session);
            }
        }

        private String Komision
        {
            get
            {
                return Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.KOMISION, Session);
            }
        }


        private String Extras
        {
            get
            {
                return Solnerel.SessionManager.Value(Solnerel.SessionManager.ValueName.EXTRAS, Session);
            }
        }


    }
}
