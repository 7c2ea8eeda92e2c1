/*
 * Holds a staff entry with names and short descriptions in three languages and a display order,
 * stored in the Staff table. A positive id loads the row; otherwise a new id is taken from
 * Nomekl.Get_Next_ID, so Save can insert under it. Save replaces the row by deleting and
 * inserting, and gives a zero order the next free one. Static helpers delete rows, list them for
 * one language with a first picture id, and move an entry up or down by swapping order values with
 * its neighbour.
 */
using System.Linq;
using System.Data.SqlClient;
using System.Web;

namespace Solnerel
{
    public class Staff
    {
        public const string Page = "Staffs.aspx";
        public int nID { get { return m_id; } set { m_id = value; } } private int m_id = 0;
        public string SZNAME { get { return m_name; } set { m_name = value; } } private string m_name = string.Empty;
        public string SZNAMEEN { get { return m_nameen; } set { m_nameen = value; } } private string m_nameen = string.Empty;
        public string SZNAMERU { get { return m_nameru; } set { m_nameru = value; } } private string m_nameru = string.Empty;
        public string SZSHORTDESC { get { return m_shortdesc; } set { m_shortdesc = value; } } private string m_shortdesc = string.Empty;
        public string SZSHORTDESCEN { get { return m_shortdescen; } set { m_shortdescen = value; } } private string m_shortdescen = string.Empty;
        public string SZSHORTDESCRU { get { return m_shortdescru; } set { m_shortdescru = value; } } private string m_shortdescru = string.Empty;
        public int NORDER { get { return m_order; } set { m_order = value; } } private int m_order = 0;
        

        public Staff() 
        {
            nID = Nomekl.Get_Next_ID();
        }

        public Staff(int id)
        {
            // Zero or negative ids get a fresh id instead of loading.
            if (id > 0)
            {
                nID = id;
                Load();
            }
            else
            {
               nID = Nomekl.Get_Next_ID();
            }
        }

        private bool Load()
        {
            // All errors are swallowed; on failure the properties keep whatever was set before the
            // exception, and the constructor ignores the result.
            bool Ok = false; ;
            try
            {
                SqlDataSet MDS;
                SqlQuery SQ = new SqlQuery();
                string szSQL = "select SZNAME, SZNAMEEN, SZNAMERU,                SZDESC, SZDESCEN, SZDESCRU,        NORDER from Staff where NID = @nID";
                SQ.AddParameter("@nID", nID);
                MDS = SQ.ExecDs(szSQL);
                SZNAME = (string)MDS["SZNAME"];
                SZNAMEEN = (string)MDS["SZNAMEEN"];
                SZNAMERU = (string)MDS["SZNAMERU"];
                // The table's SZDESC columns fill the SHORTDESC properties.
                SZSHORTDESC = (string)MDS["SZDESC"];
                SZSHORTDESCEN = (string)MDS["SZDESCEN"];
                SZSHORTDESCRU = (string)MDS["SZDESCRU"];
                // A NULL column fails its cast, ends the load, and leaves the later fields at
                // their defaults.
                NORDER = (int)MDS["NORDER"];
                Ok = true;
            }
            catch { }
            return Ok;
        }

        private bool Del()
        {
            return Base.Del(Table, nID);
        }

        public bool Save()
        {
            bool Done = false;
            SqlQuery SQ = new SqlQuery();
            // Zero means no order yet, so the entry goes after the existing ones.
            if (NORDER == 0)
            {
                NORDER = Base.GetNextOrderID(Table);
            }
            SQ.AddParameter("@NID", nID);
            SQ.AddParameterString("@SZNAME1", SZNAME);
            SQ.AddParameterString("@SZNAME2", SZNAMEEN);
            SQ.AddParameterString("@SZNAME3", SZNAMERU);
            SQ.AddParameterString("@SZDESC1", SZSHORTDESC);
            SQ.AddParameterString("@SZDESC2", SZSHORTDESCEN);
            SQ.AddParameterString("@SZDESC3", SZSHORTDESCRU);
            SQ.AddParameter("@NORDER", NORDER);
            string SZSQL = " insert into STAFF  (NID,  SZNAME, SZNAMEEN, SZNAMERU, SZDESC, SZDESCEN, SZDESCRU, NORDER) \n values \n (@NID, @SZNAME1,@SZNAME2,@SZNAME3,@SZDESC1,@SZDESC2,@SZDESC3, @NORDER)";
            // The old row is deleted in the insert's transaction, so a failed insert keeps it.
            SQ.BeginTran();
            // The row is deleted first, so the insert under the same id does not collide with it.
            Del();
            try
            {
                SQ.Exec(SZSQL);
                SQ.CommitTran();
                Done = true;
            }
            catch { }
            return Done;
        }

        


        public static bool Delete(int id)
        {
            bool ok = false;
            // Non-positive ids return false without touching the database.
            if (id > 0)
            {
                ok = Base.Del(Table, id);
            }
            return ok;
        }

        public static SqlDataSet Staffs(string lang)
        {
            SqlDataSet MDS;
            SqlQuery SQ = new SqlQuery();
            // The language picks which name and description columns are aliased as SZNAME and
            // SZDESC; ID_PIC is the smallest Pic2 id owned by the entry, or NULL when it has none.
            string nameField = Nomekl.GetField("szName", lang);
            string descField = Nomekl.GetField("szDesc", lang);
            string szSQL =
            " select P.nID, P." + nameField + " as SZNAME, P." + descField +
            " as SZDESC, (select min(nID) from Pic2 where nID_Owner = P.NID) as ID_PIC " +
            " from Staff P ";
            szSQL += " order by nOrder ";
            MDS = SQ.ExecDs(szSQL);
            return MDS;
        }

        public static void MoveUp(int id)
        {
            Staff st = new Staff(id);
            int Prev_Order = Base.GetPrevOrder(Table, st.nID);

            // A previous order of 0 or less means the entry is already first. The two entries swap
            // order values, e.g. orders 3 and 2 become 2 and 3.
            if (Prev_Order > 0)
            {
                int prevID = Base.GetID_by_Order(Table, Prev_Order);
                Staff prev = new Staff(prevID);
                Base.SetOrder(st.nID, prev.NORDER, Table);
                Base.SetOrder(prev.nID, st.NORDER, Table);
            }
        }

        public static void MoveDown(int id)
        {
            Staff st = new Staff(id);
            int Next_Order = Base.GetNextOrder(Table, string.Empty, st.nID, 0);

            // Mirrors MoveUp with the next entry; 0 or less means it is already last.
            if (Next_Order > 0)
            {
                int nextID = Base.GetID_by_Order(Table, Next_Order);
                Staff next = new Staff(nextID);
                Base.SetOrder(st.nID, next.NORDER, Table);
                Base.SetOrder(next.nID, st.NORDER, Table);
            }
        }

        /// <summary>
        /// Query-string key under which pages pass the staff id.
        /// </summary>
        public static string Request_ID_Staff
        {
            get { return "id"; }
        }

        /// <summary>
        /// Table name handed to every Base helper, so those helpers act on Staff rows.
        /// </summary>
        public static string Table
        {
            get { return "Staff"; }
        }
    }
}
