/*
 * Maps a row of the Message table to an object whose body text lives in a separate cRTF object
 * that shares the message's id. Construction loads or allocates the id and then builds the cRTF
 * for it. Save deletes the row and its text, inserts the row and saves the text again. Messages
 * form one flat list ordered by NORDER, which MoveUp and MoveDown rearrange by swapping order
 * values with a neighbour.
 */
using System.Web;

using System.Web.UI.WebControls;

namespace Solnerel
{
	/// <summary>
	/// Summary description for OurMessage.
	/// </summary>
	public class OurMessage
	{
        public const string Page = "Messages.aspx";
        public const string PageMessage = "Message.aspx";
        
        #region Members

		private int m_id = 0;
		private string m_name = string.Empty;
        /// <summary>
        /// Body text holder keyed by the same id. Each constructor creates it only after nID is
        /// settled, and TEXT forwards to it.
        /// </summary>
        private cRTF m_text = null;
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

        public string TEXT
        {
            get { return m_text.SZTEXT; }
            set { m_text.SZTEXT = value; }
        }

	    public int  NORDER  
		{
			get { return m_order; }
			set { m_order = value; }
		}         
        
		#endregion

        public OurMessage()
		{
			nID = Nomekl.Get_Next_ID();

            m_text = new cRTF(nID);
		}

		/// <summary>
		/// Ids of zero or below get a fresh id instead of being loaded. Load reads only the name
		/// and the order; the text comes from the cRTF built below.
		/// </summary>
		public OurMessage(int id)
		{
            if (id > 0)
            {
                nID = id;
                Load();
            }
            else
                nID = Nomekl.Get_Next_ID();

            m_text = new cRTF(nID);
		}

		private bool Load()
		{
			bool bRet = false;

			try
			{
				SqlDataSet ds;
				SqlQuery sds = new SqlQuery();
				string sq = "select SZNAME, NORDER from Message where NID = @nID";

				sds.AddParameter("@nID", nID);

				ds = sds.ExecDs(sq);

				SZNAME = (string)ds["SZNAME"];
                NORDER = (int)ds["NORDER"];

				bRet = true;
			}
			catch { }

			return bRet;
		}

		private bool Del()
		{
            // The text is deleted only if the row deletion reports success, and the result is
            // false if either step fails.
            bool bRet = Base.Del(Table, nID);

            if(bRet)
                bRet = cRTF.Delete(nID);

            return bRet;
		}

		public bool Save()
		{
			bool bRet = false;

			SqlQuery sds = new SqlQuery();

            // Messages have no grouping column, so the empty field name and group 0 are passed,
            // the same pair that MoveUp and MoveDown use.
            if (NORDER == 0)
                NORDER = Base.GetNextOrderID(Table, Field_ID_GROUP, 0);

			//Id
			sds.AddParameter("@NID", nID);
			sds.AddParameterString("@SZNAME1", SZNAME);
			sds.AddParameter("@NORDER", NORDER);

			string sv = " insert into Message " +
				" (NID, SZNAME, DDATE, NORDER) \n values \n" +
				" (@NID, @SZNAME1, current_timestamp,@NORDER)";

			// The old row and its text are deleted in the insert's transaction, so a failed insert
			// keeps both.
			sds.BeginTran();
			Del();//Delete old data
			try
			{
				sds.Exec(sv);
                // The text is saved after the row insert and before the commit. An exception from
                // either step skips the commit, and Save returns false.
                m_text.Save();
				sds.CommitTran();
				bRet = true;
			}
			catch { }

			return bRet;
		}

        //static methods

        public static bool Delete(int id)
        {
            bool bRet = false;

            if (id > 0)
                bRet = Base.Del(Table, id);

            return bRet;
        }

        public static SqlDataSet MessageList()
        {
            SqlDataSet ds;
			SqlQuery sds = new SqlQuery();
			string sq = " select P.nID, P.SZNAME  from Message P ";

            sq += " order by nOrder ";
            ds = sds.ExecDs(sq);

            return ds;
        }

        public static void MoveUp(int id)
        {
            OurMessage f = new OurMessage(id);

            // A positive value is the order of the previous message. The two messages then swap
            // order values read before either write, so orders 3 and 2 become 2 and 3.
            int currorder = Base.GetPrevOrder(OurMessage.Table, OurMessage.Field_ID_GROUP, f.nID, 0);

            if (currorder > 0)
            {
                int previd = Base.GetID_by_Order(OurMessage.Table, OurMessage.Field_ID_GROUP, currorder, 0);

                OurMessage prev = new OurMessage(previd);

                Base.SetOrder( f.nID, prev.NORDER, OurMessage.Table);
                Base.SetOrder( prev.nID, f.NORDER, OurMessage.Table);
            }

        }

        public static void MoveDown(int id)
        {
            OurMessage f = new OurMessage(id);

            int currorder = Base.GetNextOrder( OurMessage.Table, OurMessage.Field_ID_GROUP, f.nID, 0);

            if (currorder > 0)
            {
                int downid = Base.GetID_by_Order(OurMessage.Table, OurMessage.Field_ID_GROUP, currorder, 0);

                OurMessage next = new OurMessage(downid);

                Base.SetOrder(f.nID, next.NORDER, OurMessage.Table);
                Base.SetOrder(next.nID, f.NORDER, OurMessage.Table);
            }
        }
        #region Statics
        
        /// <summary>
        /// Query-string key under which pages pass a message id.
        /// </summary>
        public static string Request_ID_Message
        {
            get { return "id"; }
        }

        private static string Table
        {
            get { return "Message"; }
        }

        private static string Field_ID_GROUP
        {
            get { return string.Empty; }
        }

        #endregion
    }
}
