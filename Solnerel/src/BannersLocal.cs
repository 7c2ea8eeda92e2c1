/*
 * Represents one row of BANNERS_Local. A positive id loads that row, and any other id takes a
 * fresh one from Nomekl.Get_Next_ID. Save replaces the row by deleting and then inserting it
 * inside one transaction on a single SqlQuery. Delete loads the banner first to learn its type,
 * removes the file for type 0, then removes the row. BannerUrl renders one object's HTML in C#,
 * and BannersLocalList renders the same markup for every row in SQL.
 */
using System;
using System.Web.UI.WebControls;
using Solnerel;

namespace Solnerel
{
    public class BannersLocal
    {
        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }
        public string SZTEXT
        {
            get { return m_text; }
            set { m_text = value; }
        }
        public string SZDESC
        {
            get { return m_desc; }
            set { m_desc = value; }
        }
        public int NTYPE
        {
            get { return m_type; }
            set { m_type = value; }
        }
        
        /// <summary>
        /// Type 1 banners hold their own HTML; any other type holds a file name that is joined to
        /// url_pic as an image.
        /// </summary>
        public string BannerUrl(string url_pic)
        {
            if (this.NTYPE == 1)
            {
                return this.SZTEXT;
            }
            else
            {
                // For example, url_pic "pics/" and SZTEXT "a.gif" give <img src='pics/a.gif'
                // border='0' />.
                return "<img src='" + url_pic + this.SZTEXT + "' border='0' />";
            }
        }

        private int m_id = 0;
        private string m_text = string.Empty;
        private string m_desc = string.Empty;
        /// <summary>
        /// The type defaults to 1, so a new banner is treated as HTML until NTYPE is changed.
        /// </summary>
        private int m_type = 1;

        public BannersLocal()
        {
            this.nID = Nomekl.Get_Next_ID();
        }
        public BannersLocal(int id)
        {
            if (id > 0)
            {
                this.nID = id;
                // Load has no error handling, so any exception from the query or the casts leaves
                // the constructor.
                Load();
            }
            else
            {
                this.nID = Nomekl.Get_Next_ID();
            }

        }
        private void Load()
        {
            SqlQuery sql = new SqlQuery();
            string cmdText = "select SZTEXT, SZDESC, NTYPE from BANNERS_Local where NID = @nID";
            sql.AddParameter("@nID", nID);
            SqlDataSet ds = sql.ExecDs(cmdText);
            this.SZTEXT = (string)ds["SZTEXT"];
            this.SZDESC = (string)ds["SZDESC"];
            this.NTYPE = (int)ds["NTYPE"];
        }

        /// <summary>
        /// The parameter is added to the caller's SqlQuery, so the delete runs on that query and,
        /// when called from Save, inside its transaction.
        /// </summary>
        private static void Del(SqlQuery sql, int id)
        {
            sql.AddParameter("@NID", id);
            string cmdText = " delete from BANNERS_Local where NID = @NID";
            sql.Exec(cmdText);
        }

        public void Save()
        {
            SqlQuery sql;
            string cmdText;
            using (sql = new SqlQuery())
            {
                sql.BeginTran();

                // Deleting first lets Save serve both new and existing ids; the insert then
                // recreates the row with the same id.
                Del(sql, this.nID);

                sql.AddParameter("@NID", this.nID);
                sql.AddParameterString("@TEXT", this.SZTEXT);
                sql.AddParameterString("@DESC", this.SZDESC);
                sql.AddParameter("@TYPE", this.NTYPE);
                cmdText = " insert into BANNERS_Local "
                         + " (NID,  SZTEXT, SZDESC, NTYPE) " +
                         " values "
                         + " (@NID, @TEXT,  @DESC,  @TYPE)";
                sql.Exec(cmdText);

                sql.CommitTran();
            }
        }
        /// <summary>
        /// The banner file is deleted before the row; if the file delete throws, the row stays. HTML
        /// banners (type 1) have no file.
        /// </summary>
        public static void Delete(int id)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                // For an id of zero or below, the banner gets a fresh id and the default type 1,
                // so the type check below fails and no file is removed.
                BannersLocal bl = new BannersLocal(id);
                string path = Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.banner_dir);

                if (bl.NTYPE == 0)
                    System.IO.File.Delete(path + bl.SZTEXT);
                Del(sql, id);
            }
        }

        /// <summary>
        /// Builds the banner HTML in SQL; only types 1 and 0 are handled, and any other type gives
        /// a null szText.
        /// </summary>
        public static SqlDataSet BannersLocalList(string url_pic)
        {
            SqlQuery sql = new SqlQuery();
            // Quotes in url_pic are doubled so it stays inside the SQL literal. A row with SZTEXT
            // "a.gif" then yields the same markup as BannerUrl does for type 0.
            string cmdText = @"select                                
                                case a.nType
                                  when 1 then a.sztext
                                  when 0 then '<img src=''" + (url_pic ?? string.Empty).Replace("'", "''") + @"' ||A.SZTEXT||''''||' border=''0'' />'  end as szText, 
                                  a.szDesc, a.nID, a.nType
                                  from BANNERS_LOCAL A ";



            return sql.ExecDs(cmdText);
        }
    }
}
