/*
 * Maps one PROMO row: names and descriptions in three languages, a link to a product, a date range
 * and a display order. A positive id in the constructor loads the row; any other id reserves a new
 * one. Save gives the promo an order number if it has none, then writes the row by deleting and
 * inserting. The static members list promos joined to their products in a chosen language, delete
 * by id, and move a promo up or down by swapping its NORDER with a neighbour. All of these work
 * through Base, identified by Table and Field_ID_GROUP.
 */
using System;
using Solnerel;

namespace Solnerel
{
    public class Promo
    {
        public const string Page = "PromoList.aspx";

        private int m_id = 0;
        private string m_name = string.Empty;
        private string m_nameen = string.Empty;
        private string m_nameru = string.Empty;

        private string m_desc = string.Empty;
        private string m_descen = string.Empty;
        private string m_descru = string.Empty;

        /// <summary>
        /// Holds Produkt.nID; Produkti joins on this value.
        /// </summary>
        private int m_id_produkt = 0;

        /// <summary>
        /// Both dates stay DateTime.MinValue until they are loaded or set.
        /// </summary>
        private DateTime m_date_from = DateTime.MinValue;
        private DateTime m_date_to   = DateTime.MinValue;

        /// <summary>
        /// Zero means the promo has no position yet; Save then asks Base for the next order number.
        /// </summary>
        private int m_order = 0;

        public int nID { get { return m_id; } set { m_id = value; } }
        public string SZNAME { get { return m_name; } set { m_name = value; } }
        public string SZNAMEEN { get { return m_nameen; } set { m_nameen = value; } }
        public string SZNAMERU { get { return m_nameru; } set { m_nameru = value; } }
        public string SZDESC { get { return m_desc; } set { m_desc = value; } }
        public string SZDESCEN { get { return m_descen; } set { m_descen = value; } }
        public string SZDESCRU { get { return m_descru; } set { m_descru = value; } }
        public int nID_Produkt { get { return m_id_produkt; } set { m_id_produkt = value; } }
        public DateTime dDateFrom { get { return m_date_from; } set { m_date_from = value; } }
        public DateTime dDateTo { get { return m_date_to; } set { m_date_to = value; } }
        public int NORDER { get { return m_order; } set { m_order = value; } }
        
        public Promo()
        {
            this.nID = Nomekl.Get_Next_ID();
        }

        public Promo(int id) 
        {
            // Ids of zero or below mean a new promo: a fresh id is reserved and nothing is read.
            if (id > 0)
            {
                this.nID = id;
                Load();
            }
            else  this.nID = Nomekl.Get_Next_ID();
        }

        /// <summary>
        /// Returns false when the row is missing or a cast fails; the exception is swallowed and
        /// fields read before the failure keep their loaded values.
        /// </summary>
        private bool Load()
        {
            // Stays false unless every column is read and cast without throwing.
            bool result = false;

            try
            {
                SqlDataSet DataRes;
                string qry = @" select SZNAME, SZNAMEEN, SZNAMERU, 
		                               SZDESC, SZDESCEN, SZDESCRU, 
		                               DDATEFROM, DDATETO, NID_PRODUKT, 
		                               NORDER from Promo where NID = @nID";
                SqlQuery DataSql = new SqlQuery();
                DataSql.AddParameter("@nID", this.nID);
                DataRes = DataSql.ExecDs(qry);

                this.nID_Produkt = (int)DataRes["NID_PRODUKT"];

                this.SZNAME = (string)DataRes["SZNAME"];
                this.SZNAMEEN = (string)DataRes["SZNAMEEN"];
                this.SZNAMERU = (string)DataRes["SZNAMERU"];

                this.SZDESC = (string)DataRes["SZDESC"];
                this.SZDESCEN = (string)DataRes["SZDESCEN"];
                this.SZDESCRU = (string)DataRes["SZDESCRU"];

                this.NORDER = (int)DataRes["NORDER"];
                this.dDateFrom = (DateTime)DataRes["DDATEFROM"];
                this.dDateTo = (DateTime)DataRes["DDATETO"];
                result = true;
            }
            catch { }
            return result;
        }

        private bool Del()
        {
            // Deletes through Base using the table name and this promo's id.
            return Base.Del(Table, this.nID);
        }

