/*
 * Holds the background color, font color and title for one numbered page area, read from and
 * written to the MAIN_PAGE_COLORS table by id. The constructor loads the row at once, so a new
 * object holds either the stored values or the defaults. ColorObjects supplies the fixed list of
 * sixteen areas, with values 1 to 16. MainPageColorList builds one loaded object per entry, and
 * GetColor caches that list in the session under SessionName and hands out a background color by
 * list position.
 */
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Drawing;


using MyButton;

namespace Solnerel
{
    public class MainPageColor
    {
        private int m_id = 0;
        /// <summary>
        /// These defaults stay in effect when Load finds no row for the id.
        /// </summary>
        private string m_color_backgr = "#FFFFFF";
        private string m_color_font = "#333333";
        private string m_text = string.Empty;

        public MainPageColor(int id)
	    {
            nID = id;
            Load();
	    }

        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string ColorBackGr
        {
            get { return m_color_backgr; }
            set { m_color_backgr = value; }
        }

        public string ColorFont
        {
            get { return m_color_font; }
            set { m_color_font = value; }
        }

        public string szTitle
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>
        /// Copies the three columns into the properties only when the query returns a row; with no
        /// match the field defaults are kept.
        /// </summary>
        private void Load()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                string szSQL = "select SZCOLOR_BACKGR, SZCOLOR_FONT, SZTITLE from MAIN_PAGE_COLORS where NID = @nID";
                sql.AddParameter("@nID", nID);
                SqlDataSet data = sql.ExecDs(szSQL);
                if (data.RecordsCount > 0)
                {
                    ColorBackGr = (string)data["SZCOLOR_BACKGR"];
                    ColorFont = (string)data["SZCOLOR_FONT"];
                    szTitle = (string)data["SZTITLE"];
                }
            }
        }

        private void Del(SqlQuery sql)
        {
            sql.AddParameter("@NID", nID);
            string szSQL = " delete from MAIN_PAGE_COLORS where NID = @NID";

            sql.Exec(szSQL);
        }

        /// <summary>
        /// Saves by deleting then inserting rather than updating, so it works whether or not a row
        /// for nID already exists, and saving twice still leaves a single row.
        /// </summary>
        public void Save()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                Del(sql);

                sql.AddParameter("@NID", nID);
                sql.AddParameterString("@BACKGR", ColorBackGr);
                sql.AddParameterString("@FONT", ColorFont);
                sql.AddParameterString("@TITLE", szTitle);

                string szSQL = " insert into MAIN_PAGE_COLORS  (NID, SZCOLOR_BACKGR, SZCOLOR_FONT, SZTITLE) \n values \n (@NID,@BACKGR,@FONT,@TITLE)";

                sql.Exec(szSQL);
            }
        }

        /// <summary>
        /// Builds one MainPageColor per ColorObjects entry, in list order, and each constructor
        /// runs its own database read. Each entry's string value is converted to the id through
        /// Nomekl.GetInteger.
        /// </summary>
        public static List<MainPageColor> MainPageColorList()
        {
            List<MainPageColor> data = new List<MainPageColor>();
            SqlQuery sql = new SqlQuery();

            foreach (ListItem item in ColorObjects())
            {
                data.Add(new MainPageColor(Nomekl.GetInteger(0, item.Value)));
            }
            return data;
        }

        /// <summary>
        /// Fixed list of sixteen page areas. Each item's Value, "1" through "16", is the NID used
        /// in MAIN_PAGE_COLORS, and its Text is the area's label.
        /// </summary>
        public static System.Web.UI.WebControls.ListItemCollection ColorObjects()
        {
            ListItemCollection data = new ListItemCollection();
            data.Add(new ListItem("първа страница, малки обяви", "1"));
            data.Add(new ListItem("първа страница, райони(град и област)", "2"));
            data.Add(new ListItem("първа страница, райони(курорти)", "3"));
            data.Add(new ListItem("първа страница, голямо рекламно каре", "4"));
            data.Add(new ListItem("първа страница, най-нови продажби", "5"));
            data.Add(new ListItem("първа страница, най-нови наеми", "6"));
            data.Add(new ListItem("списък обяви", "7"));
            data.Add(new ListItem("разменени линкове", "8"));
            data.Add(new ListItem("втора страница, видове имоти", "9"));
            data.Add(new ListItem("втора страница, малки обяви", "10"));
            data.Add(new ListItem("втора страница, райони", "11"));
            data.Add(new ListItem("втора страница, цена-площ...", "12"));
            data.Add(new ListItem("втора страница, допълнителни критерии", "13"));
            data.Add(new ListItem("втора страница, екстри", "14"));
            data.Add(new ListItem("повдигнати обяви, цвят", "15"));
            data.Add(new ListItem("обява - редактиране, цвят", "16"));


            return data;                
        }

        /// <summary>
        /// Session key under which GetColor caches the list built by MainPageColorList.
        /// </summary>
        public static string SessionName
        {
            get { return "MainPageColor"; }
        }

        /// <summary>
        /// number is a zero-based position in the cached list, not the NID: position 0 holds the
        /// entry with value "1", and position 15 holds the one with value "16". The list is loaded
        /// once per session, so rows saved later are not seen until that session entry is removed.
        /// Negative positions and positions of 16 or more return White. For positions in range, the
        /// stored background string is passed to Color.FromName.
        /// </summary>
        public static Color GetColor(int number)
        {
            if (HttpContext.Current.Session[SessionName] == null)
            {
                HttpContext.Current.Session.Add(SessionName, MainPageColorList());
            }

            List<MainPageColor> d = (List < MainPageColor>)HttpContext.Current.Session[SessionName];

            if (d.Count > number && number >= 0)
            {
                return Color.FromName(d[number].ColorBackGr);
            }
            else
            {
                return  Color.FromName("White");;
            }
        }
    }
}
