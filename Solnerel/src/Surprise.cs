/*
 * Manages surprise items in the Surprise table, each with names in three languages, a file on
 * disk, a type taken from the file's extension and a sort position. Save writes any newly posted
 * file to disk and records its path; when no file is posted it keeps the stored path and type. It
 * then replaces the row. Delete removes both the file and the row, GetRandom picks one item
 * uniformly from Surprises, and MoveUp and MoveDown swap NORDER with a neighbour.
 */
using System;
using System.Data;
using System.Web.UI;
using System.IO;

namespace Solnerel
{
	/// <summary>
	/// Summary description for Surprise.
	/// </summary>
	public class Surprise
	{
        public const string Page = "Surprise.aspx";

        #region Property
        private int m_id = 0;
        private string m_name = string.Empty;
		private string m_nameen = string.Empty;
		private string m_nameru = string.Empty;
		private int m_type = 0;
        /// <summary>
        /// The posted file from the form. Save reads its FileName without a null check, so it has
        /// to be set before Save is called.
        /// </summary>
        private System.Web.HttpPostedFile m_file = null;
        /// <summary>
        /// The stored file path is filled only by Load from SZPATH and is exposed read-only through
        /// SZFILENAME.
        /// </summary>
        private string m_file_name = string.Empty;
        private int m_order = 0;
        #endregion Property

        #region Public property
        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }
        public string SZNAME
		{
			get { return m_name;}
			set { m_name = value;}
        }

		public string SZNAMEEN
		{
			get { return m_nameen;}
			set { m_nameen = value;}
        }
		
        public string SZNAMERU
		{
			get { return m_nameru;}
			set { m_nameru = value;}
        }

		public int TypeSurprise
		{
			get { return m_type; }
			set { m_type = value; }
        }
		
        public System.Web.HttpPostedFile SZFILE
		{
			get { return m_file;}
			set { m_file = value;}
        }

        public string SZFILENAME
		{
			get { return m_file_name;}
        }

        public int NORDER
        {
            get { return m_order; }
            set { m_order = value; }
        }

        #endregion Public property
        
        public Surprise()
        {
            nID = Nomekl.Get_Next_ID();
        }

        public Surprise(int id)
        {
            if (id > 0)
            {
                nID = id;
                // The bool that Load returns is ignored, so after a failed load the fields keep
                // their defaults and SZFILENAME stays empty.
                Load();
            }
            else
            {
                nID = Nomekl.Get_Next_ID();
            }
        }

        #region Load, Save, Del
        /// <summary>
        /// Returns true only after every column has been read; exceptions are swallowed and give
        /// false.
        /// </summary>
        private bool Load()
		{
            bool result = false;
            try
            {
                SqlDataSet dsData;
                SqlQuery sql = new SqlQuery();
				string sql_text = @"select SZNAME, SZNAMEEN, SZNAMERU, NTYPE,
                                      SZPATH, NORDER from Surprise where NID = @nID";
                sql.AddParameter("@nID", nID);
                dsData = sql.ExecDs(sql_text);
                SZNAME = (string)dsData["SZNAME"];
				SZNAMEEN = (string)dsData["SZNAMEEN"];
				SZNAMERU = (string)dsData["SZNAMERU"];
                TypeSurprise = (int)dsData["NTYPE"];
                m_file_name = (string)dsData["SZPATH"];
                NORDER = (int)dsData["NORDER"];
                result = true;
            }
            catch
            {
            }
            return result;
        }

        private bool Del()
		{
			// Base.Del removes the row by table name and NID; the file on disk is left in place.
			return Base.Del(Table, nID);
        }

        public bool Save()
		{
            bool result = false;

            SqlQuery sql = new SqlQuery();            
            // Reloads the stored row so that its path and type can be kept when no new file is
            // posted.
            Surprise obj = new Surprise(this.nID);
            if (NORDER == 0)
            {
                NORDER = Base.GetNextOrderID(Table);
            }

            sql.AddParameter("@NID", this.nID);
			sql.AddParameterString("@SZNAME1", this.SZNAME);
            sql.AddParameterString("@SZNAME2", this.SZNAMEEN);
            sql.AddParameterString("@SZNAME3", this.SZNAMERU);

            if (SZFILE.FileName != string.Empty)
            {
                // Type 0 is set when the name ends in .JPG in any letter case, and 1 otherwise.
                // For photo.jpg, of length 9, IndexOf gives 5, which equals 9 - 4. For clip.png,
                // IndexOf gives -1.
                if (SZFILE.FileName.ToUpper().IndexOf(".JPG") == SZFILE.FileName.Length - 4)
                {
                    TypeSurprise = 0;
                }
                else
                {
                    TypeSurprise = 1;
                }
                // Path.GetFileName keeps only the bare name of the client's file, so any directory
                // part is dropped before the name is joined to the storage folder.
                string filename = "d:\\Site_Data\\Melvotra\\Surprise\\" + Path.GetFileName(SZFILE.FileName);
                sql.AddParameterString("@PATH", filename);
                SZFILE.SaveAs(filename);
            }
            else
            {
                // With no new upload, both the type and the path are copied from the stored row,
                // so a re-save keeps the existing file.
                TypeSurprise = obj.TypeSurprise;
                sql.AddParameterString("@PATH", obj.SZFILENAME);
            }
            sql.AddParameter("@NTYPE", this.TypeSurprise);
			sql.AddParameter("@NORDER", NORDER);
            
            string sql_text = @" insert into Surprise " +
                              @" (NID,  SZNAME, SZNAMEEN, SZNAMERU, NTYPE, SZPATH, NORDER) " +
                              @" values " +
                              @" (@NID, @SZNAME1,@SZNAME2,@SZNAME3, @NTYPE, @PATH, @NORDER)";
            // The old row is deleted in the insert's transaction, so a failed insert keeps it.
            sql.BeginTran();
            Del();
            try
            {
                sql.Exec(sql_text);
                sql.CommitTran();
                result = true;
            }
            catch
            {
            }
            // True only when the insert and the commit both complete; exceptions are swallowed.
            return result;
        }
        #endregion Load, Save, Del

