/*
 * Web page where a signed-in user buys a timed VIP service for one property and pays for it from
 * the account balance that Finance computes. The property id and the service type arrive in the
 * query string as id and type. The grid lists each price for that type together with the end date
 * a purchase would give. A MakeIt row command checks that the chosen price belongs to the type and
 * that the balance covers it. It then writes the expense and the PropertyVIP record in one
 * transaction and refreshes the balance label and the grid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
	/// <summary>
	/// Summary description for MakeVIP.
	/// </summary>
	public class MakeVIP : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblTotal;
		protected System.Web.UI.WebControls.GridView gvData;
		protected System.Web.UI.WebControls.Label lblInfo;

		/// <summary>
		/// Recomputes the balance from all Finance rows of the session user on every call, so it is
		/// called again after a purchase to show the new figure.
		/// </summary>
		private void SetTotalBill()
		{
			UserSite user = UserSite.SessionUser(Session);
			double total = Finance.UserFinance(user.nID);
			lblTotal.Text = "Вашата сметка към момента е " + total.ToString("### ###.00") + " лв.";
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request binds the grid and the balance. On postbacks the grid keeps
			// its state, and the row command rebinds it after a purchase.
			if (!IsPostBack)
			{
				LoadData();
				SetTotalBill();
			}
		}
		
		private int ID_Property 
		{ 
			get 
			{ 
				return Nomekl.GetInteger(0, Request["id"]); 
			}
		}
		
		private int TypeVIP 
		{ 
			get 
			{ 
				return Nomekl.GetInteger(0, Request["type"]); 
			}			
		}

		private SqlDataSet GetData()
		{
			// For each price of the type, dDateTo is the latest end date of this VIP type already
			// stored for the property, or the current time when there is none, plus the price's
			// nid_nom. The outer join keeps prices for a property that has no VIP rows.
			string sql = @" select cv.nID, 
								   cv.nvalue, 
								   cv.nid_nom,
								   COALESCE((select max(ddateto) from Property_Vip a where a.nid_prop = pv.nid_prop and a.ntype = pv.ntype), current_timestamp) +  cv.nid_nom as dDateTo
						    from ceni_vip cv 
						    left outer join Property_Vip pv on (cv.nid_type = pv.ntype and pv.nid_prop = @Prop)
						    where cv.nid_type = @Type 
							order by cv.nid_nom";
			using ( SqlQuery sqlcommand = new SqlQuery())
			{
				sqlcommand.AddParameter("@Prop", ID_Property);
				sqlcommand.AddParameter("@Type", TypeVIP);
				return sqlcommand.ExecDs(sql);
			}
		}

		private void LoadData()
		{
			gvData.DataSource = GetData();
			gvData.DataBind();
		}

		/// <summary>
		/// Confirms that the price row exists and belongs to the type named in the query string
		/// before any money is taken.
		/// </summary>
		private bool PriceMatchesType(int id_price)
		{
			using (SqlQuery sqlcommand = new SqlQuery())
			{
				sqlcommand.AddParameter("@ID", id_price);
				sqlcommand.AddParameter("@Type", TypeVIP);
				SqlDataSet ds = sqlcommand.ExecDs("select cv.nID from ceni_vip cv where cv.nID = @ID and cv.nid_type = @Type");
				return ds.RecordsCount > 0;
			}
		}

        protected void gvData_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The code reads CommandArgument as a row number across all pages and subtracts the
            // rows of earlier pages to index DataKeys on the current page. With PageSize 10 and
            // PageIndex 2, an argument of 23 becomes 3.
            int id = Nomekl.GetInteger(0, e.CommandArgument.ToString());
            // Изчислява ид-то наобратно от страницата
            id -= gvData.PageSize * gvData.PageIndex;
            int nid = Nomekl.GetInteger(0, gvData.DataKeys[id].Value.ToString());

            if (e.CommandName == "MakeIt")
            {
                UserSite user = UserSite.SessionUser(Session);
                // A session user whose nID is 0 or less, or a price of another type, gets neither
                // a purchase nor a message.
                if (user.nID > 0 && PriceMatchesType(nid))
                {
                    double total = Finance.UserFinance(user.nID);
                    CeniVIP cenaVIP = new CeniVIP(nid);
                    // The balance is checked against the price before the transaction opens, using
                    // the total computed just above.
                    if (total >= cenaVIP.nValue)
                    {
                        using (SqlQuery sqlcommand = new SqlQuery())
                        {
                            sqlcommand.BeginTran();
                            Finance f = new Finance();
                            f.nID_UserSite = user.nID;
                            f.nType = (int)Finance.StateOperation.RAZHOD;
                            f.nValue = cenaVIP.nValue;
                            // A type that matches none of these cases leaves the description
                            // empty.
                            switch (TypeVIP)
                            {
                                case (int)PropertyVIP.StateVIP.VIP:
                                    f.szDesc = "Покупка на ВИП обява";
                                    break;
                                case (int)PropertyVIP.StateVIP.VIP_LINK:
                                    f.szDesc = "Покупка на ВИП линк";
                                    break;
                                case (int)PropertyVIP.StateVIP.UPLIFT:
                                    f.szDesc = "Покупка на повдигната обява";
                                    break;
                            }
                            // Both writes go through sqlcommand, so the expense and the new VIP
                            // period commit together.
                            Finance.Save(sqlcommand, f);
                            PropertyVIP.Save(sqlcommand, ID_Property, TypeVIP, cenaVIP.nID_Nom);
                            sqlcommand.CommitTran();
                            lblInfo.Text = "Изпълнено!";
                            SetTotalBill();
                            LoadData();
                        }
                    }
                    else
                    {
                        lblInfo.Text = "Вашата наличност е " + total.ToString("### ###.00") 
                                     + "! Не можете да си закупите услуга на стойност " 
                                     + cenaVIP.nValue.ToString("### ###.00") + " лв.";   
                    }
                }
            }
        }
    }
}
