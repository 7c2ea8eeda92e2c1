using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solnerel.user_controls
{
	public partial class ucDdlFromTo : System.Web.UI.UserControl
	{
		#region Controls

		protected global::System.Web.UI.WebControls.Label lblTitle;

		protected global::System.Web.UI.WebControls.Label lblFrom;

		protected global::System.Web.UI.WebControls.DropDownList ddlFrom;

		protected global::System.Web.UI.WebControls.Label lblTo;

		protected global::System.Web.UI.WebControls.DropDownList ddlTo;

		#endregion
	}
}
