/*
 * Stores site banners in BANNERS_MAIN and renders the one whose turn it is at a given page slot.
 * GetBanner looks up the slot's pixel size in BannersSize, asks Banner for the next banner id at
 * that position and loads it through the id constructor. It then records the showing with Visit
 * and returns an img or object/embed snippet chosen by nType. Because Banner picks the banner
 * after the most recently visited one, each Visit row advances the rotation for that position.
 * Save and Delete write through SqlQuery, and TypeBanners supplies the type codes used by both the
 * admin list and the renderer.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
    /// <summary>
    /// Клас за работа с големията банери в сайта
    /// </summary>
    public class BannerSize
    {
        /// <summary>
        /// Slot number in the same numbering as BannersMain.nPosition; GetBanner finds an entry by
        /// list index position - 1, not by reading this field.
        /// </summary>
        public int position = 0;
        /// <summary>
        /// Width and height are written as the HTML width and height attributes of the rendered img
        /// or object, so they are pixel sizes.
        /// </summary>
        public int width = 0;
        public int height = 0;
        public BannerSize(int pos, int w, int h)
        {
            position = pos;
            width = w;
            height = h;
        }
    }

    public class BannersMain
    {
        public enum BannersType
        {
            Top_right_5 = 5
        }

        private int m_id = 0;
        /// <summary>
        /// Defaults apply to new banners: type 1, which TypeBanners lists as a jpg/jpeg picture,
        /// and position 1.
        /// </summary>
        private int m_type = 1;
        private int m_position = 1;
        private string m_url = string.Empty;
        private string m_file = string.Empty;
        private string m_desc = string.Empty;

        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }
        public int nType
        {
            get { return m_type; }
            set { m_type = value; }
        }
        public int nPosition
        {
            get { return m_position; }
            set { m_position = value; }
        }
        public string szURL
        {
            get { return m_url; }
            set { m_url = value; }
        }
        public string szFile
        {
            get { return m_file; }
            set { m_file = value; }
        }
        public string szDesc
        {
            get { return m_desc; }
            set { m_desc = value; }
        }

        /// <summary>
        /// A new banner gets its id from Nomekl.Get_Next_ID and nothing is read from the database;
        /// Save later inserts it under that id.
        /// </summary>
        public BannersMain()
        {
            nID = Nomekl.Get_Next_ID();
        }
        public BannersMain(int id)
        {
            // Only positive ids are loaded; zero or a negative id falls back to a fresh id, as in
            // the parameterless constructor.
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

        //зарежда данните
        private void Load()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                string sqlStr = @"select NID, NTYPE, NPOSITION, SZURL, SZFILE, SZDESC from BANNERS_MAIN where NID = @nID";
                sql.AddParameter("@nID", nID);
                SqlDataSet dtBanner = sql.ExecDs(sqlStr);
                // Fields are filled by direct casts, so the columns must hold int and string
                // values; NID is selected but not read back, because nID already holds the
                // requested id.
                m_type = (int)dtBanner["NTYPE"];
                nPosition = (int)dtBanner["NPOSITION"];
                szURL = (string)dtBanner["SZURL"];
                szFile = (string)dtBanner["SZFILE"];
                szDesc = (string)dtBanner["SZDESC"];
            }
        }

        //изтриване на данните
        private void Del(SqlQuery sql)
        {
            // Del uses the caller's SqlQuery, so it runs inside whatever transaction that query
            // has open; Save relies on this to make the delete and the insert one unit.
            sql.AddParameter("@NID", nID);//int
            string sqlStr = " delete from BANNERS_MAIN where NID = @NID";
            sql.Exec(sqlStr);
        }

        /// <summary>
        /// Записва данните за банера
        /// </summary>
        public void Save()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                // Save works as a replace: the old row with this nID is deleted and a fresh one
                // inserted in the same transaction, so it serves both new and edited banners and
                // commits only after both statements have run.
                sql.BeginTran();
                //изтриване на предишните данни
                Del(sql); 
                //записваме на нови
                sql.AddParameter("@ID", nID);//int
                sql.AddParameter("@TYPE", nType);//int
                sql.AddParameter("@POSITION", nPosition);//int
                sql.AddParameterString("@URL", szURL);//string
                sql.AddParameterString("@FILE", szFile);//string
                sql.AddParameterString("@DESC", szDesc);//string
                string sqlStr = @" insert into BANNERS_MAIN 
                                 (NID, NTYPE, NPOSITION, SZURL, SZFILE, SZDESC) 
                                values 
                                 (@ID, @TYPE, @POSITION, @URL, 
                                  @FILE,  @DESC)";
                sql.Exec(sqlStr);
                sql.CommitTran();


            }
        }

        /// <summary>
        /// Връща банер от зададената позиция
        /// </summary>
        public static BannersMain Banner(int position)
        {
            SqlDataSet dtBanner;
            using (SqlQuery sql = new SqlQuery())
            {
                // First branch: the lowest id at this position above the one most recently visited
                // there. Second branch: the lowest id at this position, as a wrap-around. Only the
                // first row returned is used, so the next banner is taken, or the first when the
                // last one was shown or none has been visited yet.
                string sqlStr = @"select min(bm.nID) as nID from Banners_Main bm 
                                   where bm.nid > (select bmv.nid_banner_main
                                                   from banners_main_visit bmv, banners_main bm2
                                                   where bmv.nid_banner_main = bm2.nid
                                                   and bm2.nposition = bm.nposition
                                                   and bmv.nid = (select max(bmv2.nID) 
                                                                  from Banners_Main_visit bmv2, banners_main bm3
                                                                  where bmv2.nid_banner_main = bm3.nid
                                                                  and bm3.nposition = bm.nposition))
                                   and bm.nposition = @POS
                                   having count(*) > 0
                                   union all
                                   select bm.nID from Banners_Main bm
                                   where bm.nid = (select min(nID)
                                                   from banners_main bm2
                                                   where bm2.nposition = bm.nposition)
                                   and bm.nposition = @POS";
                // Example: banners 10, 12 and 15 at position 1 with the last visit on 12 give rows
                // 15 and 10, so 15 is chosen. Once 15 is the last visited, having count(*) > 0
                // drops the empty min row and 10 is chosen.
                sql.AddParameter("@POS", position); 
                dtBanner = sql.ExecDs(sqlStr);
            }

            // No row means the position has no banners at all, so callers such as GetBanner must
            // handle the null result.
            if (dtBanner.RecordsCount>0)
            {
                return new BannersMain((int)dtBanner["nID"]);
            }
            else
            {
                return null;
            }
        }

        //извлича банерите
        public static SqlDataSet BannersMainList()
        {
            SqlDataSet dtBanners;
            using (SqlQuery sql = new SqlQuery())
            {
                string sqlStr = @"select NID, case NTYPE ";
                // Each TypeBanners item becomes a "when value then 'text'" branch, so the list
                // shows the type text instead of the code; an NTYPE with no matching item yields
                // null in szType. The item texts are embedded literally, so they must not contain
                // a single quote.
                foreach (ListItem li in TypeBanners)
                {
                    sqlStr = sqlStr + " when "+li.Value+" then '"+li.Text+"'";
                }

                // Rows come back ordered by position, so banners of one slot are listed together.
                sqlStr = sqlStr + @" end as szType, NPOSITION, SZURL, SZFILE, SZDESC from BANNERS_MAIN order by nPosition";

                dtBanners = sql.ExecDs(sqlStr);
            }
            return dtBanners;            
        }

        //изтрива банер и файла
        public static void Delete(int id, string path)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                // The banner is loaded first to learn its file name before its row is removed.
                BannersMain banner = new BannersMain(id);
                // An empty path skips the file and removes only the row; otherwise path is
                // prefixed directly to szFile, so it must end with a directory separator.
                if (path != string.Empty)
                {
                    if (System.IO.File.Exists(path + banner.szFile ))
                    {
                        System.IO.File.Delete(path + banner.szFile);
                    }
                }
                banner.Del(sql);
            }
        }

        #region Статични методи и параметри
        /// <summary>
        /// Типове банери 
        /// </summary>
        public static ListItemCollection TypeBanners
        {
            get
            {
                // A new collection is built on each read. GetBanner draws values 1 and 2 as images
                // and 3 as flash, and BannersMainList turns these pairs into the szType labels.
                ListItemCollection list = new ListItemCollection();
                list.Add(new ListItem("картинка jpg/jpeg формат", "1"));
                list.Add(new ListItem("картинка gif формат", "2"));
                list.Add(new ListItem("flash анимация", "3"));
                return list;
            }
        }

        public static List<BannerSize> BannersSize
        {
            get
            {
                // Entries are in position order so GetBanner can index with position - 1; for
                // example, position 4 reads index 3, a 190 by 250 slot.
                List<BannerSize> list = new List<BannerSize>();
                list.Add(new BannerSize(1, 745, 125));
                list.Add(new BannerSize(2, 370, 125));
                list.Add(new BannerSize(3, 370, 125));
                list.Add(new BannerSize(4, 190, 250));
                list.Add(new BannerSize(5, 350, 262));
                return list;
            }
        }

        /// <summary>
        /// Брой банери
        /// </summary>
        public static int Position = 5;

        public static string GetBanner(int position, string web_path)
        {
            string s = string.Empty;

            // position must be 1 to 5, the range of BannersSize; any other value makes the list
            // indexer throw.
            BannerSize banner = BannersSize[position - 1];
            
            BannersMain b = BannersMain.Banner(position);

            if (b != null)
            {
                // The visit is recorded before the type is checked, so a banner with a type other
                // than 1, 2 or 3 still advances the rotation but renders as an empty string.
                BannersMain.Visit(b.nID);
                switch (b.nType)
                {
                    case 1:
                    case 2:
                        {
                            s = "<a href='" + b.szURL + "' target='_blank'>";
                            s = s + "<img src='" + web_path + b.szFile + "' width=" + banner.width.ToString() + " height=" + banner.height.ToString() + " border=0 /></a>";
                            break;
                        }
                    case 3:
                        {
                            // Flash banners get an object element with a movie param plus an inner
                            // embed element, both sized from the slot and pointing at web_path
                            // followed by szFile.
                            s = @"<object width=""" + banner.width.ToString() + @""" height=""" + banner.height.ToString() + @"""> <param name=""movie"" value=""" + web_path + b.szFile + @""" /> 
                                  <param name=""quality"" value=""high"" /> <param name=""wmode"" value=""transparent"" /> 
                                  <embed src=""" + web_path + b.szFile + @""" quality=""high"" width=""" + banner.width.ToString() + @""" height=""" + banner.height.ToString() + @"""></embed></object>";
                            break;
                        }
                }
            }
            // An empty string is returned when the position has no banner.
            return s;
        }

        /// <summary>
        /// записва посещение 
        /// </summary>
        /// <param name="id_banner"></param>
        public static void Visit(int id_banner)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.AddParameter("@ID_BANNER", id_banner);
                // NID comes from the GenID_tmp generator stepped by 1, so visit ids grow with
                // time; Banner treats the highest visit id at a position as the latest showing
                // there.
                sql.Exec("insert into BANNERS_MAIN_VISIT (NID, NID_BANNER_MAIN, DDATETIME)"
                         + "values"
                         + "(Gen_ID(GenID_tmp,1), @ID_BANNER, current_timestamp)");
            }
        }
        #endregion


    }
}
