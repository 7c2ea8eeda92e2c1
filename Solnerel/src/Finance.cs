/*
 * Records money movements per account in FINANCE rows, each holding one amount and a type: type 1
 * adds the amount to the balance and any other type subtracts it. An instance loads by NID in its
 * constructor and saves by deleting and reinserting its row inside one transaction. The static
 * Save takes the caller's SqlQuery, so several rows can share one transaction, as TransferMoney
 * does for its paired expense and income. UserFinance derives a balance by signed summation, and
 * FinanceList returns rows newest first, optionally filtered by account and type.
 */
namespace Solnerel
{
    /// <summary>
    /// Description of the class Finance
    /// </summary>
    public class Finance
    {
        #region Property
        private int m_id = 0;
        private int m_id_usersite = 0;
        /// <summary>
        /// The amount has no sign of its own; UserFinance negates it for every type other than 1.
        /// </summary>
        private double m_value = 0;
        private int m_type = 0;
        private string m_desc = string.Empty;
        #endregion Property

        #region Public property
        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public int nID_UserSite
        {
            get { return m_id_usersite; }
            set { m_id_usersite = value; }
        }

        public double nValue
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public int nType
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public string szDesc
        {
            get { return m_desc; }
            set { m_desc = value; }
        }
        #endregion Public property

        /// <summary>
        /// Тип операция
        /// </summary>
        public enum StateOperation
        {
            /// <summary>
            /// These values are the NTYPE numbers that FinanceList labels and UserFinance signs:
            /// rows with 0 are subtracted and rows with 1 are added.
            /// </summary>
            RAZHOD = 0,
            PRIHOD = 1            
        }

        public Finance()
        {
            // A new entry gets its key from Nomekl.Get_Next_ID, and nothing is written to the
            // database until Save runs.
            nID = Nomekl.Get_Next_ID();
        }

