using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solnerel.user_controls
{
	public partial class ucTransferMoney : System.Web.UI.UserControl
	{
		#region Controls

		protected global::System.Web.UI.WebControls.RadioButton rbMyAccount;

		protected global::System.Web.UI.WebControls.RadioButton rbOtherAccount;

		protected global::System.Web.UI.WebControls.Label lblAccountName;

		protected global::System.Web.UI.WebControls.DropDownList ddlAccount;

		protected global::System.Web.UI.WebControls.TextBox txtAccount;

		protected global::System.Web.UI.WebControls.Label lblMoney;

		protected global::System.Web.UI.WebControls.TextBox txtMoney;

		protected global::System.Web.UI.WebControls.Label lblPass;

		protected global::System.Web.UI.WebControls.TextBox txtPass;

		protected global::System.Web.UI.WebControls.Label lblInfo;

		#endregion
	}
}
