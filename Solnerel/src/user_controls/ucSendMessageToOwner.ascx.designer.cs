using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solnerel.user_controls
{
	public partial class ucSendMessageToOwner : System.Web.UI.UserControl
	{
		#region Controls

		protected global::System.Web.UI.WebControls.Label lblMail;

		protected global::System.Web.UI.WebControls.Label lblContact;

		protected global::System.Web.UI.WebControls.Label lblContactFrom;

		protected global::System.Web.UI.WebControls.TextBox txtYourName;

		protected global::System.Web.UI.WebControls.Label lblContactTel;

		protected global::System.Web.UI.WebControls.TextBox txtContactTel;

		protected global::System.Web.UI.WebControls.Label lblContactMail;

		protected global::System.Web.UI.WebControls.TextBox txtContactMail;

		protected global::System.Web.UI.WebControls.Label lblNote;

		protected global::System.Web.UI.WebControls.TextBox txtNote;

		protected global::System.Web.UI.WebControls.Label lblRes;

		protected global::MyButton.BasicLinkButton btnSend;

		#endregion
	}
}
