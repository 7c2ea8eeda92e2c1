/*
 * Represents a post in a forum topic, stored as a row of ForumVisitors and linked to the topic by
 * NID_FORUM. Save deletes any row with the same id, numbers the post one past the highest NNUM
 * already in its topic and inserts it. ForumVisitors lists posts in that number order.
 */
using System.Web;
using System.Data;

using System.Web.UI.WebControls;

namespace Solnerel
{
	/// <summary>
	/// Summary description for ForumVisitor.
	/// </summary>
	public class ForumVisitor
	{
		public ForumVisitor()
		{
			// A new post takes a fresh id from Nomekl straight away; no constructor loads an
			// existing post.
			nID = Nomekl.Get_Next_ID();
		}

		private bool Del()
		{
			return Base.Del(Table, nID);
		}

        //statics methods

        private static int GetNextOrderID( int id_forum)
        {
            // If anything throws, the increment is skipped and 0 is returned. When the topic's
            // posts are numbered up to 4, the result is 5.
            int nRet = 0;

            try
            {
                SqlDataSet ds;
                SqlQuery sds = new SqlQuery();
                string sq = " select Max(NNUM) as NNUM "
                                + " from " + ForumVisitor.Table + " where NID_FORUM = @MAIN";

                sds.AddParameter("@MAIN", id_forum);

                ds = sds.ExecDs(sq);

                if (ds.Tables[0].Rows.Count > 0)
                    nRet = (int)ds.GetFieldValue("NNUM", 0);

                nRet++;
            }
            catch { }

            return nRet;
        }

		public bool Save()
		{
			bool bRet = false;

			SqlQuery sds = new SqlQuery();
			// Replaces any existing row with this id before inserting, in one transaction, so a
			// failed insert keeps the old row.
			sds.BeginTran();
			Del();//Delete old data

            // Numbering runs after Del, so once the old row is gone, re-saving the topic's
            // highest-numbered post keeps its number, while any other post moves to the end. A 0
            // from a failed lookup becomes 1.
            int nOrder = ForumVisitor.GetNextOrderID( nID_Forum);
            if (nOrder == 0)
                nOrder++;

            NNUM = nOrder;

			//Id
			sds.AddParameter("@NID", nID);
			sds.AddParameter("@NFORUM", nID_Forum);
			sds.AddParameterString("@SZNAME1", SZVISITORNAME);
			sds.AddParameterString("@SZTEXT1", SZTEXT);
            sds.AddParameter("@NNUM", NNUM);

			string sv = " insert into ForumVisitors " +
				" (NID,  NID_FORUM, SZVISITORNAME, SZTEXT, DDATE, NNUM) \n values \n" +
                " (@NID, @NFORUM,  @SZNAME1, @SZTEXT1, current_timestamp,@NNUM)";

			// Errors from the insert or the commit are swallowed and show only as a false result.
			try
			{
				sds.Exec(sv);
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

            // Ids of zero or below are ignored, and the method returns false.
            if (id > 0)
                bRet = Base.Del(Table, id);

            return bRet;
        }

        public static SqlDataSet ForumVisitors(int id_forum)
        {
            SqlDataSet ds;
            SqlQuery sds = new SqlQuery();
            string sq = " select P.nID, P.SZTEXT, P.SZVISITORNAME, P.DDATE, P.NNUM " +
                        "  from ForumVisitors P ";

            // With id_forum 0, every post is returned, grouped by topic and then ordered by
            // number.
            if (id_forum > 0)
            {
                sq += " where P.nID_Forum = @FORUM";
                sds.AddParameter("@FORUM", id_forum);
            }
                
            sq += " order by nID_Forum, nNUM ";

            ds = sds.ExecDs(sq);

            return ds;
        }

		#region Members

		private int m_id = 0;
		private int m_id_forum = 0;
		private string m_visitorname = string.Empty;
		private string m_text = string.Empty;
        private int m_num = 0;

		public int nID
		{
			get { return m_id; }			
			set { m_id = value; }
		}

		public int nID_Forum
		{
			get { return m_id_forum; }			
			set { m_id_forum = value; }
		}

		public string SZVISITORNAME
		{
			get { return m_visitorname; }
			set { m_visitorname = value; }
		}

		public string SZTEXT
		{
			get { return m_text; }
			set { m_text = value; }
		}

        public int NNUM
        {
            get { return m_num; }
            set { m_num = value; }
        }
		#endregion

        #region static props

        //properties
        private static string Table
        {
            get { return "ForumVisitors"; }
        }

        /// <summary>
        /// Name of the column that ties a post to its topic.
        /// </summary>
        private static string Field_ID_GROUP
        {
            get { return "NID_FORUM"; }
        }

        #endregion
	}
}
