/*
 * Fills labels with one user's offer counts, grouped by status code.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace Solnerel.user_controls
{
    public partial class ucOffers : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each row carries a status code in nType and a count in nCount. Codes -1, -2, 0, 1 and 2
        /// each have their own label, and other codes are skipped. A label whose code has no row
        /// keeps its earlier text.
        /// </summary>
        public void SetOffers(int id_user)
        {
            // The data set is disposed when the loop ends.
            using (SqlDataSet ds = Property.GetPropertyCountByStatus(id_user))
            {
                int retCount = 0;
                foreach (DataRow dr in ds)
                {
                    // nType must hold a boxed int, while nCount goes through Convert.ToInt32 and
                    // may be any numeric type.
                    switch ((int)dr["nType"])
                    {
                        case -1:
                            lblActiveOffersCount.Text = Convert.ToInt32(dr["nCount"]).ToString();
                            break;
                        case -2:
                            lblInActiveOfferCount.Text = Convert.ToInt32(dr["nCount"]).ToString();
                            break;
                        case 0:
                            lblVIPOffersInfo.Text = Convert.ToInt32(dr["nCount"]).ToString();
                            break;
                        case 1:
                            lblVipLinkCount.Text = Convert.ToInt32(dr["nCount"]).ToString();
                            break;
                        case 2:
                            lblPovdOfferCount.Text = Convert.ToInt32(dr["nCount"]).ToString();
                            break;
                    }
                    retCount++;
                }
            }
        }
    }
}
