/*
 * Stores and reads long text in three languages, split into numbered pages in RTF with one title
 * row per nID in RTFMain. The constructor loads right away, filling the text and title properties.
 * Save replaces everything for the nID. It deletes the old rows, inserts the titles through
 * SaveMain, then writes the pages for BG, EN and RU in that order through Save(string, string).
 * The static Delete and GetRTF work straight from an id without building an object.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

namespace Solnerel
{
    /// <summary>
    /// Long text in Bulgarian, English and Russian, stored as ordered pages in RTF with titles in
    /// RTFMain, both keyed by nID.
    /// </summary>
    public class cRTF 
    {
        /// <summary>
        /// Keys both the RTF page rows and the RTFMain title row; the constructor sets it before
        /// Load runs.
        /// </summary>
        private int m_id = 0;
        /// <summary>
        /// Text fields start empty because Load appends each page to them rather than assigning.
        /// </summary>
        private string m_text = String.Empty;
        private string m_texten = String.Empty;
        private string m_textru = String.Empty;
        /// <summary>
        /// Titles stay empty when RTFMain has no row for the nID.
        /// </summary>
        private string m_title = String.Empty;
        private string m_titleen = String.Empty;
        private string m_titleru = String.Empty;

        /// <summary>
        /// RTFMain is deleted only if the RTF delete succeeded.
        /// </summary>
        private bool Del()
        {
            bool res = Base.Del("RTF", this.nID);
            if (res)
            {
                res = Base.Del("RTFMain", this.nID);
            }
            return res;
        }

        /// <summary>
        /// Static form of Del for callers that only have the id, with the same order and the same
        /// short-circuit.
        /// </summary>
        public static bool Delete(int id)
        {
            bool res = Base.Del("RTF", id);
            if (res)
            {
                res = Base.Del("RTFMain", id);
            }
            return res;
        }

        public int nID
        {
            get{ return m_id;}
            set{ m_id = value;}
        }

        public string SZTEXT 
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public string SZTEXTEN
        {
            get { return m_texten; }
            set { m_texten = value; }
        }

        public string SZTEXTRU
        {
            get { return m_textru; }
            set { m_textru = value; }
        }

        public string SZTITLE
        {
            get { return m_title; }
            set { m_title = value; }
        }

        public string SZTITLEEN
        {
            get { return m_titleen; }
            set { m_titleen = value; }
        }

        public string SZTITLERU
        {
            get { return m_titleru; }
            set { m_titleru = value; }
        }

        /// <summary>
        /// Pages are appended in nPage order to rebuild each language's text; any error returns
        /// false with the fields partly filled.
        /// </summary>
        private bool Load()
        {
            bool res = false;
            try
            {
                SqlDataSet main;
                SqlQuery sql = new SqlQuery();
                // Rows for all three languages come back together but in nPage order, so appending
                // by szLang keeps each language's pages in sequence.
                string sqlStr = @"select SZTEXT, szLang from RTF where nID = " + nID + " order by nPage";
                main = sql.ExecDs(sqlStr);

                foreach (DataRow row in main)
                {
                    // Rows whose szLang is anything other than BG, EN or RU are skipped.
                    if ((string)row["szLang"] == "BG")
                    {
                        this.SZTEXT += (string)row["SZTEXT"];
                    }
                    else if ((string)row["szLang"] == "EN")
                    {
                        this.SZTEXTEN += (string)row["szText"];
                    }
                    else if ((string)row["szLang"] == "RU")
                    {
                        this.SZTEXTRU += (string)row["szText"];
                    }
                }

                sqlStr = @"select szTitle, szTitleEN, szTitleRU from RTFMain where nID = " + nID;
                main = sql.ExecDs(sqlStr);

                // Titles are read only when a row exists, so a missing RTFMain row is not an
                // error.
                if (main.RecordsCount > 0)
                {
                    this.SZTITLE = (string)main["SZTITLE"];
                    this.SZTITLEEN = (string)main["SZTITLEEN"];
                    this.SZTITLERU = (string)main["SZTITLERU"];
                }
            	// Set even when neither table returned rows, so true means the queries ran, not
            	// that any text was found.
            	res = true;	
            }
            catch
            {
                
            }

            return res;
        }

        /// <summary>
        /// Load's result is dropped, so a failed load leaves the properties empty or partly filled
        /// without any signal.
        /// </summary>
        public cRTF(int id)
        {
            this.nID = id;
            Load();
        }
 

        /// <summary>
        /// Deletes and reinserts all rows; an empty language text writes no pages for it, and the
        /// RU result does not affect the returned value.
        /// </summary>
        public bool Save()
        {
            bool res = false;

            SqlQuery sql = new SqlQuery();

            // Deleting first makes Save a full replace; Del's result is not checked, so a new id
            // with no rows still goes on to the inserts.
            Del();

            // The title row comes first. If it fails, no pages are written and Save returns false.
            res = SaveMain();

            // Each language is written only while res is still true. Example: BG fails, so EN and
            // RU are skipped and Save returns false.
            if (res && this.SZTEXT != string.Empty)
            {
                res = Save(this.SZTEXT, "BG");
            }

            if (res && this.SZTEXTEN != string.Empty)
            {
                res = Save(this.SZTEXTEN, "EN");
            }


            if (res && this.SZTEXTRU != string.Empty)
            {
                Save(this.SZTEXTRU, "RU");
            }

            return res;
        }

        /// <summary>
        /// Splits the text into pages of up to 32000 characters numbered from 1. Example: 70000
        /// characters give pages of 32000, 32000 and 6000. An empty text still writes one empty
        /// page.
        /// </summary>
        private bool Save(string text, string lang)
        {
            bool result = false;
           
            SqlQuery sql = new SqlQuery();

            // Numbering restarts at 1 for each language, so BG and EN each have a page 1 under the
            // same nID.
            int page = 1;
            int MaxLength = 32000;

            String sText = text;
            do
            {
                String s = string.Empty;
                // Always loops MaxLength times, but once i passes the end of the remaining text
                // nothing more is added, so the last page is shorter.
                for (int i = 0; i < MaxLength; i++)
                {
                    if (i < sText.Length)
                    {
                        s += sText[i];
                    }
                }

                sql.AddParameter("@ID", this.nID);
                sql.AddParameter("@PAGE", page);
                sql.AddParameterString("@TEXT", s);
                sql.AddParameterString("@LANG", lang);

                string sqlStr = @" insert into RTF  (nID, nPAGE, SZTEXT, SZLANG) 
                                  values 
                                  (@ID, @PAGE,@TEXT, @LANG)";

                try
                {
                    sql.Exec(sqlStr);
                    result = true;
                }
                catch
                {
                    // A page that fails ends the save with false, even after earlier pages.
                    result = false;
                    break;
                }
                // Drops the characters just written. The second branch empties the text, which
                // ends the loop; with 6000 characters left, that happens after page 3.
                if (sText.Length >= MaxLength)
                {
                    sText = sText.Remove(0, MaxLength);
                }
                else
                {
                    sText = sText.Remove(0, sText.Length);
                }
                page++;

            } while (sText.Length > 0);

            return result;
        }

        private bool SaveMain()
        {
            // Stays false when the insert throws, since the exception is swallowed.
            bool result = false;

            SqlQuery sql = new SqlQuery();

            sql.AddParameter("@ID", this.nID);
            sql.AddParameterString("@TITLE1", this.SZTITLE);
            sql.AddParameterString("@TITLE2", this.SZTITLEEN);
            sql.AddParameterString("@TITLE3", this.SZTITLERU);

            string sqlStr = @" insert into RTFMain  (nID, SZTITLE, SZTITLEEN, SZTITLERU) 
                                  values 
                                  (@ID, @TITLE1,@TITLE2, @TITLE3)";

            try
            {
                sql.Exec(sqlStr);
                result = true;
            }
            catch
            {
            }
 
            return result;
        }

        public static string GetRTF(int id)
        {
            // Defaults to the Bulgarian text.
            return GetRTF(id, "BG");
        }
        /// <summary>
        /// Concatenates the pages of one language for the given id; with no rows it returns an
        /// empty string.
        /// </summary>
        public static string GetRTF(int id, String lang)
        {
            string res = string.Empty;

            SqlDataSet main;
            SqlQuery sql = new SqlQuery();

            sql.AddParameterString("@LANG", lang);

            // The language is passed as a parameter, while the integer id is placed directly into
            // the query text.
            string sqlStr = @" select SZTEXT, szLang from RTF 
                               where nID = " + id + @" and szLang = @LANG 
                               order by nPage";
            main = sql.ExecDs(sqlStr);

            foreach (DataRow row in main)
            {
                res += (string)row["SZTEXT"];
            }
            return res;
        }

    }
}
