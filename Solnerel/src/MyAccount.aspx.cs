/*
 * Shows the session user's balance and a paged list of the user's financial operations, and lets
 * the user transfer money to another user. The operation list is fetched once and cached in
 * Session under session_dl, so paging rebinds from the cached set. Changing the radio-button
 * filter or completing a transfer drops the cache, so the next LoadData queries again with the
 * current filter. A transfer runs only after four checks pass: the entered password's hash matches
 * the stored one, the amount is positive, the amount is within the balance, and the target user
 * resolves to an id above 0. Each failed check writes a message into TM.Info instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

namespace Solnerel
{
    public class MyAccount : System.Web.UI.Page
    {
        protected Label lblAccountInfo;
        protected LinkButton btnTransferMoney;
        protected HtmlTable tblTransferMoney;
        protected Solnerel.user_controls.ucTransferMoney TM;
        protected MyButton.BasicLinkButton btnTransfer;
        protected MyButton.BasicLinkButton btnCloseTransferMoney;
        protected RadioButton rbAll;
        protected RadioButton rbPrihod;
        protected RadioButton rbRazhod;
        protected GridView gvData;
        protected Label lblBotomInfo;

        private void SetAccountInfo()
        {
            // The format "##.##" shows up to two decimals with no forced digits: 12.5 gives
            // "12.5", and 0 gives no digits at all before the currency text.
            lblAccountInfo.Text = "Наличност към момента: " + UserSite.UserBill(UserSite.SessionUser(Session).nID).ToString("##.##") + " лв.";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Attached on every request in Page_Load, which runs before postback events, so pager
            // clicks reach gvData_PageIndexChanging.
            gvData.PageIndexChanging += new GridViewPageEventHandler(gvData_PageIndexChanging);
            if (!IsPostBack)
            {
                LoadData(true);
                SetAccountInfo();
            }
        }

        private void gvData_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The new index is set before rebinding; LoadData() keeps the cached set, so only the
            // visible page changes.
            gvData.PageIndex = e.NewPageIndex;
            LoadData();
            SetInfoPage();
        }
        protected void tipPrihod_Change(object sender, EventArgs e)
        {
            // Removing the cache forces LoadData to query again, using the filter from the radio
            // button that is now checked.
            Session.Remove(session_dl);
            LoadData();
        }

        private void SetInfoPage()
        {
            // For example, PageIndex 0 with 3 pages shows page 1 of 3.
            lblBotomInfo.Text = "Страница " + (gvData.PageIndex + 1).ToString() + " от " + gvData.PageCount.ToString();
        }
        private string session_dl = "dlMyAccount";
        /// <summary>
        /// Maps the radio buttons to an operation type: the PRIHOD or RAZHOD value when one of them
        /// is checked, and -1 otherwise (rbAll or none checked).
        /// </summary>
        private int id_type_prihod
        {
            get 
            {
                int id = -1;
                if (rbPrihod.Checked)
                    id = (int)Finance.StateOperation.PRIHOD;
                else if (rbRazhod.Checked)
                    id = (int)Finance.StateOperation.RAZHOD;
                    return id;
            }
        }
        private void LoadData()
        {
            LoadData(false);
        }
        /// <summary>
        /// clear=true discards the cached set first. When nothing is cached, the list is queried
        /// for the session user and the page index resets to 0, so an old index cannot point past a
        /// shorter list. Otherwise the cached set is reused as it is.
        /// </summary>
        private void LoadData(bool clear)
        {
            SqlDataSet ds = null;

            if (clear)
            {
                Session.Remove(session_dl);
            }

            if (Session[session_dl] == null)
            {
                UserSite user = UserSite.SessionUser(Session);
                ds = Finance.FinanceList(user.nID, id_type_prihod);
                Session[session_dl] = ds;
                gvData.PageIndex = 0;
            }
            ds = (SqlDataSet)Session[session_dl];


            // Paging needs an ICollection; under Mono the SqlDataSet itself binds only as IEnumerable.
            gvData.DataSource = ds.Tables[0].DefaultView;
            gvData.DataBind();

            SetInfoPage();
            

        }

        protected void btnTransferMoney_Click(object sender, EventArgs e)
        {
            tblTransferMoney.Visible = true;
        }

        protected void btnCloseTransferMoney_Click(object sender, EventArgs e)
        {
            tblTransferMoney.Visible = false;
        }

        protected void btnTransfer_Click(object sender, EventArgs e)
        {
            UserSite user = UserSite.SessionUser(Session);
            //pass
            if (Nomekl.CalculateMD5Hash(TM.Pass) == user.szPass)
            {
                double value = TM.Value;
                //balance
                double userBalance = Finance.UserFinance(user.nID);

                if (value > 0)
                {
                    // An amount of 50 against a balance of 40 fails here and sets the
                    // insufficient-funds message; 40 against 40 passes.
                    if (value <= userBalance)
                    {
                        int id_user_to = TM.IdTransferToUser();
                        if (id_user_to > 0)
                        {
                            Finance.TransferMoney(user.nID, id_user_to, value);
                            // The list is refetched and the balance label refreshed so both
                            // reflect the transfer; TM.Info is cleared to drop any earlier error.
                            LoadData(true);
                            SetAccountInfo();
                            TM.Info = string.Empty;
                        }
                        else
                        {
                            TM.Info = "Несъществуващ потребител!";
                        }

                    }
                    else
                    {
                        TM.Info = "Нямате достатъчна наличност!";
                    }

                }
                else
                {
                    TM.Info = "Невалидна сума!";
                }
            }
            else
            {
                TM.Info = "Грешна парола!";
            }
        }
    }
}
