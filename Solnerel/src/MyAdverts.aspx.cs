/*
 * Lists the session user's adverts and lets the user extend one by paying for extra days out of
 * the account balance. An Edit command loads the chosen advert into the BA control and swaps the
 * list for the editor; btnClose_Click swaps them back. btnEdit_Click prices the added days from
 * the advert's service and region and checks the balance. Inside one transaction it then records
 * the charge as an expense and saves the advert with its new text, link, colour, end date and
 * display mode. A successful save refreshes the balance, the view and the list; an insufficient
 * balance only writes a message into lblInfo.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;

namespace Solnerel
{
    public class MyAdverts : System.Web.UI.Page
    {
        protected Label lblTotal;
        protected Label lblInfo;
        protected Solnerel.user_controls.ucAdvertBuy BA;
        protected MyButton.BasicLinkButton btnEdit;
        protected MyButton.BasicLinkButton btnClose;
        protected DataList dlAdvert;

        private void SetTotalBill()
        {
            UserSite user = UserSite.SessionUser(Session);
            double Bill = Finance.UserFinance(user.nID);
            lblTotal.Text = "Вашата сметка към момента е " + Bill.ToString("### ###.00") + " лв.";
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                LoadData();
                SetTotalBill();
            }
            // Attached on every request, because the subscription is lost between postbacks.
            dlAdvert.ItemCommand += new DataListCommandEventHandler(dlAdvert_ItemCommand);
        }

        private void dlAdvert_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The row's data key is the advert id that the editor receives.
            int id = (int)dlAdvert.DataKeys[e.Item.ItemIndex];

            switch (e.CommandName)
            {
                case "Edit":
                    BA.Visible = true;
                    // The editor gets the advert id and the list is hidden, so only the editor and
                    // its two buttons show until btnClose_Click reverses exactly these settings.
                    BA.SetAllValue = true;
                    BA.ID_Advert = id;
                    btnEdit.Visible = true;
                    btnClose.Visible = true;
                    dlAdvert.Visible = false;
                    break;
            }
        }

        protected void btnClose_Click(object sender, EventArgs e)
        {
            BA.Visible = false;
            BA.SetAllValue = false;
            btnEdit.Visible = false;
            btnClose.Visible = false;
            dlAdvert.Visible = true;
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            UserSite uSite = UserSite.SessionUser(Session);
            if (uSite.nID > 0)
            {
                // Only the days added beyond the advert's previous count are charged. For example,
                // 30 requested against 20 already held gives 10 days, and TotalPrice is the price
                // per day times 10.
                int DaysForPay = BA.nDays - BA.OldCountDays;
                double Bill = Finance.UserFinance(uSite.nID);
                Advert adv = new Advert(BA.ID_Advert);
                double PricePerDay = Advert.GetPrice(adv.NID_USLUGA, adv.nID_Raion);
                double TotalPrice = PricePerDay * DaysForPay;
                // A balance exactly equal to the price is enough.
                if (Bill >= TotalPrice)
                {
                    // The expense record and the advert save share one SqlQuery, and the commit is
                    // reached only after both saves; the finally block disposes the query whether
                    // or not the commit was reached.
                    SqlQuery sql = new SqlQuery();
                    try
                    {
                        Advert NewAdvert = new Advert(BA.ID_Advert);
                        sql.BeginTran();
                        Finance fin = new Finance();
                        fin.nID_UserSite = uSite.nID;
                        fin.nType = (int)Finance.StateOperation.RAZHOD;
                        fin.nValue = TotalPrice;
                        fin.szDesc = "Покупка на рекламно малко каре за " + BA.nDays.ToString() + " дни";
                        Finance.Save(sql, fin);


                        NewAdvert.SZTEXT = BA.Text;
                        NewAdvert.SZURL = BA.URL;
                        // A link that is empty after trimming is replaced by the advert's own
                        // display page for its id, and BA is given the same value.
                        if (NewAdvert.SZURL.Trim() == string.Empty)
                        {
                            BA.URL = "ShowClientAdvert.aspx?id=" + NewAdvert.nID.ToString();
                            NewAdvert.SZURL = BA.URL;
                        }
                        // The days paid run from today for an advert that has already ended.
                        NewAdvert.DDATETO = (NewAdvert.DDATETO < DateTime.Now.Date ? DateTime.Now.Date : NewAdvert.DDATETO).AddDays(DaysForPay);
                        NewAdvert.Sold = true;
                        NewAdvert.DirectLink = true;
                        NewAdvert.SZColor = BA.szColorBG;
                        NewAdvert.nID_Owner = uSite.nID;
                        if (BA.ShowText == 0 && Pic2.PicCount(NewAdvert.nID) == 0)
                            NewAdvert.nShowText = 0;
                        else NewAdvert.nShowText = BA.ShowText;

                        NewAdvert.SZTEXTDESC = BA.TextDesc1;
                        NewAdvert.SZTEXTDESC2 = BA.TextDesc2;

                        Advert.Save(sql, NewAdvert);

                        sql.CommitTran();

                        // The refresh runs only after the commit: first the balance label, then
                        // the editor is closed, then the list is rebound with the saved advert.
                        SetTotalBill();
                        btnClose_Click(sender, e);
                        LoadData();
                    }
                    finally
                    {
                        if (sql != null) sql.Dispose();
                    }

                }
                else
                {
                    lblInfo.Text = "Вашата наличност е " + Bill.ToString("### ###.00") + "! Не можете да си закупите каре на стойност " + TotalPrice.ToString("### ###.00") + " лв.";
                }
            }
        }
        private void LoadData()
        {
            UserSite uSite = UserSite.SessionUser(Session);
            dlAdvert.DataSource = Advert.AdvertList(0, 0, 135, 45, uSite.nID);
            dlAdvert.DataBind();

            // For user 7 the link is the default site's Offers.aspx with ?user=7.
            BA.SetLinkToMyOffer("http://" + Nomekl.DefaultSite + "/Offers.aspx?user=" + uSite.nID.ToString());
        }
        public Color GetColor(object color)
        {
            // FromName turns a stored colour name into a Color; an unknown name gives a Color that
            // is not a known colour rather than throwing.
            return System.Drawing.Color.FromName(color.ToString());
        }

    }
}
