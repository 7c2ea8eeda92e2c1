/*
 * Reads and writes rows of the BANNERS table, one object per row, and builds the banner lists a
 * page shows. A new object takes its id from the GENID_BANNERS generator, while a positive id
 * loads the stored row. Save then replaces that row by id, and the static Delete removes it along
 * with its pictures. The filtered BannersList ranks banners by a visit count over a day window,
 * using the rows that Banners_Visit writes.
 */
using System.Web;
using System.Web.UI;
using MyButton;

namespace Solnerel
{
    public class Banners
    {
        public int nID { get { return m_id; } set { m_id = value; } }
        public string SZTEXT1 { get { return m_text1; } set { m_text1 = value; } }
        public string SZTEXT2 { get { return m_text2; } set { m_text2 = value; } }
        public string SZURL { get { return m_url; } set { m_url = value; } }
        public int NSHOWTEXT { get { return m_showtext; } set { m_showtext = value; } }
        public int NID_Raion { get { return m_id_raion; } set { m_id_raion = value; } }

        private int m_id = 0;
        private string m_text1 = string.Empty;
        private string m_text2 = string.Empty;
        private string m_url =  string.Empty;
        private int m_showtext = 1;
        private int m_id_raion =0;


        public Banners()
        {
            nID = Nomekl.Get_Next_ID("GENID_BANNERS");
        }

        public Banners(int id)
        {
            if (id > 0)
            {
                nID = id;
                // If no row has this id, the fields keep their defaults (empty texts, NSHOWTEXT 1,
                // NID_Raion 0) while nID stays the given id, so a later Save inserts under it.
                Load();
            }
            else
            {
                nID = Nomekl.Get_Next_ID("GENID_BANNERS");
            }
            
        }

        private void Load()
        {
            SqlDataSet Row;
            SqlQuery sql = new SqlQuery();
            string select = " select SZTEXT1, SZTEXT2, SZURL, NSHOWTEXT, nID_Raion " +
                " from BANNERS where NID = @nID";

            sql.AddParameter("@nID", nID);
            Row = sql.ExecDs(select);
            if (Row.RecordsCount > 0)
            {
                SZTEXT1 = (string)Row["SZTEXT1"];
                SZTEXT2 = (string)Row["SZTEXT2"];
                SZURL = (string)Row["SZURL"];
                NSHOWTEXT = (int)Row["NSHOWTEXT"];
                NID_Raion = (int)Row["nID_Raion"];
            }
        }

        /// <summary>
        /// Takes the caller's SqlQuery so that Save can run this delete inside its own transaction.
        /// </summary>
        private static void Del(SqlQuery sql, int id)
        {
            sql.AddParameter("@NID", id);
            string del = " delete from BANNERS where NID = @NID";
            sql.Exec(del);
        }

        public void Save()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                // Deleting first and then inserting in one transaction lets Save handle both new
                // and stored ids without checking which one it has.
                sql.BeginTran();
                Del(sql, nID);
                sql.AddParameter("@NID", nID);
                sql.AddParameterString("@TEXT1", SZTEXT1);
                sql.AddParameterString("@TEXT2", SZTEXT2);
                sql.AddParameterString("@URL", SZURL);
                sql.AddParameter("@SHOWTEXT", NSHOWTEXT);
                sql.AddParameter("@ID_Raion", NID_Raion);

                string insert = " insert into BANNERS " +
                    " (NID, " +
                    "  SZTEXT1, SZTEXT2, SZURL, NSHOWTEXT, nID_Raion) " +
                    " values " +
                    " (@NID, @TEXT1, " +
                    "  @TEXT2, " +
                    "  @URL, " +
                    "  @SHOWTEXT, @ID_Raion)";
                sql.Exec(insert);
                sql.CommitTran();
            }
        }

        public static void Delete(int id)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                Del(sql, id);
                // Pictures are tied to the banner by its id, the same value the filtered list
                // matches as pic2.nid_owner.
                Pic2.DeletePics(id);
            }
        }

        public static SqlDataSet BannersList()
        {
            SqlQuery sql = new SqlQuery();
            string select = " select * from BANNERS order by NID";
            return sql.ExecDs(select);
        }

        public static SqlDataSet BannersList(int id_raion, int picWidth, int picHeight, int count_day)
        {
            SqlQuery sql = new SqlQuery();
            // The first column is the visit count over count_day days. szLink is text1 and text2
            // joined by <BR> when NSHOWTEXT is 1; when it is 0, szLink is an img tag for pic.aspx
            // with the banner's lowest-nOrder picture, sized by picWidth and picHeight. Any other
            // value gives a null szLink. Only banners with a visit whose date plus count_day
            // reaches today are kept; for example, count_day 7 keeps visits from the last seven
            // days.
            string select = " select " +
                " (select nCount from GET_COUNT_BANNER_VISIT(a.nid," + count_day.ToString() + ")), " +
                " case a.nshowtext " +
                "    when 1 then a.sztext1 || '<BR>' || a.sztext2 " +
                "    when 0 then '<img src=''pic.aspx?id='||" +
                "(select p.nid from pic2 p " +
                "           where p.norder = (select min(nOrder) from pic2 p2 where p2.nid_owner = p.nid_owner) " +
                "           and p.nid_owner = a.nid)||''''||' border=''0'' width=''" + picWidth.ToString() + "'' height=''" + picHeight.ToString() + "'' />'" +
                "   end as szLink, " +                
                "   A.szURL " +
                " from Banners A " +
                " where A.nid in (select bn.nid_banner from Banners_visit bn where current_date between bn.ddate and bn.ddate+" + count_day.ToString() + ")";
            // A positive id_raion keeps banners of that raion, plus banners of its sibling raions
            // (same nID_Parent) that have no child raions. A value of 0 or less adds no raion
            // filter.
            if (id_raion > 0)
            {
                select = select + " and ((A.nID_Raion = " + id_raion.ToString() + ") " +
                    " or ( (A.nID_Raion in (select nID from Raion where nID_Parent = " +
                    "(select nID_Parent from Raion where nID = " + id_raion.ToString() + "))) " +
                    " and ((select count(*) from Raion where nID_Parent = A.nid_raion) = 0)) )";
            }

            // Sorting by the first column, descending, lists the most visited banners first.
            select = select + " order by 1 desc";

            return sql.ExecDs(select);
        }
    }
}
