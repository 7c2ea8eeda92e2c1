/*
 * Reads and writes CENI_VIP rows, each holding an id, a reference in NID_NOM, a type and a numeric
 * value. CeniVIP is a single row: a positive id loads the row, any other id takes a new one from
 * Nomekl.Get_Next_ID, and Save replaces the row by deleting and then inserting it in one
 * transaction. CeniList returns every row of one type. PropertyVIP.Save either extends a
 * still-active PROPERTY_VIP period for a property and type or starts a new one, then updates the
 * PROPERTY row. All of PropertyVIP.Save's statements go through the SqlQuery the caller passes in.
 */
using System;
using System.Linq;

namespace Solnerel
{
    public class CeniVIP
    {
        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public int nID_Nom
        {
            get { return m_id_nom; }
            set { m_id_nom = value; }
        }

        public int nType
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public double nValue
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// A new instance gets a fresh id, but no row exists until Save is called.
        /// </summary>
        public CeniVIP()
        {
            this.nID = Nomekl.Get_Next_ID();
        }

        public CeniVIP(int id)
        {
            // Zero or a negative id is treated as a new record: a fresh id is taken and nothing is
            // loaded.
            if (id > 0)
            {
                this.nID = id;
                Load();
            }
            else this.nID = Nomekl.Get_Next_ID();
        }

        private void Load()
        {
            using (SqlQuery DataSql = new SqlQuery())
            {
                string qry = @"select NID, NID_NOM, NID_TYPE, NVALUE from CENI_VIP where NID = @ID";

                DataSql.AddParameter("@ID", this.nID);
                SqlDataSet DataRes = DataSql.ExecDs(qry);

                // These are unboxing casts, so NID_NOM and NID_TYPE must come back as int and
                // NVALUE as double; any other runtime type throws InvalidCastException.
                this.nID_Nom = (int)DataRes["NID_NOM"];
                this.nType = (int)DataRes["NID_TYPE"];
                this.nValue = (double)DataRes["NVALUE"];
    	 	}
        }

        /// <summary>
        /// Runs on the query object it is given, so the delete belongs to whatever transaction that
        /// object has open; Save depends on this to replace the row.
        /// </summary>
        private void Del(SqlQuery sql)
        {
            sql.AddParameter("@NID", this.nID);

            string qry = @" delete from CENI_VIP where NID = @NID";
            sql.Exec(qry);
        }

        public void Save()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                // The delete and the insert share one transaction. If no row has this id, the
                // delete affects nothing and the insert creates the row.
                sql.BeginTran();
                Del(sql);

                sql.AddParameter("@ID",      this.nID);
                sql.AddParameter("@NOM",     this.nID_Nom);
                sql.AddParameter("@Value", this.nValue);
                sql.AddParameter("@Type",    this.nType);

                string qry = @" insert into CENI_VIP 
                                (NID,  NID_NOM, NID_TYPE, NVALUE) 
                                values 
                                (@ID, @NOM,   @Type,    @Value)";
                sql.Exec(qry);
                sql.CommitTran();
            }
        }

        public static void Delete(int id)
        {
            if (id > 0)
            {
                // The record is loaded before the delete by id runs.
                CeniVIP cv = new CeniVIP(id);
                using (SqlQuery sql = new SqlQuery())
                {
                    cv.Del(sql);
                }
            }
        }

        /// <summary>
        /// Type is written into the SQL as its decimal text, so type 2 becomes "NID_TYPE = 2". Rows
        /// are sorted by the reference column.
        /// </summary>
        public static SqlDataSet CeniList(int type)
        {
            SqlQuery sql = new SqlQuery();
            string qry = @" select NID, NID_NOM, NID_TYPE, NVALUE from CENI_VIP where NID_TYPE = " + type.ToString() +
                          " order by nID_Nom";

            return sql.ExecDs(qry);
        }

        /// <summary>
        /// Every field stays 0 until Load or a setter changes it.
        /// </summary>
        private int m_id = 0;
        private int m_id_nom = 0;
        private int m_type = 0;
        private double m_value = 0;
    }

    public class PropertyVIP
    {
        /// <summary>
        /// Вид на промоцията, PROPERTY_VIP.NTYPE и CENI_VIP.NID_TYPE.
        /// </summary>
        public enum StateVIP
        {
            /// <summary>
            /// Each value is the number stored in the type columns named in the summary above.
            /// </summary>
            VIP = 0,
            VIP_LINK = 1,
            UPLIFT = 2
        }

        /// <summary>
        /// If a row for this property and type still ends in the future, its dDateTo is moved later
        /// by days. For example, with days = 7, a period ending in 3 days will end in 10. If no row
        /// is active, a new period runs from now until 7 days from now.
        /// </summary>
        public static void Save(SqlQuery sql, int id_prop, int type, int days)
        {
            string qry = "select * from PROPERTY_VIP where NID_PROP = " + id_prop.ToString() + 
                          " and nType = " + type.ToString() + " and dDateTo > current_timestamp";
            SqlDataSet res = sql.ExecDs(qry);

            if (res.RecordsCount > 0)
            {
                sql.AddParameter("@Prop", id_prop);
                sql.AddParameter("@Type", type );
                sql.AddParameter("@days", days );

                qry = @" update PROPERTY_VIP set dDateTo = dDateTo + " + days.ToString()
                               +" where NID_PROP = " + id_prop.ToString() + " and NTYPE = " + type.ToString();
                sql.Exec(qry);
            }
            else 
            {
                // Clears the no-longer-active rows for this property and type before the new one
                // is inserted.
                sql.Exec("delete from PROPERTY_VIP where  NID_PROP = " + id_prop.ToString() + " and NTYPE = " + type.ToString() );
                sql.AddParameter("@Prop", id_prop);
                sql.AddParameter("@Type", type);
                sql.AddParameter("@days", days);

                qry = @" insert into PROPERTY_VIP 
                            (NID, NID_PROP, NTYPE, DDATETO) 
                            values 
                            (Gen_ID(GenID,1), @Prop, @Type, current_timestamp + @days)";
                sql.Exec(qry);
            }

            qry = "update PROPERTY set ddateupdate = current_timestamp where nID = " + id_prop.ToString();
            sql.Exec(qry);

            // nDays is only ever raised. With nDays at 10 and days = 7 it stays 10; with days = 14
            // it becomes 14.
            qry = "update PROPERTY set nDays = " + days.ToString() + " where nID = " + id_prop.ToString() + " and nDays < " + days.ToString();
            sql.Exec(qry);
        }
    }
}
