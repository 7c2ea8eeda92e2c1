/*
 * Shows a paged list of building offers, ten per page. A ?pagenum= link saves the page in session
 * and reloads the bare URL. Get_Data runs Execute for the current page, stores the offer and page
 * totals in session, binds the list and calls SetButtons to draw the pager. Execute shows one
 * user's buildings and those of users whose nID_Main is that user, or else filters by the
 * session's district attribute. Only unexpired buildings with status 0 are kept, newest update
 * first. The public helpers are called from the markup's bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;



namespace Solnerel
{
   public partial class OffersB : System.Web.UI.Page
    {
       /// <summary>
       /// Used both as the query page size and in the "from – to" range of the pager text.
       /// </summary>
       private int m_max_record_per_page = 10;
       /// <summary>
       /// Session keys for the last page count and offer total, so the values survive postbacks.
       /// </summary>
       private string page_numbers = "pn_b";
       private string count_oferti = "co_b";


       protected void Page_Load(object sender, EventArgs e)
       {
          if (Request["pagenum"] != null)
          {
             // The page is stored and the request redirected without the query string, so later
             // button postbacks are not reset to this page.
             SessionManager.SetValueByName(SessionManager.ValueName.CURRENTPAGE, Request["pagenum"], Session);
             Response.Redirect("OffersB.aspx");
          }
          if (!IsPostBack)
          {
             Get_Data();
          }
       }

       private int CurrentPage
       {
          get {return SessionManager.GetCurrentPage(Session);}
          set {SessionManager.SetCurrentPage(Session, value);}
       }

       private int PageNumbers
       {
          // Remove then Add simply overwrites the session value.
          set
          {
             if (Session[page_numbers] != null)
             {
                Session.Remove(page_numbers);
             }
             Session.Add(page_numbers, value);
          }
          get
          {
             if (Session[page_numbers] == null)
             {
                // With nothing stored yet, the count defaults to 1 by writing it first.
                PageNumbers = 1;
             }
             return (int)Session[page_numbers];
          }
       }

       private int CountOferti
       {
          set
          {
             if (Session[count_oferti] != null)
             {
                Session.Remove(count_oferti);
             }
             Session.Add(count_oferti, value);
          }
          get
          {
             if (Session[count_oferti] == null)
             {
                // With nothing stored yet, the total defaults to 0.
                CountOferti = 0;
             }
             return (int)Session[count_oferti];
          }
       }

       private void SetButtons()
       {
          string lang = Lang.GetLang(Request, Session);
          btnFirst.Enabled = CurrentPage!= 1;
          btnPrev.Enabled = CurrentPage > 1;

          // Next and Last are disabled on the last page, so the click handlers need no bounds
          // checks of their own.
          btnNext.Enabled = CurrentPage < PageNumbers;
          btnLast.Enabled = CurrentPage < PageNumbers;

          string page = "страница: " +  Convert.ToString(CurrentPage) + " от " + Convert.ToString(PageNumbers);
          string oferti = "(оферти:";
          // First record of the page is (page − 1) × 10 + 1, e.g. page 3 starts at 21.
          int start_record = (CurrentPage * m_max_record_per_page) - m_max_record_per_page + 1;
          int end_record = 0;
          // The last record is page × 10 except on the last page, where it is the total: 47 offers
          // on page 5 of 5 give "41 - 47".
          if (CurrentPage != PageNumbers) end_record = (CurrentPage * m_max_record_per_page);
          else end_record = CountOferti;
          // On an empty last page (page 1 of 1, no offers) start 1 exceeds end 0, so the range
          // shows "0 - 0".
          if (start_record > end_record) start_record = end_record;
          lblCurrentPage.Text = page;
          lblCurrentOffers.Text = oferti + Convert.ToString(start_record) + " - " + end_record.ToString() + " от " + Convert.ToString(CountOferti) + ")";

          lblCurrentOffersTop.Text = lblCurrentOffers.Text;

          int links_per_side = 5;
          lblPages.Text = string.Empty;
          lblPagingTop.Text = string.Empty;
          // With five pages to spare on both sides the links run from current − 5 to current + 4,
          // e.g. page 12 of 30 gives 7–16.
          if (CurrentPage - links_per_side >= 1 && CurrentPage + links_per_side <= PageNumbers)
          {
             for (int page_i = CurrentPage - links_per_side; page_i < CurrentPage + links_per_side; page_i++)
             {
                SetPaging(page_i);
             }
          }
          else if (CurrentPage <= links_per_side * 2)
          {
             // Near the start (page 10 or lower) it shows pages 1 to 10, cut off at the page
             // count.
             for (int page_i = 1; page_i <= links_per_side * 2; page_i++)
             {
                if (page_i <= PageNumbers)
                SetPaging(page_i);
             }
          }
          else if (CurrentPage + links_per_side  > PageNumbers)
          {
             // Near the end it shows the last eleven pages, e.g. page 28 of 30 gives 20–30; this
             // branch needs a page above 10, so the start stays at 1 or more.
             for (int page_i = PageNumbers - (links_per_side * 2); page_i <= PageNumbers; page_i++)
             {
                SetPaging(page_i);
             }
          }
       }

       /// <summary>
       /// Adds one page to both pager bars: the current page as plain highlighted text, others as
       /// ?pagenum= links. The top bar's ids get a "Top" prefix so the two bars never share an id.
       /// </summary>
       private void SetPaging(int page)
       {
          string buttonP = string.Empty;
          string buttonTopP = string.Empty;
          if (page == CurrentPage)
          {
             buttonP = "<span id='lbl" + page.ToString() + "' class=\"label_orange_bold\">" + page.ToString() + " </span>";
             buttonTopP = "<span id='lblTop" + page.ToString() + "' class=\"label_orange_bold\">" + page.ToString() + " </span>";
          }
          else
          {
             buttonP = "<a id='lbl" + page.ToString() + "' href=\"OffersB.aspx?pagenum=" + page.ToString() + "\">" + page.ToString() + " </a>";
             buttonTopP = "<a id='lblTop" + page.ToString() + "' href=\"OffersB.aspx?pagenum=" + page.ToString() + "\">" + page.ToString() + " </a>";
          }
          lblPages.Text += buttonP;
          // The top bar gets its title only before its first entry.
          if (lblPagingTop.Text == string.Empty)
             lblPagingTop.Text = "<span id='lblPagingTopTitle' class=\"label_orange_bold\">страници&nbsp;</span>" + buttonTopP;
          else
             lblPagingTop.Text += buttonTopP;

       }

       protected void btnFirst_Click(object sender, EventArgs e)
       {
          CurrentPage = 1;
          Get_Data();
       }

       protected void btnLast_Click(object sender, EventArgs e)
       {
          CurrentPage = PageNumbers;
          Get_Data();
       }

       protected void btnNext_Click(object sender, EventArgs e)
       {
          // Reads the session page and writes it back plus one; SetButtons disables the button on
          // the last page.
          CurrentPage++;
          Get_Data();
       }

       protected void btnPrev_Click(object sender, EventArgs e)
       {
           CurrentPage--;
          Get_Data();
       }

       /// <summary>
       /// Builds and runs the offers query for one page; ExecDs fills total and total_pages by
       /// reference.
       /// </summary>
       private SqlDataSet Execute(int page_num, int page_size, ref int total, ref int total_pages)
       {
          if (Session[MainPageColor.SessionName] == null)
          {
             List<MainPageColor> colors = MainPageColor.MainPageColorList();
             Session.Add(MainPageColor.SessionName, colors);
          }
          List<MainPageColor> _colors = (List<MainPageColor>)Session[MainPageColor.SessionName];
          string for_background = _colors[6].ColorBackGr;
          string for_font = _colors[6].ColorFont;
          string center_background = _colors[14].ColorBackGr;
          SqlQuery SQ = new SqlQuery();
          string szSQLBS = PropertyBuilding.SQL_Base(for_background, for_font, 0);
          // Buildings with admin status 1 are left out.
          szSQLBS += " and P.nStatusAdmin != 1 ";
          if (Id_User > 0)
          {
             // Id_User is an int, so only digits are added to the SQL text.
             szSQLBS += " and (P.nID_UserSite = " + Id_User.ToString() + " or P.nID_UserSite in (select nID from UserSite where nID_Main = " + Id_User.ToString() + "))";
          }
          else
          {
             string atribut_ids = string.Empty;
             // The district from session becomes an attribute-id list, and buildings must carry
             // one of those attributes.
             if (Raion1 != string.Empty)
             {
                atribut_ids = PropertyAtribut.PropertyAtributAdd(atribut_ids, Raion1);
             }
             if (atribut_ids != string.Empty)
             {
                szSQLBS += " and P.nID in (select nID_Property from Property_Atribut PA where PA.nID_Atribut in (" + atribut_ids + "))";
             }
          }
          // Keeps only buildings whose end date from get_building_dateto is still in the future
          // and whose status is 0.
          szSQLBS += " and (select DDATE from get_building_dateto(p.nid)) > current_timestamp and P.nstatus = 0";

          szSQLBS += " order by P.dDateUpdate desc ";

          return SQ.ExecDs(szSQLBS, page_num, page_size, ref total, ref total_pages);
       }

       /// <summary>
       /// Joins one EXISTS clause per attribute id with "and", so a row must have every attribute;
       /// ids 3 and 7 give two clauses, and an empty list gives an empty string. The clauses use
       /// the alias p1, so the outer query must name its table p1.
       /// </summary>
       private string SearchInExtras(string extras)
       {
          string sql_criteria = string.Empty;
          ListItemCollection extrass = Nomekl.ConvertStringToList(extras);
          for (int i = 0; i < extrass.Count; i++)
          {
             // Entries that are not numbers become 0.
             int id_atribut = Nomekl.GetInteger(0, extrass[i].ToString());
             if (sql_criteria == string.Empty)
                sql_criteria = " exists (select nID_Property from Property_Atribut pa where p1.nID = pa.nID_Property  and pa.nID_Atribut = " + id_atribut.ToString() + ")";
             else
                sql_criteria += " and exists (select nID_Property from Property_Atribut pa where p1.nID = pa.nID_Property  and pa.nID_Atribut = " + id_atribut.ToString() + ")";
          }

          return sql_criteria;
       }


       private void Get_Data()
       {
          // The totals must be saved before SetButtons, which reads them from session.
          int total = 0; int total_pages = 0;
          SqlDataSet sds = Execute(CurrentPage, m_max_record_per_page, ref total, ref total_pages);
          CountOferti = total;
          PageNumbers = total_pages;
          dlData.DataSource = sds;
          dlData.DataBind();
          SetButtons();
       }

       public string GetFreePropertyURL(object id)
       {
          return "Offers.aspx?build_id=" + id.ToString();
       }

       public string GetPicsURL(object id)
       {
          return "PicBig.aspx?id=" + id.ToString();
       }

       public string GetOfferURL(object id)
       {
          return "OfferB.aspx?id=" + id.ToString();
       }

       public string FormatURL(object id, object w, object h)
       {
          return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString() + "&h=" + h.ToString();
       }

       public string GetTextWithPrefix(object prefix, object text)
       {
          // Empty text returns nothing, so no bare prefix is left on the page.
          if (text.ToString() != string.Empty) return prefix.ToString() + "<b>" + text.ToString() + "</b>";
          return string.Empty;
       }

       public string FormatPrice(object value)
       {
          // Non-numeric values count as 0; the format rounds to whole units with space grouping,
          // e.g. 125000 gives "125 000".
          return Nomekl.GetDouble(0, value.ToString()).ToString("### ###");
       }

       public string CreatePics(object pics)
       {
          // One 35×38 thumbnail per list entry's Value; null gives an empty string.
          string imgs = string.Empty;
          ListItemCollection idx;
          if (pics != null)
          {
             idx = Nomekl.ConvertStringToList(pics.ToString());
             foreach (ListItem rec in idx)
             {
                imgs += "<div style=\"margin:2px;\"><img src=\"../pic.aspx?id=" + rec.Value + "&w=35&h=38\" border=\"1\" /></div>";
             }
          }
          return imgs;
       }

       public System.Drawing.Color GetBackGrColor(object color)
       {
          return System.Drawing.Color.FromName(color.ToString());
       }

       public System.Drawing.Color GetFontColor(object color)
        {
            return System.Drawing.Color.FromName(color.ToString());
        }

        private int Id_User
        {
            get { return Nomekl.GetInteger(0, Request["user"]); }
        }

        private string Raion1
        {
            get { return SessionManager.Value(SessionManager.ValueName.RAION1, Session); }
        }

        /// <summary>
        /// Returns a plain Offer.aspx address for the id.
        /// </summary>
        public string JSDisplayOffer(object id)
        {
            return "Offer.aspx?id=" + id.ToString();
        }
    }
}
