using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solnerel.user_controls
{
	public partial class ucTransferMoney : System.Web.UI.UserControl
	{
		#region Controls

		protected global::System.Web.UI.WebControls.RadioButton rbMyAccount;

		protected global::System.Web.UI.WebControls.RadioButton tbOtherAccount;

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

	public partial class ucMainMenu : System.Web.UI.UserControl
	{
		#region Controls

		protected global::MyButton.BasicMenu btnHome;

		protected global::MyButton.BasicMenu btnNewUser;

		protected global::MyButton.BasicMenu btnAddProp;

		protected global::MyButton.BasicMenu btnAddBuild;

		protected global::MyButton.BasicMenu btnMoiteImoti;

		protected global::MyButton.BasicMenu btnNote;

		protected global::MyButton.BasicMenu btnMySearch;

		protected global::MyButton.BasicMenu btnBanners;

		protected global::MyButton.BasicMenu btnProfile;

		protected global::MyButton.BasicMenu btnForgotPass;

		protected global::MyButton.BasicMenu btnEMessages;

		protected global::MyButton.BasicMenu btnSiteDesc;

		#endregion
	}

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