        /// <summary>
        /// Saves by delete then insert in one transaction: if the insert fails the old row is kept
        /// and false is returned.
        /// </summary>
        public bool Save()
        {
            double pr_p, pr_q;

            // Day offsets of the start and end dates from today, counted in whole days; a start
            // date of tomorrow gives pr_p = 1.
            pr_p = this.dDateFrom.Date.ToOADate() - DateTime.Now.Date.ToOADate();
            pr_q = this.dDateTo.Date.ToOADate() - DateTime.Now.Date.ToOADate();

            bool result = false;

            SqlQuery DataSql = new SqlQuery();

            // Computed before the parameters are bound, so the insert stores the new order number.
            if (this.NORDER == 0) this.NORDER = Base.GetNextOrderID(Table, Field_ID_GROUP, this.nID_Produkt);

            DataSql.AddParameter("@NID",       this.nID);
            DataSql.AddParameter("@PRODUKT",   this.nID_Produkt);

            // Strings are bound with AddParameterString and dates with AddParameterDateTime; the
            // other values use plain AddParameter.
            DataSql.AddParameterString("@SZNAME1", this.SZNAME);
            DataSql.AddParameterString("@SZNAME2", this.SZNAMEEN);
            DataSql.AddParameterString("@SZNAME3", this.SZNAMERU);

            DataSql.AddParameterString("@SZDESC1", this.SZDESC);
            DataSql.AddParameterString("@SZDESC2", this.SZDESCEN);
            DataSql.AddParameterString("@SZDESC3", this.SZDESCRU);
            
            DataSql.AddParameter("@NORDER", this.NORDER);
            DataSql.AddParameterDateTime("@DFROM", this.dDateFrom);
            DataSql.AddParameterDateTime("@DTO", this.dDateTo);

            string qry = @" insert into PROMO 
                            (NID,  NID_PRODUKT,
                             SZNAME, SZNAMEEN, SZNAMERU, SZDESC, SZDESCEN, SZDESCRU, 
                             dDateFrom, dDateTo, NORDER)
                            values
                            (@NID, @PRODUKT, 
                             @SZNAME1,@SZNAME2,@SZNAME3,@SZDESC1,@SZDESC2,@SZDESC3, 
                             @DFROM,
                             @DTO,
                             @NORDER
                             )";
            DataSql.BeginTran();
            Del();
            try
            {
                DataSql.Exec(qry);
                DataSql.CommitTran();
                result = true;
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Ids of zero or below return false without touching the database; otherwise Base.Del's
        /// result is returned.
        /// </summary>
        public static bool Delete(int id)
        {
            bool ret = false;
            if (id > 0) ret = Base.Del(Promo.Table, id);
            return ret;
        }

        public static string Request_ID_Promo { get { return "id"; } }

        /// <summary>
        /// Nomekl.GetField picks the name and description columns for lang. The same column name is
        /// used for the promo and for the product. An id_produkt of zero or below lists promos of
        /// all products, sorted by nOrder.
        /// </summary>
        public static SqlDataSet Produkti(int id_produkt, string lang)
        {
            SqlQuery sql = new SqlQuery();

            string szName = Nomekl.GetField("szName", lang);
            string szDesc = Nomekl.GetField("szDesc", lang);

            string qry = @" select P.nID, P."+ szName + @" as SZNAME, P." + szDesc + @" as SZDESC, Pr."+ szName +@" as SZPRODUKT 
                            from Promo P, Produkt Pr
                            where P.NID_Produkt = Pr.nID ";

            if (id_produkt > 0) qry += " and P.nID_Produkt = " + id_produkt.ToString();

            qry += " order by P.nOrder ";
            
            return sql.ExecDs(qry);
        }

        /// <summary>
        /// If Base reports a previous order above zero, the promo holding that order is loaded and
        /// the two NORDER values are swapped. For example, this promo at 5 and the previous one at
        /// 3 become 3 and 5. An order of 0 from Base is taken to mean there is no neighbour.
        /// </summary>
        public static void MoveUp(int id)
        {
            Promo it = new Promo(id);

            int PrevOrder = Base.GetPrevOrder(Promo.Table, Promo.Field_ID_GROUP, it.nID, 0);

            if (PrevOrder > 0)
            {
                int _id = Base.GetID_by_Order(Promo.Table, Promo.Field_ID_GROUP, PrevOrder, 0);
                Promo prev = new Promo(_id);

                Base.SetOrder(it.nID, prev.NORDER, Promo.Table);
                Base.SetOrder(prev.nID, it.NORDER, Promo.Table);
            }
        }

        /// <summary>
        /// The mirror of MoveUp: the NORDER values are swapped with the promo that holds the next
        /// order, when Base returns one above zero.
        /// </summary>
        public static void MoveDown(int id)
        {
            Promo it = new Promo(id);

            int NextOrder = Base.GetNextOrder(Promo.Table, Promo.Field_ID_GROUP, it.nID, 0);

            if (NextOrder > 0)
            {
                int _id = Base.GetID_by_Order(Promo.Table, Promo.Field_ID_GROUP, NextOrder, 0);
                Promo next = new Promo(_id);

                Base.SetOrder(it.nID, next.NORDER, Promo.Table);
                Base.SetOrder(next.nID, it.NORDER, Promo.Table);
            }
        }

        public static string Table { get { return "Promo"; } }

        /// <summary>
        /// Empty, and the moves pass group 0, so Promo gives Base no grouping column.
        /// </summary>
        public static string Field_ID_GROUP { get { return string.Empty; } }
    }
}
