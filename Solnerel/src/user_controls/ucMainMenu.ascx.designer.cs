using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solnerel.user_controls
{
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
}
