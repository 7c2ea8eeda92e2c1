/*
 * Pairs a title label with "from" and "to" drop-down lists and exposes their selections as
 * integers parsed by Nomekl.GetInteger. Setting nNomenklaturaGroup fills both lists from the same
 * group with a "-" entry, and that must happen before nFrom or nTo are set, since those setters
 * select among the filled items.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solnerel.user_controls
{
	public partial class ucDdlFromTo : System.Web.UI.UserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}

		public string szTitle
		{
			get
			{
				return this.lblTitle.Text;
			}
			set
			{
				this.lblTitle.Text = value;
			}
		}

		public int nFrom
		{
			get
			{
				return Nomekl.GetInteger(0, this.ddlFrom.SelectedValue);
			}
			set
			{
				Nomekl.SetDropDownList(this.ddlFrom, value.ToString());
			}
		}

		public int nTo
		{
			get
			{
				return Nomekl.GetInteger(0, this.ddlTo.SelectedValue);
			}
			set
			{
				Nomekl.SetDropDownList(this.ddlTo, value.ToString());
			}
		}

		public int nNomenklaturaGroup
		{
			set
			{
				Nomenklatura.FillNomenklatura(value, this.ddlFrom.Items, "-", string.Empty);
				Nomenklatura.FillNomenklatura(value, this.ddlTo.Items, "-", string.Empty);
			}
		}
	}
}
