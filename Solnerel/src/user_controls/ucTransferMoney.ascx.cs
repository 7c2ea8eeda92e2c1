/*
 * Input form for moving money to an account: the target is either one of the session user's own
 * accounts, listed in ddlAccount on first load, or another account typed by user name and looked
 * up through UserSite. Callers read the target id, the amount parsed from text, and the typed
 * password, and may set Info to show a result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Solnerel;

namespace Solnerel.user_controls
{
	public partial class ucTransferMoney : System.Web.UI.UserControl
	{
		public string Info
		{
			get
			{
				return this.lblInfo.Text;
			}
			set
			{
				this.lblInfo.Text = value;
			}
		}

		public string Pass
		{
			get
			{
				return this.txtPass.Text;
			}
		}

		public int IdTransferToUser()
		{
			int result = 0;
			// The radio choice decides the source of the id: the drop-down's value for own
			// accounts, or a lookup of the typed user name for others.
			if (this.rbMyAccount.Checked)
			{
				result = Nomekl.GetInteger(0, this.ddlAccount.SelectedValue);
			}
			else
			{
				result = UserSite.UserIDByUserName(this.txtAccount.Text);
			}
			return result;
		}

		public double Value
		{
			get
			{
				return Nomekl.GetDouble(0, this.txtMoney.Text);
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!base.IsPostBack)
			{
				SqlDataSet td = UserSite.ListUserAccount(UserSite.SessionUser(base.Session).nID);
				foreach (System.Data.DataRow dr in td)
				{
					// Each item shows the account's user name and carries its nID as value, which
					// IdTransferToUser reads back.
					this.ddlAccount.Items.Add(new ListItem((string)dr["szUserName"], ((int)dr["nID"]).ToString()));
				}
			}
		}

		protected void rbAccount_OnCheckedChanged(object sender, EventArgs e)
		{
			// Only the input that matches the checked radio button is shown.
			this.ddlAccount.Visible = this.rbMyAccount.Checked;
			this.txtAccount.Visible = this.rbOtherAccount.Checked;
		}
	}
}
