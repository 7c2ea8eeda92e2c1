/*
 * Holds entries of the RAION_MENU table, each pairing a title with NID_RAION_GRAD and
 * NID_RAION_OBLAST ids, their titles and a sort position. An instance loads in its constructor and
 * saves by deleting and reinserting its row in one transaction. Delete, MoveUp and MoveDown each
 * build an instance from an id first. New rows take a position from Base.GetNextOrderID, and
 * moving an entry swaps its NORDER with the neighbour that Base.GetPrevOrder or Base.GetNextOrder
 * finds.
 */
namespace Solnerel
{
	/// <summary>
	/// Summary description for RaionMenu.
	/// </summary>
	public class RaionMenu
    {
        #region Property
        private int m_id = 0;
        private int m_id_grad = 0;
        private int m_id_oblast = 0;
        private string m_title = string.Empty;
        private string m_title_grad = string.Empty;
        private string m_title_oblast = string.Empty;
        private int m_order = 0;
        #endregion Property

        #region Public properties
        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public int nID_Grad
        {
            get { return m_id_grad; }
            set { m_id_grad = value; }
        }

        public int nID_Oblast
        {
            get { return m_id_oblast; }
            set { m_id_oblast = value; }
        }

        public string SZTITLE
        {
            get { return m_title; }
            set { m_title = value; }
        }

        public string SZTITLE_Grad
        {
            get { return m_title_grad; }
            set { m_title_grad = value; }
        }

        public string SZTITLE_Oblast
        {
            get { return m_title_oblast; }
            set { m_title_oblast = value; }
        }

        public int NORDER
        {
            get { return m_order; }
            set { m_order = value; }
        }

        #endregion Public properties
        
        public RaionMenu()
        {
            // A new entry gets its key from Nomekl.Get_Next_ID and is written only by Save.
            nID = Nomekl.Get_Next_ID();
        }

        public RaionMenu(int id)
        {
            if (id > 0)
            {
                nID = id;
                // Runs only for a positive id; zero or a negative id falls through to a fresh key.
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
                string sql = @"select SZTITLE, NID_RAION_GRAD, NID_RAION_OBLAST, SZTITLE_GRAD, SZTITLE_OBLAST, NORDER from RAION_MENU where NID = @nID";
                rs.AddParameter("@nID", nID);
                SqlDataSet dsData = rs.ExecDs(sql);
                // Values are cast directly, so a NULL in an int column throws and the exception
                // passes out of the constructor.
                nID_Grad = (int)dsData["NID_RAION_GRAD"];
                nID_Oblast = (int)dsData["NID_RAION_OBLAST"];
                SZTITLE = (string)dsData["SZTITLE"];
                SZTITLE_Grad = (string)dsData["SZTITLE_GRAD"];
                SZTITLE_Oblast = (string)dsData["SZTITLE_OBLAST"];
                NORDER = (int)dsData["NORDER"];
            }
        }

        /// <summary>
        /// Deletes inside its own transaction and returns true whenever the delete does not throw;
        /// exceptions go up to Delete.
        /// </summary>
        private bool Del()
        {
            using (SqlQuery rs = new SqlQuery())
            {
                rs.BeginTran();

                rs.AddParameter("@NID", this.nID);
                string sql = @" delete from RAION_MENU where NID = @NID";
                rs.Exec(sql);

                rs.CommitTran();
            }
			return true;
        }

        public void Save()
        {
            using (SqlQuery rs = new SqlQuery())
            {
                rs.BeginTran();

                // Deleting inside the same transaction lets Save serve both new and existing
                // entries, because the insert below then always finds this NID free.
                rs.Exec("delete from RAION_MENU where nID = " + (this.nID).ToString());

                // A position of 0 means none has been assigned, so Base.GetNextOrderID supplies
                // one before the insert.
                if (NORDER == 0)
                {
                    NORDER = Base.GetNextOrderID(Table);
                }

                rs.AddParameter("@ID", this.nID);
                rs.AddParameterString("@TITLE1", this.SZTITLE);
                rs.AddParameter("@GRAD", this.nID_Grad);
                rs.AddParameter("@OBLAST", this.nID_Oblast);
                rs.AddParameterString("@TITLE2", this.SZTITLE_Grad);
                rs.AddParameterString("@TITLE3", this.SZTITLE_Oblast);

                rs.AddParameter("@ORDER", this.NORDER);

                string sql = @" insert into " + Table +
                             @" (NID, SZTITLE, NID_RAION_GRAD, NID_RAION_OBLAST, SZTITLE_GRAD, SZTITLE_OBLAST, NORDER) " +
                             @" values " +
                             @" (@ID, @TITLE1, @GRAD, @OBLAST, @TITLE2, @TITLE3, @ORDER)";
                rs.Exec(sql);

                rs.CommitTran();
            }
        }
        #endregion Load, Save, Del
        
        #region Static
        /// <summary>
        /// Any exception from loading or deleting is caught and turns into false, and an id of 0 or
        /// less returns false without a query.
        /// </summary>
        public static bool Delete(int id)
        {
            bool result = false;
            try
            {
                if (id > 0)
                {
                    RaionMenu raionMenu = new RaionMenu(id);
                    result = raionMenu.Del();
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Rows come back in nOrder order, the sequence that MoveUp and MoveDown change.
        /// </summary>
        public static SqlDataSet RaioniMenuList()
        {
            using (SqlQuery rs = new SqlQuery())
            {
                string sql = @" select nID, szTITLE, szTITLE_Grad, szTITLE_Oblast, nID_Raion_Grad, nID_Raion_Oblast, nOrder from " + Table + " order by nOrder ";
                return rs.ExecDs(sql);
            }
        }
        
        /// <summary>
        /// The table name is shared by the SQL in this class and by the Base order helpers.
        /// </summary>
        public static string Table
        {
            get
            {
                return "RAION_MENU";
            }
        }

        /// <summary>
        /// Премества записа нагоре в списъка
        /// </summary>
        /// <param name="id">NID на записа</param>
        public static void MoveUp(int id)
        {
            RaionMenu raionMenu = new RaionMenu(id);
            // Base supplies the position before this entry; a non-positive result leaves both rows
            // as they are.
            int prev_order = Base.GetPrevOrder(Table, raionMenu.nID);

            if(prev_order > 0)
            {
                int prev_id = Base.GetID_by_Order(Table, prev_order);
                RaionMenu raionMenu_prev = new RaionMenu(prev_id);

                // Сменяме позициите
                Base.SetOrder(raionMenu.nID, raionMenu_prev.NORDER, Table);
                // Both positions were loaded before the first write, so the two calls swap them:
                // orders 7 and 4 become 4 and 7.
                Base.SetOrder(raionMenu_prev.nID, raionMenu.NORDER, Table);
            }
        }

        /// <summary>
        /// Премества записа надолу в списъка
        /// </summary>
        /// <param name="id">NID на записа</param>
        public static void MoveDown(int id)
        {
            RaionMenu raionMenu = new RaionMenu(id);
            // The mirror of MoveUp using the next position, with the same non-positive guard and
            // the same swap.
            int next_order = Base.GetNextOrder(Table, raionMenu.nID);

            if (next_order > 0)
            {
                int next_id = Base.GetID_by_Order(Table, next_order);
                RaionMenu raionMenu_next = new RaionMenu(next_id);

                // Сменяме позициите
                Base.SetOrder(raionMenu.nID, raionMenu_next.NORDER, Table);
                Base.SetOrder(raionMenu_next.nID, raionMenu.NORDER, Table);
            }
        }
        #endregion Static
	}
}
