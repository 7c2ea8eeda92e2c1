/*
 * Lets the logged-in user buy an advert slot for a number of days. The first load hands the advert
 * id and a link to the user's offers to the BA control. Clicking buy checks the balance against
 * the daily price times the days. Inside one SqlQuery transaction it then records an expense in
 * Finance and saves the advert with the control's values, and it redirects to the adverts page
 * after the commit.
 */
using System;
using System.Data.SqlClient;

namespace Solnerel
{
    public partial class AdvertsBuy : System.Web.UI.Page
    {
        private void SetTotalBill()
        {
            UserSite US = UserSite.SessionUser(Session);
            double bill = Finance.UserFinance(US.nID);
            // The custom format groups thousands with a space, so 1234.5 shows as "1 234.50".
            lblTotal.Text = "Вашата сметка към момента е " + bill.ToString("### ###.00") + " лв.";
        }

        public int ID_Advert { get { return Nomekl.GetInteger(0, Request["id"]); } }

        

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BA.ID_Advert = ID_Advert;
                UserSite US = UserSite.SessionUser(Session);
                BA.SetLinkToMyOffer("http://" + Nomekl.DefaultSite + "/Offers.aspx?user=" + US.nID.ToString());
            }
        }

        protected void btnBuyIt_Click(object sender, EventArgs e)
        {
            UserSite US = UserSite.SessionUser(Session);
            if (US.nID > 0)
            {
                double bill = Finance.UserFinance(US.nID);
                Advert MyAdvert = new Advert(ID_Advert);
                double cost_now = Advert.GetPrice(MyAdvert.NID_USLUGA, MyAdvert.nID_Raion);
                // Total is the daily price for the advert's service and district times the chosen
                // days, e.g. 2.50 × 10 = 25.00.
                double tp = cost_now * BA.nDays;
                // The purchase needs enough balance and an advert not already sold.
                if (bill >= tp && !MyAdvert.Sold)
                {
                    SqlQuery SQ = new SqlQuery();
                    using (SQ)
                    {
                        Advert MyAdvert1 = new Advert(ID_Advert);
                        // The expense and the advert are saved on the same SqlQuery between
                        // BeginTran and CommitTran, and the advert stores the expense id.
                        SQ.BeginTran();
                        Finance MyFinance = new Finance();
                        MyFinance.nID_UserSite = US.nID;
                        MyFinance.nType = (int)Finance.StateOperation.RAZHOD;
                        MyFinance.nValue = tp;
                        MyFinance.szDesc = "Покупка на рекламно малко каре за " + BA.nDays.ToString() + " дни";
                        Finance.Save(SQ, MyFinance);
                        MyAdvert1.SZTEXT = BA.Text;
                        MyAdvert1.SZURL = BA.URL;
                        // With no URL the advert points to its own ShowClientAdvert.aspx page,
                        // which AdvertVisit leaves unprefixed.
                        if (MyAdvert1.SZURL.Trim() == string.Empty)
                        {
                           BA.URL = "ShowClientAdvert.aspx?id=" + MyAdvert1.nID.ToString();
                           MyAdvert1.SZURL = BA.URL;
                        }
                        MyAdvert1.DDATEFROM = DateTime.Now;
                        // The start keeps the current time, while the end is midnight of today
                        // plus the days, e.g. 10 days bought on the 3rd run until the 13th at
                        // 00:00.
                        MyAdvert1.DDATETO = DateTime.Now.Date.AddDays(BA.nDays);
                        MyAdvert1.Sold = true;
                        MyAdvert1.DirectLink = true;
                        MyAdvert1.SZColor = BA.szColorBG;
                        MyAdvert1.nID_Owner = US.nID;
                        if (BA.ShowText == 0 && Pic2.PicCount(MyAdvert1.nID) == 0)
                        {
                           MyAdvert1.nShowText = 0;
                        }
                        else
                        {
                           MyAdvert1.nShowText = BA.ShowText;
                        }
                        MyAdvert1.SZTEXTDESC = BA.TextDesc1;
                        MyAdvert1.SZTEXTDESC2 = BA.TextDesc2;
                        // Copying the user's status decides whether AdvertVisit will count visits
                        // and redirect for this advert.
                        MyAdvert1.nStatus = US.nStatut;
                        MyAdvert1.nID_Finance = MyFinance.nID;
                        Advert.Save(SQ, MyAdvert1);
                        SQ.CommitTran();                            
                        Response.Redirect(Tools.PageManager(Tools.Pages.Adverts));
                    }
                }
                else
                {
                    // Shown both when the balance is too low and when the advert is already sold.
                    lblInfo.Text = "Вашата наличност е " + bill.ToString("### ###.00") + "! Не можете да си закупите каре на стойност " + tp.ToString("### ###.00") + " лв.";
                }
            }

        }
    }
}