        #region Static
        /// <summary>
        /// Removes the file first, and only when a path is stored and the file exists. It then
        /// deletes the row and returns Base.Del's result, or false for an id of 0 or less.
        /// </summary>
        public static bool Delete( int id)
        {
            bool result = false;
            if (id > 0)
            {
                Surprise obj = new Surprise(id);
                if (obj.SZFILENAME != string.Empty && File.Exists(obj.SZFILENAME))
                {
                    File.Delete(obj.SZFILENAME);
                }
                result = Base.Del(Surprise.Table, id);
            }
            return result;
        }

        /// <summary>
        /// Returns NID, name, type and path for all items, sorted by nOrder.
        /// </summary>
        public static SqlDataSet Surprises(string lang)
        {
            SqlDataSet ds;
            SqlQuery sql = new SqlQuery();
            string szname = "SZNAME";
            string sql_text = @" select S.nID, S." + szname + @" as SZNAME, NTYPE, SZPATH " +
                              @" from Surprise S " +
                              @" order by S.nOrder ";
            ds = sql.ExecDs(sql_text);
            return ds;
        }

        /// <summary>
        /// A surprise picked at random, or null when there is none.
        /// </summary>
        public static Surprise GetRandom()
        {
            SqlDataSet ds = Surprises("BG");
            // An empty table gives null, which callers have to handle.
            if (ds.RecordsCount == 0)
                return null;
            Random rnd = new Random();
            // Random.Next(n) returns a value from 0 to n-1, so position always points at an
            // existing row. The chosen item is then reloaded in full by its NID.
            int position = rnd.Next(ds.RecordsCount);
            DataRow dr = ds.Tables[0].Rows[position];
            return new Surprise((int)dr["NID"]);
        }
        
        #region Public properties
        
		/// <summary>
		/// Name of the query-string key that carries a surprise's NID.
		/// </summary>
		public static string Request_ID_Surprise
		{
			get { return "id"; }
        }

		public static string Table
		{
			get { return "Surprise"; }
        }

		#endregion Public properties
		
        #region Constructs
        /// <summary>
        /// Премества записа нагоре в списъка
        /// </summary>
        /// <param name="id">NID на записа</param>
        public static void MoveUp(int id)
        {
            Surprise obj = new Surprise(id);
            // Base supplies the position before this item; a non-positive result leaves the order
            // unchanged.
            int prev_order = Base.GetPrevOrder(Surprise.Table, obj.nID);
            
            if (prev_order > 0)
            {
                int prev_id = Base.GetID_by_Order(Surprise.Table, prev_order);
                Surprise prev_obj = new Surprise(prev_id);
                
                // Сменяме позициите
                Base.SetOrder(obj.nID, prev_obj.NORDER, Surprise.Table);
                // Both positions were read before the first write, so the two calls swap them:
                // positions 2 and 1 become 1 and 2.
                Base.SetOrder(prev_obj.nID, obj.NORDER, Surprise.Table);
            }
        }

        /// <summary>
        /// Премества записа надолу в списъка
        /// </summary>
        /// <param name="id">NID на записа</param>
        public static void MoveDown(int id)
        {
            Surprise obj = new Surprise(id);
            // The mirror of MoveUp using the next position, with the same guard and the same swap.
            int next_order = Base.GetNextOrder(Surprise.Table, obj.nID);
            
            if (next_order > 0)
            {
                int next_id = Base.GetID_by_Order(Surprise.Table, next_order);
                Surprise next_obj = new Surprise(next_id);
                
                // Сменяме позициите
                Base.SetOrder(obj.nID, next_obj.NORDER, Surprise.Table);
                Base.SetOrder(next_obj.nID, obj.NORDER, Surprise.Table);
            }
        }
        #endregion Constructs
		#endregion Static
	}
}
