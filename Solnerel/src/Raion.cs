/*
 * Loads, saves, deletes and reorders districts stored in the RAION table. Each district has a
 * parent, a display order, a cap on listed sub-districts and a set of attribute ids kept in
 * RAION_ATRIBUT. An instance built with a positive id reads its row and attributes at once;
 * otherwise it takes a fresh id and is filled through properties before Save. Save rewrites both
 * tables inside one transaction and keeps RAION_MAINPAGE_ORDER in step with attribute 19121.
 * Static helpers fill web list controls with the children of a parent, and MoveUp/MoveDown swap
 * order values with a neighbour under the same parent.
 */
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace Solnerel
{
    public class Raion
    {
        /// <summary>
        /// Key of the RAION row, also written as nID_Raion in every attribute row Save inserts.
        /// </summary>
        private int m_id = 0;
        /// <summary>
        /// Zero means no parent, and GetAllParent stops climbing there.
        /// </summary>
        private int m_id_parent = 0;
        private string m_name = string.Empty;
        /// <summary>
        /// Position among siblings; a value of zero at Save means none has been assigned yet, so
        /// the next free one is fetched.
        /// </summary>
        private int m_order = 0;

        //raion_atribut
        ListItemCollection m_atribute = new System.Web.UI.WebControls.ListItemCollection();

        /// <summary>
        /// Upper limit on how many children FillRaioniInList shows under this district; zero or
        /// less means no limit.
        /// </summary>
        private int m_max_podraion = 0;

        /// <summary>
        /// A new district gets its id from Nomekl.Get_Next_ID up front, so Save can insert the main
        /// row and the attribute rows with an id already known.
        /// </summary>
        public Raion()
        {
            this.nID = Nomekl.Get_Next_ID();

        }

        /// <summary>
        /// A positive id loads the stored row; zero or a negative id behaves like the parameterless
        /// constructor and takes a fresh id.
        /// </summary>
        public Raion(int id)
        {
            if (id > 0)
            {
                this.nID = id;
                Load();
            }
            else
            {
                this.nID = Nomekl.Get_Next_ID();
            }


        }

        #region property

        public int nID
        {
            get
            {
                return m_id;
            }

            set
            {
                m_id = value;
            }
        }

        public int nID_Parent
        {
            get
            {
                return m_id_parent;
            }

            set
            {
                m_id_parent = value;
            }
        }

        public string SZNAME
        {
            get
            {
                return m_name;
            }

            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// Walks up the parent chain, loading each ancestor from the database and prefixing its
        /// name with an arrow. Example: C under B under A, where A has parent 0, gives "A -&gt; B
        /// -&gt; C"; a root district returns just its own name.
        /// </summary>
        public string GetAllParent()
        {
            string result = SZNAME;

            Raion r = this;
            Raion par;
            while (r.nID_Parent > 0)
            {
                par = new Raion(r.nID_Parent);
                result =  par.SZNAME + " -> " + result;
                r = par;
            }

            return result;
        }
            public int NORDER
        {
            get
            {
                return m_order;
            }

            set
            {
                m_order = value;
            }
        }

        public ListItemCollection Atribute
        {
            get
            {
                return m_atribute;
            }
        }

        /// <summary>
        /// String form of the attribute list, converted by Nomekl helpers. Setting it replaces
        /// every item and uses each parsed value as both text and value, so any text in the source
        /// string is dropped.
        /// </summary>
        public string Atributes
        {
            get
            {
                return Nomekl.ConvertListToString(m_atribute);
            }

            set
            {
                ListItemCollection list = Nomekl.ConvertStringToList(value);
                m_atribute.Clear();
                foreach (ListItem li in list)
                {
                    m_atribute.Add(new ListItem(li.Value, li.Value));
                }
            }
        }
		
		public int nMaxPodraion
        {
            get
            {
                return m_max_podraion;
            }

            set
            {
                m_max_podraion = value;
            }
        }

        #endregion

        #region privete method

        /// <summary>
        /// Reads the main row by parameter, then the attribute ids joined to Nomenklatura so they
        /// come back ordered by their nomenclature group. The casts expect the first query to
        /// return a row with non-null columns.
        /// </summary>
        private void Load()
        {
            using (SqlQuery q = new SqlQuery())
            {
                string sql;
                sql = @"select NID_PARENT, SZNAME, NORDER, NMAX_PODRAION from Raion where NID = @nID";
                q.AddParameter("@nID", nID);
                SqlDataSet ds = q.ExecDs(sql);

                nID_Parent = (int)ds["NID_PARENT"];
                SZNAME = (string)ds["SZNAME"];
                NORDER = (int)ds["NORDER"];
                nMaxPodraion = (int)ds["NMAX_PODRAION"];

                sql = @"select ra.nID_Atribut
                 from RAION_ATRIBUT ra, Nomenklatura N
                 where ra.nID_Atribut = N.nID and nID_Raion = " + nID.ToString() + @"
                 order by N.nID_Group ";

                ds = q.ExecDs(sql);
                foreach (DataRow r in ds)
                {
                    int nid_atribut = (int)r["nID_Atribut"];
                    m_atribute.Add(new ListItem(nid_atribut.ToString(), nid_atribut.ToString()));
                }
            }
        }

        /// <summary>
        /// Removes the attribute rows before the district row, both inside one transaction.
        /// </summary>
        private bool Del()
        {
            using (SqlQuery q = new SqlQuery())
            {
                q.BeginTran();
                q.AddParameter("@NID", nID);
                string sql = @" delete from RAION_ATRIBUT where NID_Raion = @NID";
                q.Exec(sql);

                q.AddParameter("@NID", nID);
                sql = @" delete from " + Table + " where NID = @NID";
                q.Exec(sql);
                q.CommitTran();               
            }
            return true;
        }

        #endregion



        #region public method

        /// <summary>
        /// Replaces the stored district by deleting and re-inserting its RAION and RAION_ATRIBUT
        /// rows in one transaction, so a new id and an existing id are handled the same way.
        /// </summary>
        public void Save()
        {

            SqlQuery q = new SqlQuery();
            string sql;   
            
            try
            {
                q.BeginTran();
                q.Exec("delete from RAION_ATRIBUT where nID_Raion = " + nID.ToString());
                q.Exec("delete from RAION where nID = " + nID.ToString());


                if (this.NORDER == 0)
                {
                    // Next order value within the same parent, looked up by Base through the
                    // NID_PARENT column.
                    this.NORDER = Solnerel.Base.GetNextOrderID(Table, Field_ID_GROUP, this.nID_Parent);
                }

                q.AddParameter("@NID", nID);
                q.AddParameter("@NPARENT", nID_Parent);
                q.AddParameterString("@SZNAME1", SZNAME);
                q.AddParameter("@NORDER", NORDER);
                q.AddParameter("@MAXPODRAION", nMaxPodraion);

                sql = @" insert into " + Table + @" (NID, NID_PARENT, SZNAME, NORDER, NMAX_PODRAION) 
 values 
 (@NID, @NPARENT, @SZNAME1, @NORDER, @MAXPODRAION)";
                q.Exec(sql);

                // Set when attribute 19121 is among the attributes; it decides below whether the
                // main-page order row is kept or removed.
                bool ispage1 = false;
                foreach (ListItem li in m_atribute)
                {
                    q.AddParameter("@NID_Raion", nID);
                    // A value that does not parse as an integer is stored as 0.
                    q.AddParameter("@NID_Atribut", Nomekl.GetInteger(0, li.Value));
                    sql = @" insert into RAION_ATRIBUT 
                                  (NID_Raion, NID_Atribut) 
 values 
                                  (@NID_Raion, @NID_Atribut)";
                    q.Exec(sql);

                    if (li.Value == "19121")
                    {
                        ispage1 = true;

                        q.AddParameter("@NID_Raion", nID);
                        // Appends the district to RAION_MAINPAGE_ORDER as count + 1, but only when
                        // it has no row there yet, so re-saving keeps its current position.
                        // Example: with 4 rows already present, the new row gets 5.
                        sql = @" insert into RAION_MAINPAGE_ORDER 
                                        select " + nID.ToString() + @", (select count(*) + 1 from RAION_MAINPAGE_ORDER) 
                                        from RAION 
                                        where " + nID.ToString() + @" not in (select nID from RAION_MAINPAGE_ORDER) and nID = " + nID.ToString();
                        q.Exec(sql);
                    }
                }

                // Without attribute 19121, any main-page order row for this district is removed.
                if (!ispage1)
                {
                    q.Exec("delete from RAION_MAINPAGE_ORDER where nID = " + nID.ToString());
                }

                q.CommitTran();
            }
            finally
            {
                if (q != null) q.Dispose();
            }
        }

        /// <summary>
        /// Returns false for a non-positive id or when loading or deleting throws; the exception
        /// itself is discarded.
        /// </summary>
        public static bool Delete(int id)
        {
            bool res = false;
            try
            {
                if (id > 0)
                {
                    Raion r = new Raion(id);
                    res = r.Del();
                }
            }
            catch
            {
            }

            return res;
        }

        public static void FillRaioniInList(int id_parent, ListItemCollection list, string def_text)
        {
            FillRaioniInList(id_parent, list, def_text, false);
        }

        /// <summary>
        /// Fills the list with the children of id_parent, after an optional default item with value
        /// "0" when def_text is not empty. The parent's nMaxPodraion caps how many districts are
        /// added. For a parent id of zero or less, a fresh Raion is built with a cap of 0, so the
        /// list is not capped.
        /// </summary>
        public static void FillRaioniInList(int id_parent, ListItemCollection list, string def_text, bool include_first_page_area)
        {
            list.Clear();

            if (def_text != string.Empty)
            {
                list.Add(new ListItem(def_text, "0"));
            }

            Raion r = new Raion(id_parent);
            SqlDataSet ds = RaioniList(id_parent, include_first_page_area);
            foreach (DataRow dr in ds)
            {
                string name = (string)dr["SZNAME"];
                int id = (int)dr["NID"];
                list.Add(new ListItem(name, id.ToString()));

                // The default item is not a district, so it is not counted against the limit.
                if (r.nMaxPodraion > 0 && list.Count - (def_text != string.Empty ? 1 : 0) == r.nMaxPodraion)
                {
                    // Example: a cap of 3 with a default item stops once the list holds 4 items.
                    break;
                }
            }
        }

        /// <summary>
        /// Same filling as FillRaioniInList, but it never adds the main-page districts and never
        /// applies the parent's cap.
        /// </summary>
        public static void FillRaioniInListAll(int id_parent, ListItemCollection list, string def_text)
        {
            list.Clear();

            if (def_text != string.Empty)
            {
                list.Add(new ListItem(def_text, "0"));
            }

            SqlDataSet ds = RaioniList(id_parent, false);
            foreach (DataRow dr in ds)
            {
                string name = (string)dr["SZNAME"];
                int id = (int)dr["NID"];
                list.Add(new ListItem(name, id.ToString()));
            }
        }

        /// <summary>
        /// Children of id_parent sorted by order, then name. With include_first_page_area, any
        /// district holding attribute 19121 is added whatever its parent.
        /// </summary>
        public static SqlDataSet RaioniList(int id_parent, bool include_first_page_area)
        {
            using(SqlQuery q = new SqlQuery())
            {
                string sql = @" select nID, szNAME, nOrder from " + Table + " where nID_Parent = " + id_parent.ToString();
                if (include_first_page_area)
                {
                    sql = sql + " or nID in (select nID_Raion from raion_atribut ra where ra.nid_atribut = 19121) ";
                }
                sql = sql + " order by nOrder,szName ";
                return q.ExecDs(sql);
            }
        }

        /// <summary>
        /// Districts holding attribute 19121 that also have a RAION_MAINPAGE_ORDER row, sorted by
        /// that row's position, then by name. The join leaves out any such district missing from
        /// that table.
        /// </summary>
        public static SqlDataSet RaioniListOnFirstPage()
        {
            using (SqlQuery q = new SqlQuery())
            {
                string sql = @" select R.nID, R.szNAME, R2.nOrder 
 from " + Table + @" R, Raion_MainPage_Order R2 
 where R.nID in (select nID_Raion 
                 from Raion_Atribut ra 
                 where ra.nid_atribut = 19121) 
                 and R.NID = R2.nID
 order by R2.nOrder, R.szName ";
                return q.ExecDs(sql);
            }
        }

        #endregion


        #region static

        /// <summary>
        /// Table name used both in SQL text here and in calls to Base.
        /// </summary>
        public static string Table
        {
            get
            {
                return "RAION";
            }

        }

        /// <summary>
        /// Grouping column passed to Base so order lookups stay within one parent.
        /// </summary>
        public static string Field_ID_GROUP
        {
            get
            {
                return "NID_PARENT";
            }

        }

        /// <summary>
        /// Swaps order values with the previous sibling under the same parent. Example: this
        /// district at 5 and the previous one at 3 become 3 and 5. Returns false when Base reports
        /// no previous order (0 or less).
        /// </summary>
        public static bool MoveUp(int id)
        {
            Raion r = new Raion(id);
            int prev_order = Base.GetPrevOrder(Table, Field_ID_GROUP, r.nID, r.nID_Parent);

            if (prev_order > 0)
            {
                int prev_id = Base.GetID_by_Order(Table, Field_ID_GROUP, prev_order, r.nID_Parent);
                Raion rp = new Raion(prev_id);

                Base.SetOrder(r.nID, rp.NORDER, Table);
                Base.SetOrder(rp.nID, r.NORDER, Table);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Works like MoveUp but swaps with the next sibling; returns false for the last one.
        /// </summary>
        public static bool MoveDown(int id)
        {
            Raion r = new Raion(id);
            int next_order = Base.GetNextOrder(Table, Field_ID_GROUP, r.nID, r.nID_Parent);
            if (next_order > 0)
            {
                int next_id = Base.GetID_by_Order(Table, Field_ID_GROUP, next_order, r.nID_Parent);
                Raion rn = new Raion(next_id);

                Base.SetOrder(r.nID, rn.NORDER, Table);
                Base.SetOrder(rn.nID, r.NORDER, Table);
                return true;
            }
            else
            {
                return false;
            }

        }

        #endregion
    }
}
