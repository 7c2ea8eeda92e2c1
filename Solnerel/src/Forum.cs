/*
 * Maps one row of the Forum table, a topic inside a group, to an object, and offers static queries
 * that list groups, topics and counts. A topic is loaded by id through the constructor, edited
 * through its properties and written back with Save, which deletes the row with the same id and
 * inserts it again. Topics are ordered inside their group by NORDER, and MoveUp and MoveDown swap
 * that value with a neighbouring topic. Table and Field_ID_GROUP are the names handed to the
 * shared Base helpers.
 */
using System.Web;

using System.Web.UI.WebControls;

namespace Solnerel
{
	/// <summary>
	/// Summary description for Forum.
	/// </summary>
	public class Forum
	{
        public const string Page = "Forums.aspx";
        public const string PageGroup = "ForumGroup.aspx";
        public const string PageGroups = "ForumGroups.aspx";
		public const string PageTheme = "ForumTheme.aspx";

		public Forum()
		{
			// A new object takes a fresh id from Nomekl at once, so Save inserts it as a new row.
			nID = Nomekl.Get_Next_ID();
		}

		public Forum(int id)
		{
            // Ids of zero or below are treated as a new topic and get a fresh id. The result of
            // Load is not checked, so an id with no row keeps the default field values.
            if (id > 0)
            {
                nID = id;
                Load();
            }
            else
                nID = Nomekl.Get_Next_ID();
		}

		/// <summary>
		/// Returns false when the query or any cast throws. Fields assigned before the failure keep
		/// their new values.
		/// </summary>
		private bool Load()
		{
			bool bRet = false;

			try
			{
				SqlDataSet ds;
				SqlQuery sds = new SqlQuery();
				string sq = "select NID_GROUP, SZNAME, SZTEXT, NORDER from Forum where NID = @nID";

				sds.AddParameter("@nID", nID);

				ds = sds.ExecDs(sq);

				nID_Group = (int)ds["NID_GROUP"];
				SZNAME = (string)ds["SZNAME"];
				SZTEXT = (string)ds["SZTEXT"];
                NORDER = (int)ds["NORDER"];

				bRet = true;
			}
			catch { }

			return bRet;
		}

		private bool Del()
		{
			return Base.Del(Table, nID);
		}

		public bool Save()
		{
			bool bRet = false;

			SqlQuery sds = new SqlQuery();

            // An order of 0 means the topic has not been placed yet, so it gets the next order
            // value Base computes for its own group.
            if (NORDER == 0)
                NORDER = Base.GetNextOrderID(Table, Field_ID_GROUP, nID_Group);

			//Id
			sds.AddParameter("@NID", nID);
			sds.AddParameter("@NGROUP", nID_Group);
			sds.AddParameterString("@SZNAME1", SZNAME);
			sds.AddParameterString("@SZTEXT1", SZTEXT);
			sds.AddParameter("@NORDER", NORDER);

			string sv = " insert into Forum " +
				" (NID,  NID_GROUP, SZNAME, SZTEXT, DDATE, NORDER) \n values \n" +
				" (@NID, @NGROUP,   @SZNAME1, @SZTEXT1, current_timestamp,@NORDER)";

			// Save is a delete followed by insert in one transaction, so an existing row is
			// replaced and DDATE is reset to now, and a failed insert keeps the old row.
			sds.BeginTran();
			Del();//Delete old data
			// Any exception from the insert or the commit is swallowed and shows only as a false
			// result.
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

            if (id > 0)
                bRet = Base.Del(Table, id);

            return bRet;
        }

        public static SqlDataSet ForumTemi(int id_group)
        {
            SqlDataSet ds;
			SqlQuery sds = new SqlQuery();
			// Every row carries a constant NCANDEL of 0. With id_group 0, all topics come back
			// sorted by group and then by order; with id_group 5, only the topics of group 5 come
			// back, sorted by order.
			string sq = " select P.nID, P.SZNAME, 0 as NCANDEL  from Forum P ";

            if (id_group > 0)
            {
                sq += " where nID_Group = @GROUP";
                sds.AddParameter("@GROUP", id_group);
            }

            sq += " order by nID_Group, nOrder ";
            ds = sds.ExecDs(sq);

            return ds;
        }

