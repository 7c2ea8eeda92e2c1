/*
 * Provides small data helpers for the pages. Lang picks a language code, Base reads and rewrites
 * NORDER positions and deletes rows in any table keyed by NID, and User loads, replaces, deletes
 * and lists rows of the Users table. Each database call builds a new SqlQuery, adds its
 * parameters, then runs the text with Exec or ExecDs. The Get*Order methods return NORDER values,
 * which GetID_by_Order maps back to an NID and SetOrder writes. An empty main_field treats the
 * whole table as one ordered list; otherwise only rows sharing the main value take part.
 */
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using Solnerel;

namespace Solnerel {
    /// <summary>
    /// Holds two DataTables that pages read and replace through the properties.
    /// </summary>
    public class Pics
    {
        private DataTable m_t1;
        private System.Data.DataTable m_t3;

        /// <summary>
        /// Both tables start empty, so the getters return a usable table until a caller assigns
        /// something else.
        /// </summary>
        public Pics()
        {
            m_t1 = new DataTable();
            m_t3 = new DataTable();
        }

        public DataTable PicTable1
        {
            get { return m_t1; }
            set { m_t1 = value; }
        }

        public System.Data.DataTable PicTable3
        {
            get { return m_t3; }
            set { m_t3 = value; }
        }

    } // Pics

    public class Lang
    {
        public const string BG = "BG";

        /// <summary>
        /// A language stored in the session takes priority over a "lang" value in the request. If
        /// both are missing the result is BG. For example, an empty session and a request with
        /// lang=EN give "EN". A session value that is not a string makes the cast throw.
        /// </summary>
        public static string GetLang(HttpRequest req, HttpSessionState session)
        {
            string lang = string.Empty;
            if (session["lang"] == null)
            {
                lang = req["lang"];
            }
            else
            {
                lang = (string)session["lang"];
            }
            if (lang == null) { lang = BG; }
            return lang;
        }

    } // Lang

    #region Class Base
    public class Base
    {
        /// <summary>
        /// The table name is written into the SQL text because a table name cannot be a parameter;
        /// only the id and the new order are bound.
        /// </summary>
        public static void SetOrder(int id, int order, string table)
        {
            SqlQuery q = new SqlQuery();
            q.AddParameter("@NID", id);
            q.AddParameter("@NORDER", order);
            string sql = @" update " + table +
                          @"    set NORDER = @NORDER " +
                          @"  where NID = @NID ";
            q.Exec(sql);
        }

        /// <summary>
        /// Returns the highest NORDER plus one, optionally only within rows whose main_field equals
        /// main. For example, a maximum of 7 gives 8.
        /// </summary>
        public static int GetNextOrderID(string table, string main_field, int main)
        {
            int result = 0;
            try
            {
                SqlDataSet ds;
                SqlQuery q = new SqlQuery();
                string sql = @" select Max(nOrder) as NORDER " +
                              @"  from " + table;
                if (main_field != string.Empty)
                {
                    sql = sql + @" where " + main_field + " = @MAIN";
                    q.AddParameter("@MAIN", main);
                }
                ds = q.ExecDs(sql);
                // An aggregate without GROUP BY yields one row whenever the query succeeds, so
                // this test only guards against a failed or empty result.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    result = (int)ds.GetFieldValue("NORDER", 0);
                }
                result = result + 1;
            }
            catch { }
            return result;
        }

        public static int GetNextOrderID(string table)
        {
            return GetNextOrderID(table, string.Empty, 0);
        }

        /// <summary>
        /// Finds the smallest NORDER above the row with NID id. For orders 1, 3 and 6, a row at 3
        /// gives 6. With main_field set, both the subquery and the outer query are limited to rows
        /// whose main_field equals id_main.
        /// </summary>
        public static int GetNextOrder(string table, string main_field, int id, int id_main)
        {
            int order = 0;
            SqlDataSet ds;
            SqlQuery q = new SqlQuery();
            // @MAIN is added in both branches, although only the grouped query uses it.
            q.AddParameter("@ID", id);
            q.AddParameter("@MAIN", id_main);
            string sql = string.Empty;
            if (main_field != string.Empty)
            {
                sql = @" select Min(NORDER) as NORDER " +
                       @"  from " + table +
                       @" where NORDER > (select NORDER from " + table + @" where NID = @ID and " + main_field + @" = @MAIN) " +
                       @"  and " + main_field + @" = @MAIN ";
            }
            else
            {
                sql = @" select Min(NORDER) as NORDER " +
                       @"  from " + table +
                       @" where NORDER > (select NORDER from " + table + @" where NID = @ID)";
            }
            ds = q.ExecDs(sql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                order = (int)ds.GetFieldValue("NORDER", 0);
            }
            return order;
        }

        public static int GetNextOrder(string table, int id)
        {
            return GetNextOrder(table, string.Empty, id, 0);
        }

        /// <summary>
        /// Mirror of GetNextOrder: finds the largest NORDER below the row with NID id. For orders
        /// 1, 3 and 6, a row at 3 gives 1.
        /// </summary>
        public static int GetPrevOrder(string table, string main_field, int id, int id_main)
        {
            int order = 0;
            SqlDataSet ds;
            SqlQuery q = new SqlQuery();
            q.AddParameter("@ID", id);
            q.AddParameter("@MAIN", id_main);
            string sql = string.Empty;
            if (main_field != string.Empty)
            {
                sql = @" select Max(NORDER) as NORDER " +
                       @"  from " + table +
                       @" where NORDER < (select NORDER from " + table + @" where NID = @ID and " + main_field + @" = @MAIN) " +
                       @"  and " + main_field + @" = @MAIN ";
            }
            else
            {
                sql = @" select Max(NORDER) as NORDER " +
                       @"  from " + table +
                       @" where NORDER < (select NORDER from " + table + @" where NID = @ID) ";
            }
            ds = q.ExecDs(sql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                order = (int)ds.GetFieldValue("NORDER", 0);
            }
            return order;
        }

