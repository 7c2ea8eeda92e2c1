/*
 * Records one banner visit per call as a BANNERS_VISIT row with a generator id, today's date and a
 * timestamp. The filtered Banners.BannersList selects banners by these visit dates.
 */
using System.Web;
using System.Web.UI;
using MyButton;

namespace Solnerel
{
    public class Banners_Visit
    {
        /// <summary>
        /// Слага един в преброяването в биете за посещение
        /// </summary>
        public static void Save(int id_banner)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.AddParameter("@ID_BANNER", id_banner);

                // DDATE holds the date alone, so it can be used for day-range filtering.
                string insert = " insert into BANNERS_VISIT " +
                    " (NID, " +
                    "  nID_BANNER, DDATE, DDATETIME) " +
                    " values " +
                    " (Gen_ID(GENID_VISIT,1), @ID_BANNER, " +
                    " current_date, " +
                    " current_timestamp)";
                sql.Exec(insert);
            }
        }
    }
}
