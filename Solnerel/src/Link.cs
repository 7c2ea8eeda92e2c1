/*
 * Keeps a list of links in the LINKS table, each with titles in three languages, a URL and a sort
 * position. An instance loads by NID in its constructor and saves by deleting its old row and then
 * inserting the current values. Load, Del, Save and Delete catch exceptions and report failure as
 * false. A row saved without a position gets one from Base.GetNextOrderID, and MoveUp and MoveDown
 * swap NORDER with the neighbouring row through the Base helpers.
 */
using System.Web.UI;

namespace Solnerel
{
	/// <summary>
	/// Summary description for Link.
	/// </summary>
	public class Link
	{
        #region Property
        private int m_id = 0;
        private string m_title = string.Empty;
        private string m_titleen = string.Empty;
        private string m_titleru = string.Empty;
        private string m_link = string.Empty;
        private int m_order = 0;
		#endregion Property

		#region Public property
		public int nID
		{
			get { return m_id; }
			set { m_id = value; }
		}
		public string SZTITLE
		{
			get { return m_title;}
			set { m_title = value;}
		}

		public string SZTITLEEN
		{
			get { return m_titleen;}
			set { m_titleen = value;}
		}

		public string SZTITLERU
		{
			get { return m_titleru;}
			set { m_titleru = value;}
		}

		public string SZLINK
		{
			get { return m_link;}
			set { m_link =value;}
		}

		public int NORDER
		{
			get { return m_order;}
			set { m_order = value;}
		}

		#endregion Public property
		
        public Link()
        {
            // A new link gets its key from Nomekl.Get_Next_ID and is stored only when Save runs.
            nID = Nomekl.Get_Next_ID();
        }

        public Link(int id)
        {
            if (id > 0)
            {
                nID = id;
                // The result of Load is ignored here, so after a failed load nID keeps the
                // requested id and any field not yet read stays at its default.
                Load();
            }
            else
            {
                nID = Nomekl.Get_Next_ID();
            }
        }

        #region Load, Save, Del
        /// <summary>
        /// Returns true only after all five columns have been read; any exception leaves the result
        /// false and is not passed on.
        /// </summary>
        private bool Load()
		{
            bool result = false;
            try
            {
                SqlDataSet dsData;
                SqlQuery sql = new SqlQuery();
				string sql_text = @"select SZTITLE, SZTITLEEN, SZTITLERU, SZLINK, NORDER from LINKS where NID = @nID";
                sql.AddParameter("@nID", nID);
                dsData = sql.ExecDs(sql_text);
                SZTITLE = (string)dsData["SZTITLE"];
				SZTITLEEN = (string)dsData["SZTITLEEN"];
				SZTITLERU = (string)dsData["SZTITLERU"];
                SZLINK = (string)dsData["SZLINK"];
                NORDER = (int)dsData["NORDER"];
                result = true;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Returns false instead of throwing when the delete fails.
        /// </summary>
        private bool Del()
		{
			bool result = false;
			SqlQuery sql = new SqlQuery();
			sql.AddParameter("@NID", nID);
			string sql_text = @" delete from LINKS where NID = @NID";
			try
			{
				sql.Exec(sql_text);
				result = true;
			}
			catch
			{
			}
			return result;
        }

        public bool Save()
		{
            bool result = false;

            SqlQuery sql = new SqlQuery();

            // A position of 0 means none has been assigned yet, so one is requested from
            // Base.GetNextOrderID.
            if (NORDER == 0)
            {
                NORDER = Base.GetNextOrderID(Table, string.Empty, 0);
            }

            sql.AddParameter("@NID", nID);
			sql.AddParameterString("@SZTITLE1", SZTITLE);
			sql.AddParameterString("@SZTITLE2", SZTITLEEN);
			sql.AddParameterString("@SZTITLE3", SZTITLERU);
            sql.AddParameterString("@SZLINK", SZLINK);
            sql.AddParameter("@ORDER", NORDER);
            
            string sql_text = @" insert into LINKS " +
                              @" (NID, SZTITLE, SZTITLEEN, SZTITLERU, SZLINK,NORDER) " +
                              @" values " +
                              @" (@NID,@SZTITLE1,@SZTITLE2,@SZTITLE3,@SZLINK,@ORDER)";
			
            // The old row is deleted in the insert's transaction, so a failed insert keeps it.
            sql.BeginTran();
            Del();
			try
			{
				sql.Exec(sql_text);
				// True is returned only when the insert and the commit both complete; an exception
				// from either is swallowed and Save returns false.
				sql.CommitTran();
				result = true;
			}
			catch
			{
			}
            
            return result;
        }
        #endregion Load, Save, Del

        #region Static
        /// <summary>
        /// An id of 0 or less returns false without touching the database. Otherwise the record is
        /// loaded only to get an instance whose Del can run.
        /// </summary>
        public static bool Delete(int id)
        {
            bool result = false;
            try
            {
                if (id > 0)
                {
                    Link obj = new Link(id);
                    result = obj.Del();
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Returns every link sorted by norder, the position that MoveUp and MoveDown change.
        /// </summary>
        public static SqlDataSet LinksList()
        {
            SqlQuery obj = new SqlQuery();
            string sql_text = @" select L.*" +
                              @" from Links L order by norder";
            return obj.ExecDs(sql_text);
        }
        
        #region Public properties
        /// <summary>
        /// Name of the query-string key that carries a link's NID.
        /// </summary>
        public static string Request_ID_Link
		{
			get { return "id"; }
        }

		/// <summary>
		/// Table name passed to the Base order and lookup helpers.
		/// </summary>
		private static string Table
		{
			get { return "Links"; }
		}

		public static string Page
		{
			get { return "Links.aspx"; }
		}

		#endregion Public properties
		
        #region Constructs
        /// <summary>
        /// Премества записа нагоре в списъка
        /// </summary>
        /// <param name="id">NID на записа</param>
        public static void MoveUp(int id)
        {
            Link obj = new Link(id);

            // Base supplies the position before this record; a non-positive result leaves the
            // order unchanged.
            int prev_order = Base.GetPrevOrder(Table, string.Empty, obj.nID, 0);

            if (prev_order > 0)
            {
                int prev_id = Base.GetID_by_Order(Table, string.Empty, prev_order, 0);
                // Both positions are read before either write, so the two SetOrder calls swap
                // them: with this record at 5 and the previous one at 3, they become 3 and 5.
                Link prev_obj = new Link(prev_id);

                // Сменяме позициите
                Base.SetOrder(obj.nID, prev_obj.NORDER, Table);
                Base.SetOrder(prev_obj.nID, obj.NORDER, Table);
            }
        }

        /// <summary>
        /// Премества записа надолу в списъка
        /// </summary>
        /// <param name="id">NID на записа</param>
        public static void MoveDown(int id)
        {
            Link obj = new Link(id);
            // The mirror of MoveUp: a non-positive next position leaves the order unchanged, and
            // otherwise the two positions are swapped the same way.
            int next_order = Base.GetNextOrder(Table, string.Empty, obj.nID, 0);

            if (next_order > 0)
            {
                int next_id = Base.GetID_by_Order(Table, string.Empty, next_order, 0);
                Link next_obj = new Link(next_id);

                // Сменяме позициите
                Base.SetOrder(obj.nID, next_obj.NORDER, Table);
                Base.SetOrder(next_obj.nID, obj.NORDER, Table);
            }
        }
        #endregion Constructs

		#endregion Static
	}
}
