/*
 * Loads, saves, deletes, lists and reorders Landscape rows, each with a group id, three
 * description fields and an order within its group. A positive id loads the row, and any other
 * value gets a fresh id from Nomekl.Get_Next_ID. Save fills in a missing order before replacing
 * the row under the same id. MoveUp and MoveDown swap NORDER with the neighbouring row of the same
 * group through the Base helpers, which receive the static Table and Field_ID_GROUP names. Delete
 * also removes the pictures owned by the landscape.
 */
using Solnerel;

namespace Solnerel
{
    public class Landscape
    {
        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }
        public int nID_Group
        {
            get { return m_id_group; }
            set { m_id_group = value; }
        }
        public string SZDESC
        {
            get { return m_desc; }
            set { m_desc = value; }
        }
        public string SZDESCEN
        {
            get { return m_descen; }
            set { m_descen = value; }
        }
        public string SZDESCRU
        {
            get { return m_descru; }
            set { m_descru = value; }
        }

        /// <summary>
        /// This is the position within the group. A value of 0 means not yet assigned, and Save
        /// then asks Base.GetNextOrderID for one.
        /// </summary>
        public int NORDER
        {
            get { return m_order; }
            set { m_order = value; }
        }
        private int m_id = 0;
        private int m_id_group = 0;
        private string m_desc = string.Empty;
        private string m_descen = string.Empty;
        private string m_descru = string.Empty;
        private int m_order = 0;

        public Landscape()
        {
            this.nID = Nomekl.Get_Next_ID();
        }
        public Landscape(int id)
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
        /// <summary>
        /// Returns false when the query or any cast throws. The fields are set in order, so a
        /// failure part way leaves the earlier ones loaded and the rest at their initial values.
        /// The constructors ignore the result.
        /// </summary>
        private bool Load()
        {
            bool b = false;

            try
            {
                SqlDataSet ds;
                SqlQuery sql = new SqlQuery();
                string cmdText = " select NID_GROUP, SZDESC, SZDESCEN, SZDESCRU, NORDER from Landscape" +
                                  " where NID = @nID";
                sql.AddParameter("@nID", this.nID);
                ds = sql.ExecDs(cmdText);

                this.nID_Group = (int)ds["NID_GROUP"];
                this.SZDESC = (string)ds["SZDESC"];
                this.SZDESCEN = (string)ds["SZDESCEN"];
                this.SZDESCRU = (string)ds["SZDESCRU"];
                this.NORDER = (int)ds["NORDER"];

                b = true;
            }
            catch
            { }

            return b;
        }
        /// <summary>
        /// Delegates to Base.Del with this table's name and nID; the bool comes from there.
        /// </summary>
        private bool Del()
        {

            return Base.Del(Landscape.Table, nID);
        }
        /// <summary>
        /// Deletes and reinserts in one transaction, so a failed insert keeps the old row; only
        /// insert failures are reported as false.
        /// </summary>
        public bool Save()
        {
            bool b = false;

            SqlQuery sql;
            string cmdText;
            sql = new SqlQuery();

            if (this.NORDER == 0)
            {
                this.NORDER = Base.GetNextOrderID(Landscape.Table,
                                                  Landscape.Field_ID_GROUP,
                                                  this.nID_Group);
            }

            sql.AddParameter("@NID", this.nID);
            sql.AddParameter("@NGROUP", this.nID_Group);
            sql.AddParameterString("@SZDESC1", this.SZDESC);
            sql.AddParameterString("@SZDESC2", this.SZDESCEN);
            sql.AddParameterString("@SZDESC3", this.SZDESCRU);
            sql.AddParameter("@NORDER", this.NORDER);
            cmdText = " insert into Landscape "
                     + " (NID,  NID_GROUP, SZDESC, SZDESCEN, SZDESCRU, NORDER) \n"
                     + " values \n"
                     + " (@NID,@NGROUP,@SZDESC1,@SZDESC2,@SZDESC3, @NORDER)";
            // The parameters are bound before the transaction starts. Del then removes the old
            // row, and the new one is inserted under the same nID. b turns true only after both
            // Exec and CommitTran return without throwing.
            sql.BeginTran();
            Del();
            try
            {
                sql.Exec(cmdText);
                sql.CommitTran();
                b = true;
            }
            catch
            { }
            return b;
        }

