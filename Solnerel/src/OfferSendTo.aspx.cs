/*
 * Lets the owner of a property, given by the "id" query value, push it to site users whose saved
 * searches match it. On first load the matching searches are run, their distinct user ids are
 * collected and those users are bound to dlData with a checkbox per row. On send, the checked
 * rows' ids are joined into a list, the search is re-run limited to those users, and one internal
 * message with the offerer's contacts and links to the offer and the search is stored per matching
 * search row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Solnerel
{
	public partial class OfferSendTo : System.Web.UI.Page
	{
		#region Controls

		protected global::System.Web.UI.WebControls.DataList dlData;

		protected global::MyButton.BasicLinkButton btnSend;

		protected global::System.Web.UI.WebControls.Label lblInfo;

		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				// Bound only on first load; on postback the DataList is rebuilt from view state,
				// which keeps the users' checkbox choices for btnSend_Click.
				this.dlData.DataSource = SendToUsers();
				this.dlData.DataBind();
			}
		}

		public int GetCountSelectedUsers
		{
			get
			{
				int res = 0;
				int i = 0;

				while(i < dlData.Items.Count)
				{
					CheckBox cb = null;

					// Relies on the item template placing the checkbox as the second child
					// control; any other control there counts as unchecked.
					if (dlData.Items[i].Controls[1] is CheckBox)
					{
						cb = (CheckBox)dlData.Items[i].Controls[1];
					}

					if (cb != null && cb.Checked == true)
						res ++;

					i ++;
				}
				return res;
			}
		}


		public string GetSelectedUsers
		{
			get
			{
				string res = string.Empty;
				int i = 0;

				while (i < dlData.Items.Count)
				{
					int id_selected = 0;
					CheckBox cb = null;

					if (dlData.Items[i].Controls[1] is CheckBox)
					{
						cb = (CheckBox)dlData.Items[i].Controls[1];
					}

					if (cb != null && cb.Checked == true)
						id_selected = (int)dlData.DataKeys[i];

					if (id_selected > 0)
					{
						if (res != string.Empty)
						{
							res = res + "," + id_selected.ToString();
						}
						else
						{
							res = id_selected.ToString();
						}
					}
						
					i++;
				}

				return res;
			}
		}

		private List<int> Execute()
		{
			List<int> userSiteID = new List<int>();

			int id = Nomekl.GetInteger(0, Request["id"]);

			if (id > 0)
			{
				Property p = new Property(id);

				SqlDataSet ds = SearchBN.GetSearch(p);
				foreach (DataRow dr in ds)
				{
					// A user with several matching searches is added once, so each appears as one
					// row in the list.
					if(userSiteID.IndexOf((int)dr["nID_UserSite"]) == -1)
						userSiteID.Add((int)dr["nID_UserSite"]);
				}
			}

			return userSiteID;
		}

		private SqlDataSet SendToUsers()
		{
			List<int> userSiteID = Execute();

			// Starting with "-1" keeps the IN list valid when no user matched; users 4 and 7 give
			// "-1,4,7".
			string send_ids = "-1";

			foreach (int id in userSiteID)
			{
				send_ids = send_ids + "," + id.ToString();
			}

			string sql = UserSite.SqlUsers();

			// The base query from UserSite.SqlUsers must have no where clause of its own for this
			// appended one to parse.
			sql = sql + " where u.nid in (" + send_ids + ")";

			SqlQuery q = new SqlQuery();

			return q.ExecDs(sql);
		}

		protected void btnSend_Click(object sender, EventArgs e)
		{
			if (this.GetCountSelectedUsers > 0)
			{
				int id = Nomekl.GetInteger(0, Request["id"]);

				if (id > 0)
				{
					Property p = new Property(id);
					UserSite offeringUsr = new UserSite(p.NID_USERSITE);

					// This search is limited to the checked users, and each returned row is one of
					// their saved searches, so a user with two matching searches receives two
					// messages.
					SqlDataSet ds = SearchBN.GetSearch(p.NUSLUGA, p.NSIZETOTAL, p.NCENA, p.NVAL, p.Raion1.nID_Atribut, p.Raion2.nID_Atribut, p.NTIPIMOT, GetSelectedUsers);
					foreach (DataRow dr in ds)
					{
						string message = string.Empty;

						// Offerer fields are HTML-encoded before being put into markup, because
						// GetEMessage later outputs the stored text unchanged.
						message = "<b>" + HttpUtility.HtmlEncode(offeringUsr.szName)
							+ " с координати: " + HttpUtility.HtmlEncode(offeringUsr.szPhone) + " " + HttpUtility.HtmlEncode(offeringUsr.szEmail)
							+ "</b> има обява(<b style='color:red;'>продавач</b>) съвпадаща с вашето търсене!"
							+ "<br>"
							+ "<a target='_blank' href='Offer.aspx?id=" + p.nID.ToString() + "'>виж обявата</a>"
							+ "&nbsp;&nbsp;&nbsp;"
							+ "<a target='_blank' href='MySearch.aspx?id=" + ((int)dr["nID"]).ToString() + "'>виж търсенето</a>";

						EMessagesReceive.InsertMessage(message, (int)dr["nid_usersite"]);
					}
				}
			}

			// Reports the number of checked users, not the number of messages stored, and is set
			// even when nothing was selected.
			this.lblInfo.Text = "Вашета оферта беше изпратено до " + this.GetCountSelectedUsers.ToString() + " потребители които са въвели свои търсения!";
		}
	}
}
