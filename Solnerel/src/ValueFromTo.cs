/*
 * Keeps preset numeric values in VALUE_FROM_TP, each with a value, an nUsluga id and an nType
 * holding a Group number: 1 for Price and 2 for AreaSize. An instance loads by NID and saves by
 * deleting and reinserting its row in one transaction. Type supplies the group choices as list
 * items, and Fill replaces a list's items with the values of one group and nUsluga in ascending
 * order.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Solnerel
{
    /// <summary>
    /// Summary description for ValueFromTo
    /// </summary>
    public class ValueFromTo
    {
        #region Property
        private int m_id = 0;
        private int m_value = 0;
        private int m_usluga = 0;
        private int m_type = 0;
        #endregion Property

        #region Public property
        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public int nValue
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public int nUsluga
        {
            get { return m_usluga; }
            set { m_usluga = value; }
        }

        public int nType
        {
            get { return m_type; }
            set { m_type = value; }
        }
        #endregion Public property

        /// <summary>
        /// Група параметър
        /// </summary>
        public enum Group
        {
            /// <summary>
            /// These numbers are stored in NTYPE and used as the item values that Type produces.
            /// </summary>
            Price = 1,
            AreaSize = 2
        }

        public ValueFromTo()
        {
            // A new entry gets its key from Nomekl.Get_Next_ID and is written only by Save.
            nID = Nomekl.Get_Next_ID();
        }

        public ValueFromTo(int id)
        {
            if (id > 0)
            {
                // Only a positive id loads a row; zero or a negative id gets a fresh key instead.
                nID = id;
                Load();
            }
            else
            {
                nID = Nomekl.Get_Next_ID();
            }
        }

        #region Load, Save, Del
        private void Load()
        {
            using (SqlQuery rs = new SqlQuery())
            {
                string sql = @"select NID, NVALUE, NUSLUGA, NTYPE from VALUE_FROM_TP where NID = @ID";
                rs.AddParameter("@ID", nID);
                SqlDataSet dsData = rs.ExecDs(sql);
                // Each column is cast straight to int, so a NULL value throws and the exception
                // passes out of the constructor.
                nValue = (int)dsData["NVALUE"];
                nUsluga = (int)dsData["NUSLUGA"];
                nType = (int)dsData["NTYPE"];
            }
        }

        /// <summary>
        /// Runs on the caller's query, so inside Save the delete shares the insert's transaction.
        /// </summary>
        private void Del(SqlQuery sql)
        {
            sql.AddParameter("@NID", nID);
            string sql_text = @" delete from VALUE_FROM_TP where NID = @NID";
            sql.Exec(sql_text);
        }

        public void Save()
        {
            using (SqlQuery rs = new SqlQuery())
            {
                rs.BeginTran();

                // The delete adds @NID and the insert adds differently named parameters, so both
                // statements can run on the same query object.
                Del(rs);

                rs.AddParameter("@ID", nID);
                rs.AddParameter("@VALUE", nValue);
                rs.AddParameter("@USLUGA", nUsluga);
                rs.AddParameter("@TYPE", nType);
                
                string sql = @" insert into VALUE_FROM_TP " +
                             @" (NID, NVALUE, NUSLUGA, NTYPE)" +
                             @" values " +
                             @" (@ID, @VALUE, @USLUGA, @TYPE)";
                rs.Exec(sql);

                rs.CommitTran();
            }
        }
        #endregion Load, Save, Del

        #region Static
        /// <summary>
        /// Loads the entry and then deletes it on a fresh query object outside any transaction; an
        /// id of 0 or less does nothing.
        /// </summary>
        public static void Delete(int id)
        {
            if (id > 0)
            {
                ValueFromTo bean = new ValueFromTo(id);
                bean.Del(new SqlQuery());
            }
        }

        /// <summary>
        /// Each item shows a label as its text and carries the Group number as its value, which is
        /// what ValueFromToList expects as id_type.
        /// </summary>
        public static ListItemCollection Type()
        {
            ListItemCollection ls = new ListItemCollection();
            ls.Add(new ListItem("Цена", ((int)Group.Price).ToString()));
            ls.Add(new ListItem("Площ", ((int)Group.AreaSize).ToString()));
            return ls;
        }

        public static void Fill(int id_group, int id_usluga, ListItemCollection list)
        {
            // The list is cleared first so that repeated calls do not pile up items. Stored values
            // 50 and 100 become two items whose text and value are both "50" and "100".
            list.Clear();
            SqlDataSet values = ValueFromToList(id_group, id_usluga);
            foreach (DataRow dr in values)
            {
                // NVALUE is cast to int, so a NULL in that column throws during the fill.
                int val = (int)dr["NVALUE"];
                list.Add(new ListItem(val.ToString(), val.ToString()));
            }
        }
        #region Constructs
        public static SqlDataSet ValueFromToList()
        {
            SqlQuery rs = new SqlQuery();
            // Returns every stored value of every type and nUsluga, smallest first.
            string sql = @" select NID, NVALUE, NUSLUGA, NTYPE from VALUE_FROM_TP order by nValue";
            return rs.ExecDs(sql);
        }

        public static SqlDataSet ValueFromToList(int id_type, int id_usluga)
        {
            SqlQuery rs = new SqlQuery();
            // Filters on one group and one nUsluga together, smallest value first, which is the
            // order Fill adds the items in.
            string sql = @" select NID, NVALUE, NUSLUGA, NTYPE from VALUE_FROM_TP "
                       + " where nType = @TYPE and nUsluga = @USLUGA"
                       + " order by nValue";
            rs.AddParameter("@TYPE", id_type);
            rs.AddParameter("@USLUGA", id_usluga);
            return rs.ExecDs(sql);
        }

        #endregion Constructs
        #endregion Static
    }
}