        /// <summary>
        /// Picture rows owned by this id are deleted through Pic2.DeletePics only when Base.Del
        /// returns true.
        /// </summary>
        public static void Delete(int id)
        { 
            if (Base.Del(Landscape.Table, id))
            {

                Pic2.DeletePics(id);
            }
        }
        /// <summary>
        /// Lists the id and description of every landscape, or only those of id_group when it is
        /// positive, sorted by group and then order. Nomekl.GetField picks the description column
        /// from lang, and it is always returned as SZDESC.
        /// </summary>
        public static SqlDataSet LandscapeList(int id_group, string lang)
        {
            string field = Nomekl.GetField("SZDESC", lang);

            SqlDataSet ds;
            SqlQuery sql = new SqlQuery();
            string cmdText = " select S.NID, S." + field + " as SZDESC from Landscape S ";
            if (id_group > 0)
            {
                cmdText += " where nID_Group = " + id_group.ToString();
            }
            cmdText += " order by S.nID_Group, S.nOrder ";
            ds = sql.ExecDs(cmdText);
            return ds;
        }
        /// <summary>
        /// Returns one row per pic2 picture whose nID_Owner matches a landscape, with the picture
        /// id, its description column for lang and the landscape's group. A positive first adds a
        /// first N clause that caps the row count; a positive id_group keeps a single group.
        /// </summary>
        public static SqlDataSet LandscapeList(int id_group, string lang, int first)
        {
            string field = Nomekl.GetField("SZDESC", lang);
            SqlDataSet ds;
            SqlQuery sql = new SqlQuery();
            string cmdText = " select ";
            if (first > 0)
            {
                cmdText += " first " + first.ToString();
            }

            cmdText += " p.nID as id_pic, p." + field + " as pic_short_dest, l.nid_group "
                      + " from pic2 p, landscape l "
                      + " where l.nID = p.nID_Owner ";
            if (id_group > 0)
            {
                cmdText += " and l.nid_group = " + id_group.ToString();
            }
            cmdText += " order by l.nOrder ";
            ds = sql.ExecDs(cmdText);
            return ds;
        }

        /// <summary>
        /// Loads the picture and then the landscape named by its nID_OWNER. An owner id that is not
        /// positive yields an unsaved Landscape with a fresh id rather than null.
        /// </summary>
        public static Landscape GetByPicID(int id_pic)
        {
            Pic2 p = new Pic2(id_pic);
            return new Landscape(p.nID_OWNER);
        }
        public static string Request_ID_Landscape
        {
            get
            {
                return "id";
            }
        }
        /// <summary>
        /// Table and Field_ID_GROUP are the names passed to the Base helpers for ordering and
        /// deletion.
        /// </summary>
        public static string Table
        {
            get { return "Landscape"; }
        }
        public static string Field_ID_GROUP
        {
            get { return "NID_GROUP"; }
        }
        public static string Page
        { 
            get { return "Landscape.aspx"; }
        }
        /// <summary>
        /// Swaps this row's NORDER with the row just before it in the same group. Example: NORDER 5
        /// with a predecessor at 3 ends with this row at 3 and the other at 5. Both orders are held
        /// in loaded objects before the first SetOrder, so the second call still uses the original
        /// value. A non-positive previous order leaves everything unchanged.
        /// </summary>
        public static void MoveUp(int id)
        {
            Landscape n = new Landscape(id);
            int order_prev = Base.GetPrevOrder(Landscape.Table,
                                               Landscape.Field_ID_GROUP,
                                               n.nID, n.nID_Group);
            if (order_prev > 0)
            {
                int id_table_prev = Base.GetID_by_Order(Landscape.Table,
                                Landscape.Field_ID_GROUP, order_prev, n.nID_Group);
                Landscape np = new Landscape(id_table_prev);

                Base.SetOrder(n.nID, np.NORDER, Landscape.Table);
                Base.SetOrder(np.nID, n.NORDER, Landscape.Table);
            }
        }
        /// <summary>
        /// Mirrors MoveUp, using the next order in the group. A non-positive next order means there
        /// is nothing to swap with, and no order changes.
        /// </summary>
        public static void MoveDown(int id)
        {
            Landscape n = new Landscape(id);

            int order_next = Base.GetNextOrder(Landscape.Table,
                                               Landscape.Field_ID_GROUP,
                                               n.nID, n.nID_Group);
            if (order_next > 0)
            {
                int id_table_next = Base.GetID_by_Order(Landscape.Table,
                                Landscape.Field_ID_GROUP, order_next, n.nID_Group);
                Landscape nn = new Landscape(id_table_next);
                Base.SetOrder(n.nID, nn.NORDER, Landscape.Table);
                Base.SetOrder(nn.nID, n.NORDER, Landscape.Table);
            }
        }
    }
}