        public static SqlDataSet ForumGroups()
        {
            SqlDataSet ds;
            SqlQuery sds = new SqlQuery();
            // Groups are read from the Nomenklatura table, not from Forum. NCOUNT_TEMI is the
            // number of topics in each group and is 0 for a group with none.
            string sq = " select N.NID, N.SZNAME AS SZGROUPNAME,  (select count(*) from FORUM F1 where F1.NID_GROUP = N.NID) as NCOUNT_TEMI  from Nomenklatura N "
                + " order by N.nOrder ";
    
            ds = sds.ExecDs(sq);

            return ds;
        }

        public static SqlDataSet ForumGroupThemas(int id_group)
        {
            SqlDataSet ds;
            SqlQuery sds = new SqlQuery();
            // NCOUNT_VISITORS is the number of ForumVisitors rows posted to each topic of the
            // group.
            string sq = " select F.NID, F.SZNAME AS SZTHEMANAME,  (select count(*) from FORUMVISITORS FV where FV.NID_FORUM = F.NID) as NCOUNT_VISITORS  from Forum F "
                          + " where F.NID_GROUP = @GROUP order by F.nOrder ";

            sds.AddParameter("@GROUP", id_group);

            ds = sds.ExecDs(sq);

            return ds;
        }

        public static void MoveUp(int id)
        {
            Forum f = new Forum(id);

            // A value above 0 is the order of the topic just before this one in the same group.
            // Otherwise the topic is left where it is.
            int currorder = Base.GetPrevOrder(Forum.Table, Forum.Field_ID_GROUP, f.nID, f.nID_Group);

            if (currorder > 0)
            {
                int previd = Base.GetID_by_Order(Forum.Table, Forum.Field_ID_GROUP, currorder, f.nID_Group);

                Forum prev = new Forum(previd);

                // The swap uses values read before either write: with this topic at 3 and the
                // previous one at 2, this topic becomes 2 and the previous one becomes 3.
                Base.SetOrder( f.nID, prev.NORDER, Forum.Table);
                Base.SetOrder( prev.nID, f.NORDER, Forum.Table);
            }

        }

        public static void MoveDown(int id)
        {
            Forum f = new Forum(id);

            // This mirrors MoveUp: a positive value is the order of the next topic in the group,
            // and the two orders are swapped.
            int currorder = Base.GetNextOrder( Forum.Table, Forum.Field_ID_GROUP, f.nID, f.nID_Group);

            if (currorder > 0)
            {
                int downid = Base.GetID_by_Order(Forum.Table, Forum.Field_ID_GROUP, currorder, f.nID_Group);

                Forum next = new Forum(downid);

                Base.SetOrder(f.nID, next.NORDER, Forum.Table);
                Base.SetOrder(next.nID, f.NORDER, Forum.Table);
            }
        } 

        #region Members

		private int m_id = 0;
		private int m_id_group = 0;
		private string m_name = string.Empty;
		private string m_text = string.Empty;
        private int m_order = 0;

		public int nID
		{
			get { return m_id; }			
			set { m_id = value; }
		}
        
		public int nID_Group
		{
			get { return m_id_group; }			
			set { m_id_group = value; }
		}

		public string SZNAME
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public string SZTEXT
		{
			get { return m_text; }
			set { m_text = value; }
		}

	    public int  NORDER  
		{
			get { return m_order; }
			set { m_order = value; }
		}         

        #endregion

        #region Statics
        public static string Request_ID_Forum
        {
            get { return "id"; }
        }

        /// <summary>
        /// Table and grouping column passed to Base, so that deletes and order lookups stay in
        /// Forum and within one group.
        /// </summary>
        private static string Table
        {
            get { return "Forum"; }
        }

        private static string Field_ID_GROUP
        {
            get { return "NID_GROUP"; }
        }
        #endregion
	}
}
