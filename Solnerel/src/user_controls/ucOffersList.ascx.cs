/*
 * Helpers called from data-binding expressions of the offers DataList: they build the offer link
 * and image URL, add a prefix only to non-empty text, format prices and put each district on its
 * own line. The list is exposed as dlData so the host page can bind it.
 */
namespace Solnerel.user_controls {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class ucOffersList : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList dlOffers;

		protected void Page_Load(object sender, System.EventArgs e) {}
        public DataList dlData { get { return dlOffers; } }
		public string JSDisplayOffer(object id)	{
			return "Offer.aspx?id=" + id.ToString();
		}
		public string FormatURL(object id, object w, object h) {
			return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString() + "&h=" + h.ToString();
		}
        public string GetTextWithPrefix(object prefix, object text) {
            // Empty text returns empty, so the prefix never appears on its own.
            if(text.ToString() != string.Empty) {
                return prefix.ToString() + text.ToString();
            } else {
                return string.Empty;
            }
        }
        public string FormatPrice(object value, object valuta) {
            double price = Nomekl.GetDouble(0, value.ToString());
            // A price of 0 returns empty, so no price is shown.
            if(price == 0) {
                return string.Empty;
            } else {
                // The "### ###" pattern groups digits and drops decimals: 250000 with valuta X
                // gives "250 000 X".
                return price.ToString("### ###") + " " + valuta.ToString();
            }
        }
        public string FormatRaion(object value) {
            // Each comma becomes a line break, one district per line.
            return value.ToString().Replace(",", "<br/>");
        }
    }
}
