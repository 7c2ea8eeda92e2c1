/*
 * Maps one row of the Codes table, keyed by nID and holding a numeric value, the code text and a
 * used flag. Constructors either take a fresh id from Nomekl.Get_Next_ID or load a row by id or by
 * code through Set, which copies a row only when exactly one matches. Save rewrites the row by
 * deleting it and inserting it again under one transaction. The static helpers check, generate,
 * delete and list codes without needing an instance.
 */
using System;
using System.Linq;
using System.Drawing.Imaging;

namespace Solnerel
{
    public class Codes
    {
        private int m_id = 0;
        private double m_value = 0;
        private string m_code = string.Empty;
        /// <summary>
        /// Used flag read from NUSED; no property exposes it, so only Set changes it, and Save
        /// writes back whatever Set loaded.
        /// </summary>
        private int m_used = 0;

        public int nID
        {
            get{ return m_id;}
            set{ m_id = value;}
        }

        public double nValue
        {
            get { return m_value; }
            set { m_value = value; }
        }
        
        public string SZCODE
        {
            get { return m_code; }
            set { m_code = value; }
        }

        public Codes()
        {
            nID = Nomekl.Get_Next_ID();
        }

        public Codes(int id)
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
        /// If no row has this code, Set copies nothing and nID stays 0 instead of taking a new id.
        /// </summary>
        public Codes(string code)
        {
            this.Load(code);
        }
        
        private void Set(SqlDataSet ds)
        {
            // When zero or several rows match, every field keeps its previous value.
            if (ds.RecordsCount == 1)
            {
                this.nID = (Int32)ds["nID"];
                this.nValue = (double)ds["nValue"];
                m_used = (Int32)ds["nUsed"];
                this.SZCODE = (String)ds["SZCODE"];
            }
        }

        private void Load(string code)
        {

            using (SqlQuery sql = new SqlQuery())
            {
                string sqlStr = @"select nID,nValue, SZCODE, NUSED from Codes where SZCODE = @CODE";
                sql.AddParameterString("@CODE", code);
                SqlDataSet main = sql.ExecDs(sqlStr);

                this.Set(main);
            }

        }

        private void Load()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                string sqlStr = @"select nID, nValue, SZCODE, NUSED from Codes where NID = @nID";
                sql.AddParameter("@nID", nID);
                SqlDataSet main = sql.ExecDs(sqlStr);

                this.Set(main);
            }
        }

        private static void Del(SqlQuery sql, int id)
        {
            sql.AddParameter("@NID", id);
            String s = @" delete from CODES where NID = @NID";
            sql.Exec(s);
        }

        /// <summary>
        /// Acts as insert-or-replace by nID: the old row is removed first, then the current values
        /// are inserted, and both steps commit together.
        /// </summary>
        public void Save()
        {
            using (SqlQuery sql = new SqlQuery())
            {

                sql.BeginTran();

                Del(sql, this.nID);

                sql.AddParameter("@NID", nID);
                sql.AddParameter("@Value", nValue);
                sql.AddParameterString("@Code", this.SZCODE);
                sql.AddParameter("@Used", m_used);

                string sqlStr = @" insert into CODES  (nID, nValue, SZCODE, NUSED) 
                               values 
                                     (@NID,@Value, @Code, @Used) ";

                sql.Exec(sqlStr);
                sql.CommitTran();
            }
            
        }

        /// <summary>
        /// True only for exactly one match, so a code stored twice reports false.
        /// </summary>
        public static bool Exists(string code)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                string sqlStr = @"select nID,nValue, SZCODE, NUSED from Codes where SZCODE = @CODE";
                sql.AddParameterString("@CODE", code);
                SqlDataSet main = sql.ExecDs(sqlStr);

                return main.RecordsCount == 1;
            }
        }

        /// <summary>
        /// Draws 8-character codes until Exists finds no row for one; nothing is written here, so
        /// the code is known to be absent only at the moment it was checked.
        /// </summary>
        public static string GenerateCode()
        {
            string Code = string.Empty;
            while (true)
            {
                Code = RandomText.Generate(8);
                bool exist = Exists(Code);

                if (exist == false)
                {
                    break;
                }
            }
            return Code;
        }

        /// <summary>
        /// Runs Del on its own SqlQuery without calling BeginTran.
        /// </summary>
        public static void Delete(int id) 
        {
            using (SqlQuery sql = new SqlQuery())
            {
                Del(sql, id);
            }
        }

        public static SqlDataSet CodesList(String used)
        {
            SqlQuery sql = new SqlQuery();

            // An empty filter means both statuses, 0 and 1.
            if (used == string.Empty)
            {
                used = "0,1";
            }

            // Only digits and commas are kept before the list is spliced into the SQL, so " 0, 1x"
            // becomes "0,1".
            used = new String((used ?? string.Empty).Where(ch => (ch >= '0' && ch <= '9') || ch == ',').ToArray());

            // szStatus labels nUsed 0 and 1 with text, and the highest ids come first.
            string sqlStr = @" select nID,nValue, SZCODE, NUSED,
                                       case nUsed
                                         when 0 then 'свободен'
                                         when 1 then 'използван'
                                       end as szStatus
                                from Codes where nUsed in (" + used + ") order by nID desc";

            return sql.ExecDs(sqlStr);

        }

    }
}