        public Finance(int id)
        {
            // Zero or a negative id is taken as a request for a new entry, not as a lookup.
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

        #region Load, Save, Del
        private void Load()
        {
            using (SqlQuery rs = new SqlQuery())
            {
                string sql = @"select NID, NID_USERSITE, NVALUE, NTYPE, SZDESC from FINANCE where NID = @nID";
                rs.AddParameter("@nID", nID);
                SqlDataSet dsData = rs.ExecDs(sql);
                // Values are cast directly, so a NULL in an int or double column, or a column of
                // another type, makes the cast throw, and the exception passes out of the
                // constructor.
                nID_UserSite = (int)dsData["NID_USERSITE"];
                nValue = (double)dsData["NVALUE"];
                nType = (int)dsData["NTYPE"];
                szDesc = (string)dsData["SZDESC"];
            }
        }

        /// <summary>
        /// Uses the caller's query object, so the delete runs inside whatever transaction the
        /// caller has opened.
        /// </summary>
        private void Del(SqlQuery sql)
        {
            sql.AddParameter("@NID", nID);
            string sql_text = @"delete from FINANCE where NID = @NID";
            sql.Exec(sql_text);
        }

        public void Save()
        {
            using (SqlQuery rs = new SqlQuery())
            {
                // The commit is reached only after both the delete and the insert have run without
                // throwing.
                rs.BeginTran();

                // Deleting first lets one Save handle new and existing entries alike, because the
                // insert then never meets an existing row with this NID.
                Del(rs);
                Save(rs, this);

                rs.CommitTran();
            }
        }

        /// <summary>
        /// Adds its parameters to the given query and runs the insert there, so the row joins the
        /// caller's transaction rather than opening one of its own.
        /// </summary>
        public static void Save(SqlQuery sql, Finance f)
        {
            sql.AddParameter("@ID", f.nID);
            sql.AddParameter("@USERSITE", f.nID_UserSite);
            sql.AddParameter("@VALUE", f.nValue);
            sql.AddParameter("@TYPE", f.nType);
            sql.AddParameterString("@DESC", f.szDesc);

            // The database sets DDATE at every insert, so re-saving an old entry moves its date to
            // the time of the save and moves it to the top of FinanceList.
            string sql_text = @" insert into FINANCE " +
                              @" (NID, NID_USERSITE, NVALUE, NTYPE, SZDESC, DDATE) " +
                              @" values " +
                              @" (@ID, @USERSITE, @VALUE, @TYPE, @DESC, current_timestamp)";
            sql.Exec(sql_text);
        }
        #endregion Load, Save, Del

        #region Static
        public static SqlDataSet FinanceList(int id_usersite)
        {
            // Passing -1 turns off the type filter in the overload below.
            return FinanceList(id_usersite, -1);
        }

        public static SqlDataSet FinanceList(int id_usersite, int id_type_prihod)
        {
            using (SqlQuery rs = new SqlQuery())
            {
                // The 1=1 condition lets each optional filter below be appended with a leading
                // and, whichever of them apply.
                string sql = @" select F.*,
                                           case F.nType
                                             when 1 then 'приход'
                                             when 0 then 'разход'
                                           end as szOperation 
                                    from Finance F where 1=1 ";

                // An id of 0 or less returns entries for all accounts.
                if (id_usersite > 0)
                {
                    sql += @" and nID_UserSite = @USERSITE";
                    rs.AddParameter("@USERSITE", id_usersite);
                }

                // Any value of -1 or lower skips the type filter, while 0 or 1 selects one
                // StateOperation value.
                if (id_type_prihod > -1)
                {
                    sql += @" and F.nType = @TYPE";
                    rs.AddParameter("@TYPE", id_type_prihod);
                }
                    
                sql += @" order by dDate desc";

                return rs.ExecDs(sql);
            }
        }

        public static double UserFinance(int id_usersite)
        {
            using (SqlQuery rs = new SqlQuery())
            {
                // Each row adds nvalue when ntype is 1 and subtracts it otherwise, with a NULL
                // nvalue counting as 0. For example, rows of 100 with type 1 and of 30 and 20 with
                // type 0 give 50.
                string sql = @" select Sum(COALESCE(case F.ntype when 1 then F.nvalue else (-1)*F.nvalue end, 0)) as nValue from Finance F
                                    where F.nid_usersite = @USERSITE";
                rs.AddParameter("@USERSITE", id_usersite);

                SqlDataSet list = rs.ExecDs(sql);
                
                // A null sum in the single aggregate row becomes 0, and any row count other than
                // one also gives 0.
                if (list.RecordsCount == 1)
                {
                    if (list["nValue"] != null)
                    {
                        return (double)list["nValue"];
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        #region Constructs
        /// <summary>
        /// Функция за трансфер на средства между два потребителя
        /// </summary>
        /// <param name="from_user"></param>
        /// <param name="to_user"></param>
        /// <param name="value"></param>
        public static void TransferMoney(int from_user, int to_user, double value)
        {
            using (SqlQuery rs = new SqlQuery())
            {
                // Both users are loaded before the transaction starts, only so that each
                // description can name the other user.
                UserSite usFrom = new UserSite(from_user);
                UserSite usTo = new UserSite(to_user);

                // The sender's expense and the receiver's income share this transaction and commit
                // together. Moving 50 lowers from_user's UserFinance by 50 and raises to_user's by
                // 50.
                rs.BeginTran();

                // Разход
                Finance f = new Finance();
                f.nValue = value;
                f.nID_UserSite = from_user;
                f.nType = (int)StateOperation.RAZHOD;
                f.szDesc = "Прехвърляне на средства към друг потребител: " + usTo.szUserName;

                // The static Save is used so that the row joins rs's transaction instead of going
                // through the delete-and-insert of the instance Save.
                Save(rs, f);

                // Приход
                Finance f2 = new Finance();
                f2.nValue = value;
                f2.nID_UserSite = to_user;
                f2.nType = (int)StateOperation.PRIHOD;
                f2.szDesc = "Захранване на сметка от: " + usFrom.szUserName;

                Save(rs, f2);

                rs.CommitTran();
            }
        }
        #endregion Constructs
        #endregion Static
    }
}
