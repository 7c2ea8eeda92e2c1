/*
 * Holds one entry of the Sentence table, with a name in three languages and an order number; its
 * three descriptions live in a cRTF record that shares the entry's nID. Load and Save each work on
 * both stores. The table name from Table feeds the Base helpers that delete rows, hand out order
 * numbers and find neighbours. MoveUp and MoveDown swap the order numbers of an entry and its
 * neighbour, and Sentences lists the names in one language, sorted by order.
 */
using System;
using System.Linq;
using System.Web;


namespace Solnerel
{
    public class Sentence
    {
        public const string Page = "Sentence.aspx";

        private int m_id = 0;
        private string m_name = string.Empty;
        private string m_nameen = string.Empty;
        private string m_nameru = string.Empty;
        private string m_desc = string.Empty;
        private string m_descen = string.Empty;
        private string m_descru = string.Empty;
        private int m_order = 0;

        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string SZNAME
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string SZNAMEEN
        {
            get { return m_nameen; }
            set { m_nameen = value; }
        }

        public string SZNAMERU
        {
            get { return m_nameru; }
            set { m_nameru = value; }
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

        public int NORDER
        {
            get { return m_order; }
            set { m_order = value; }
        }

        /// <summary>
        /// A new entry takes its id from Nomekl.Get_Next_ID and is not stored until Save runs.
        /// </summary>
        public Sentence()
        {
            nID = Nomekl.Get_Next_ID();
        }

        /// <summary>
        /// An id of 0 or less gets a fresh id instead of a load, and the result of Load is ignored.
        /// </summary>
        public Sentence(int id)
        {
            if (id > 0)
            {
                this.nID = id;
                this.Load();
            }
            else
            {
                nID = Nomekl.Get_Next_ID();
            }
        }
        /// <summary>
        /// Any exception is swallowed and gives false; fields read before the failure keep their
        /// new values, and the rest keep their previous ones.
        /// </summary>
        private bool Load()
        {
            bool res = false;
            try
            {
                SqlDataSet main;
                SqlQuery sql = new SqlQuery();
                string sqlStr = @"select SZNAME, SZNAMEEN, SZNAMERU,
                                       NORDER from Sentence where NID = @nID";
                sql.AddParameter("@nID", this.nID);
                main = sql.ExecDs(sqlStr);

                this.SZNAME = (String)main["SZNAME"];
                this.SZNAMEEN = (String)main["SZNAMEEN"];
                this.SZNAMERU = (String)main["SZNAMERU"];

                cRTF rtf = new cRTF(this.nID);

                this.SZDESC = rtf.SZTEXT;
                this.SZDESCEN = rtf.SZTEXTEN;
                this.SZDESCRU = rtf.SZTEXTRU;

                this.NORDER = (Int32)main["NORDER"];

                res = true;
            }
            catch
            {

            }
            return res;
        }

        private bool Del()
        {
            return Base.Del(Table, this.nID);
        }
        /// <summary>
        /// An order of 0 means the entry has no place yet, so it takes the value from
        /// Base.GetNextOrderID. The method returns the result of the cRTF save, or false if
        /// anything throws, in which case the transaction is not committed.
        /// </summary>
        public bool Save()
        {
            bool res = false;

            SqlQuery sql = new SqlQuery();

            if (NORDER == 0)
            {
                NORDER = Base.GetNextOrderID(Table);
            }

            sql.AddParameter("@NID", this.nID);
            sql.AddParameterString("@SZNAME1", this.SZNAME);
            sql.AddParameterString("@SZNAME2", this.SZNAMEEN);
            sql.AddParameterString("@SZNAME3", this.SZNAMERU);
            sql.AddParameter("@NORDER", this.NORDER);


            string sqlStr = @" insert into Sentence  (NID,  SZNAME, SZNAMEEN, SZNAMERU, NORDER) 
                                  values 
                                  (@NID, @SZNAME1,@SZNAME2,@SZNAME3, @NORDER)";

            // The old row is deleted in the same transaction as the insert and the description, so
            // a failed insert keeps the entry.
            sql.BeginTran();
            this.Del();
            try
            {
                sql.Exec(sqlStr);
                // The description is saved only when the Sentence insert succeeds.
                cRTF rtf = new cRTF(this.nID);
                rtf.SZTEXT = this.SZDESC;
                rtf.SZTEXTEN = this.SZDESCEN;
                rtf.SZTEXTRU = this.SZDESCRU;
                res = rtf.Save();
                sql.CommitTran();
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// An id of 0 or less returns false without touching the database.
        /// </summary>
        public static bool Delete(int id)
        {
            bool res = false;

            if (id > 0)
            {
                res = Base.Del(Table, id);
            }
            return res;
        }

        public static SqlDataSet Sentences(String lang)
        {
            SqlDataSet main;
            SqlQuery sql = new SqlQuery();

            // Nomekl.GetField picks the name column for the language; the column is spliced into
            // the SQL and aliased back to SZNAME, so callers always read the same column name.
            string FieldName = Nomekl.GetField("szName", lang);

            string sqlStr = @" select S.nID, S." + FieldName + @" as SZNAME
 
                                      from Sentence S

                               order by S.nOrder ";


            main = sql.ExecDs(sqlStr);

            return main;
        }

        /// <summary>
        /// Only a positive previous order leads to a swap. The two rows then trade NORDER values:
        /// with the entry at 3 and the previous one at 2, the entry gets 2 and the other gets 3.
        /// </summary>
        public static void MoveUp(int id)
        {
            Sentence r = new Sentence(id);

            int prevOrder = Base.GetPrevOrder(Table, r.nID);

            if (prevOrder > 0)
            {
                int prevID = Base.GetID_by_Order(Table, prevOrder);
                Sentence prev = new Sentence(prevID);

                Base.SetOrder(r.nID, prev.NORDER, Table);
                Base.SetOrder(prev.nID, r.NORDER, Table);
            }
        }

        /// <summary>
        /// Mirror of MoveUp using the next order number; nothing changes unless Base.GetNextOrder
        /// returns a positive value.
        /// </summary>
        public static void MoveDown(int id)
        {
            Sentence r = new Sentence(id);

            int NextOrder = Base.GetNextOrder(Table, r.nID);

            if (NextOrder > 0)
            {
                int nextID = Base.GetID_by_Order(Table, NextOrder);
                Sentence next = new Sentence(nextID);

                Base.SetOrder(r.nID, next.NORDER, Table);
                Base.SetOrder(next.nID, r.NORDER, Table);
            }
        }


        /// <summary>
        /// Name of the request parameter that carries a Sentence id.
        /// </summary>
        public static String Request_ID_Sentence
        {
            get
            {
                return Solnerel.RTFTable.ID_Request;
            }
        }

        public static String Table
        {
            get
            {
                return "Sentence";
            }
        }


    }
}
