/*
 * Drives the main menu: on each load it shows profile and my-properties buttons only when the
 * session user has an id above 0, otherwise the forgot-password button. Each click handler
 * redirects to a page resolved by Tools.PageManager; handlers for services that need an account
 * check the session user first and, when absent, store a notice under MESSAGE and send the visitor
 * to registration. Response.Redirect ends the request, so nothing after it in a handler runs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solnerel.user_controls
{
	public partial class ucMainMenu : System.Web.UI.UserControl
	{
		private void SetButtons()
		{
			// Runs on every load, including postbacks, so visibility follows login or logout at
			// once.
			bool show_when_logged = (UserSite.SessionUser(this.Session).nID > 0);
			this.btnForgotPass.Visible = show_when_logged == false;
			this.btnProfile.Visible = show_when_logged;
			this.btnMoiteImoti.Visible = show_when_logged;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			SetButtons();
		}

		protected void btnNote_Click(object sender, EventArgs e)
		{
			Response.Redirect(Tools.PageManager(Tools.Pages.SelectedProperties));
		}

		protected void btnHome_Click(object sender, EventArgs e)
		{
			Response.Redirect(Tools.PageManager(Tools.Pages.Main));
		}

		private void AddProp(bool building)
		{
			// Registration is judged by an empty user name here, while btnMoiteImoti_Click checks
			// the user id instead.
			if (UserSite.SessionUser(this.Session).szUserName == string.Empty)
			{
				// The notice is left in session for the registration page to show.
				SessionManager.SetValueByName(SessionManager.ValueName.MESSAGE, "Това е услуга за регистрирани потребители! Моля, регистрирайте се или използвайте вашият акаунт!", this.Session);
				Response.Redirect(Tools.PageManager(Tools.Pages.NewRegistration));
			}
			else
			{
				// ADDPROP set to "1" is the flag left in session before redirecting to the
				// add-property page.
				SessionManager.SetValueByName(SessionManager.ValueName.ADDPROP, "1", this.Session);
				if (building)
				{
					Response.Redirect(Tools.PageManager(Tools.Pages.AccountPropertyB));
				}
				else
				{
					Response.Redirect(Tools.PageManager(Tools.Pages.AccountProperty));
				}
			}
		}

		protected void btnAddBuild_Click(object sender, EventArgs e)
		{
			AddProp(true);
		}

		protected void btnAddProp_Click(object sender, EventArgs e)
		{
			AddProp(false);
		}

		protected void btnNewUser_Click(object sender, EventArgs e)
		{
			// Clearing the stored main id first makes the registration page start as a new user.
			this.Session[UserSite.SessionMainID] = null;
			Response.Redirect(Tools.PageManager(Tools.Pages.NewRegistration));
		}

		protected void btnProfile_Click(object sender, EventArgs e)
		{
			UserSite usr = UserSite.SessionUser(this.Session);
			// The user type, as text, is compared with the chastno_lice setting to pick the
			// private or the general profile page.
			if (usr.nType.ToString() == Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.chastno_lice))
			{
				Response.Redirect(Tools.PageManager(Tools.Pages.UserProfilePrivate));
			}
			else
			{
				Response.Redirect(Tools.PageManager(Tools.Pages.UserProfile));
			}
		}

		protected void btnMoiteImoti_Click(object sender, EventArgs e)
		{
			UserSite usr = UserSite.SessionUser(this.Session);
			if (usr.nID > 0)
			{
				Response.Redirect(Tools.PageManager(Tools.Pages.AccountProperty));
			}
			else
			{
				SessionManager.SetValueByName(SessionManager.ValueName.MESSAGE, "Това е услуга за регистрирани потребители! Моля, регистрирайте се или използвайте вашият акаунт!", this.Session);

				Response.Redirect(Tools.PageManager(Tools.Pages.NewRegistration));
			}
		}

		protected void btnForgotPass_Click(object sender, EventArgs e)
		{
			Response.Redirect(Tools.PageManager(Tools.Pages.ForgotPass));
		}

		protected void btnEMessages_Click(object sender, EventArgs e)
		{
			Response.Redirect(Tools.PageManager(Tools.Pages.Emessages));
		}

		protected void btnBanners_Click(object sender, EventArgs e)
		{
			Response.Redirect(Tools.PageManager(Tools.Pages.BannersExchange));
		}

		protected void btnSiteDesc_Click(object sender, EventArgs e)
		{
			// The info page is opened with id 2, the site description entry.
			Response.Redirect(Tools.PageManager(Tools.Pages.Info) + "?id=2");
		}

		protected void btnMySearch_Click(object sender, EventArgs e)
		{
			Response.Redirect(Tools.PageManager(Tools.Pages.MySearch));
		}
	}
}