        public static int GetPrevOrder(string table, int id)
        {
            return GetPrevOrder(table, string.Empty, id, 0);
        }

        /// <summary>
        /// Maps an NORDER value, optionally within one main group, back to its NID. Returns 0 when
        /// no row has that order.
        /// </summary>
        public static int GetID_by_Order(string table, string main_field, int order, int id_main)
        {
            int return_result = 0;
            SqlDataSet ds;
            SqlQuery q = new SqlQuery();
            q.AddParameter("@ORDER", order);
            string sql = @" select NID  " +
                         @"  from " + table + @" where NORDER = @ORDER ";
            if (main_field != string.Empty)
            {
                q.AddParameter("@MAIN", id_main);
                sql = sql + @" and " + main_field + @" = @MAIN ";
            }
            ds = q.ExecDs(sql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return_result = (int)ds["NID"];
            }
            return return_result;
        }

        public static int GetID_by_Order(string table, int order)
        {
            return GetID_by_Order(table, string.Empty, order, 0);
        }

        /// <summary>
        /// A negative id removes every row of the table, while id 0 or above removes one row. For
        /// example, Del("T", -1) empties T. The result is true whenever the command runs, even if
        /// no row matched, and false if it throws.
        /// </summary>
        public static bool Del(string table, int id)
        {
            bool result = false;
            SqlQuery q = new SqlQuery();
            string sql;
            if (id >= 0)
            {
                q.AddParameter("@NID", id);
                sql = " delete from " + table + " where NID = @NID";
            }
            else
            {
                sql = " delete from " + table;
            }
            try
            {
                q.Exec(sql);
                result = true;
            }
            catch { }
            return result;
        }
    }
    #endregion


    #region Class User
    /// <summary>
    /// Holds one row of Users. The constructor reads the row from the database, and Save writes it
    /// back as a whole.
    /// </summary>
    public class User
    {

        private int m_id = 0;
        private string m_name = string.Empty;
        private string m_pass = string.Empty;

        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string szName
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string szPass
        {
            get { return m_pass; }
            set { m_pass = value; }
        }

        /// <summary>
        /// Loading happens inside the constructor, so the object holds database values as soon as
        /// it is built.
        /// </summary>
        public User(int id)
        {
            nID = id;
            Load();
        }

        // Методи ЧЕТЕНЕ
        public void Load()
        {
            // Only name and password are read; nID must already be set, which the constructor does
            // before calling Load.
            SqlDataSet ds;
            SqlQuery q = new SqlQuery();
            string sql = " select szName, szPass "+
                         "  from Users "+
                         "  where nID = @nID ";
            q.AddParameter("@nID", nID);
            ds = q.ExecDs(sql);
            szName = (string)ds["szName"];
            szPass = (string)ds["szPass"];
        }

        // Методи ЗАПИСВАНЕ
        private bool Insert()
        {
            // insert or update
            bool result = false;

            // Saving replaces the row: the existing row with this nID is removed, then a new one
            // is inserted with the current property values.
            SqlQuery q = new SqlQuery();
            q.AddParameter("@nID", nID);
            q.AddParameter("@szName", szName);
            q.AddParameter("@szPass", szPass);
            string sql = "insert into Users \n" +
                         @"(nID, szName, szPass)" +
                         @"values (?, ?, ?)";
            // The old row is deleted in the insert's transaction, so a failed insert keeps it.
            q.BeginTran();
            Delete(nID);
            try
            {
                q.ExecBinary(sql);
                q.CommitTran();
                result = true;
            }
            catch
            { }
            return result;
        }

        /// <summary>
        /// There is no separate update path; every save goes through the delete-and-insert in
        /// Insert.
        /// </summary>
        public bool Save()
        {
            return Insert();
        }

        /// <summary>
        /// Returns true whenever the delete runs, including when no row had that id; returns false
        /// only if the command throws.
        /// </summary>
        public static bool Delete(int id)
        {
            bool result = false;
            SqlQuery q = new SqlQuery();
            q.AddParameter("@nID", id);
            string sql = " delete from Users " +
                         " where nID = @nID ";
            try
            {
                q.Exec(sql);
                result = true;
            }
            catch { }
            return result;
        }

        // ЛИСТВАНЕ
        public static SqlDataSet Users()
        {
            // Users with an empty name are left out, and the rest are sorted by name.
            SqlQuery q = new SqlQuery();
            string sql = @" select RU.nID, RU.szName "+
                         @"  from Users RU where szName <> '' order by RU.szName";
            return q.ExecDs(sql);
        }

        /// <summary>
        /// The list is cleared first, so it ends up holding exactly one item per user, with the
        /// name as text and the id as value. DataRow lookups ignore case, so "SZNAME" finds the
        /// szName column.
        /// </summary>
        public static void UsersAdmin(ListItemCollection list)
        {
            SqlDataSet ds = Users();
            list.Clear();
            foreach (DataRow r in ds)
            {
                ListItem li = new ListItem();
                li.Text = (string)r["SZNAME"];
                li.Value = ((int)r["nID"]).ToString();
                list.Add(li);
            }
        }

    } // User
    #endregion
}
