/*
 * Runs on every page that uses this master, reading shared state from session: the signed-in user,
 * the search district, a cached color list and a one-time message. Page_Load first applies the
 * login gate, whose redirect ends the request. On first load only, it then binds the exchange
 * links, styles their panel from the color list, fills the top banner cells 1 and 4, and shows and
 * loads the account panels for a signed-in user. Postbacks skip all of that setup.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using Solnerel;


/// <summary>
/// Site master page: blocks pages that need a login, fills banners and exchange links, and shows
/// the panels that belong to a signed-in user.
/// </summary>
public class MasterPage : System.Web.UI.MasterPage
{
    protected System.Web.UI.HtmlControls.HtmlForm masterform;
    protected System.Web.UI.ScriptManager scrManager;
    protected System.Web.UI.HtmlControls.HtmlTable tblTopBanner;
    protected Solnerel.user_controls.ucLogIn UcLogIn1;
    protected System.Web.UI.HtmlControls.HtmlTableCell tblTopBannerR1;
    protected Solnerel.user_controls.ucMainMenu mainMenu;
    protected Solnerel.user_controls.ucLeftMenu LeftMenu;
    protected System.Web.UI.HtmlControls.HtmlTableCell tblTopBannerR4;
    protected MyButton.SmallMenu btnTakeAsFirstPage;
    protected MyButton.SmallMenu btnAddToFavorites;
    protected MyButton.SmallMenu btnConnectWithUs;
    protected Solnerel.user_controls.ucAccountEMessages EM;
    protected Solnerel.user_controls.ucBills Bill;
    protected Solnerel.ucMyAdverts MyAdvInfo;
    protected Solnerel.user_controls.ucOffers OfferInfo;
    protected Solnerel.user_controls.ucGoogleAdverts Google;
    protected System.Web.UI.WebControls.ContentPlaceHolder mainContent;
    protected System.Web.UI.WebControls.Panel pnlExchangeLinks;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div3;
    protected System.Web.UI.WebControls.Label lblTitleExchangeLinks;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div2;
    protected System.Web.UI.WebControls.DataList dlExchangeLinks;

    /// <summary>
    /// District id of the current search, read from session on each access; used only for exchange
    /// links off the main page.
    /// </summary>
    private int ID_Raion1
    {
        get
        {
            return Nomekl.GetInteger(0, SessionManager.Value(SessionManager.ValueName.RAION1, Session));
        }
    }
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // A page that needs a login with no one signed in is redirected to registration, carrying
        // a message that the registration page shows.
        if (Tools.NeedLogIn(Request.RawUrl)
            && UserSite.SessionUser(Session).szUserName == string.Empty)
        {
            // NewRegistration reads this MESSAGE value on its first load and shows it in its info
            // label.
            SessionManager.SetValueByName(SessionManager.ValueName.MESSAGE,
                                                           "Това е услуга за регистрирани потребители! Моля, регистрирайте се или използвайте вашият акаунт!",
                                                           Session);

            // Response.Redirect with only a URL ends the response, so nothing below runs for a
            // blocked request.
            Response.Redirect(Tools.PageManager(Tools.Pages.NewRegistration));
        }
        
        // Banners, colors and user panels are built only here, so a postback does not rebuild
        // them.
        if(!IsPostBack)
        {
#region BANNER_EXCHANGE_LINKS
            // The main page shows exchange links for district 0; other pages use the district from
            // the current search.
            if (Request.RawUrl.Contains("Main.aspx"))
            {
                // The last three arguments are the same on both branches; only the district
                // differs.
                dlExchangeLinks.DataSource = Banners.BannersList(0, 103, 38, 3);
            }
            else
            {
                dlExchangeLinks.DataSource = Banners.BannersList(ID_Raion1,
                                                                    103,
                                                                    38,
                                                                    3); //exchange links

            }
            dlExchangeLinks.DataBind();
            
#region PANEL_EXCHANGE_LINKS
            // The color list is loaded once per session; entry 7 styles the exchange links panel.
            if (Session[MainPageColor.SessionName] == null)
            {
                // Offers.Execute fills the same session entry, so whichever page runs first loads
                // the list for the session.
                List<MainPageColor> mpc = MainPageColor.MainPageColorList();
                Session.Add(MainPageColor.SessionName, mpc);
            }

            // The list must hold at least eight entries for index 7; Offers also reads entries 6
            // and 14 of it.
            List<MainPageColor> mpc2 = ( List<MainPageColor>)Session[MainPageColor.SessionName];
            pnlExchangeLinks.BackColor = System.Drawing.Color.FromName(mpc2[7].ColorBackGr);
            lblTitleExchangeLinks.ForeColor = System.Drawing.Color.FromName(mpc2[7].ColorFont);

            lblTitleExchangeLinks.Text = mpc2[7].szTitle;
#endregion
#endregion

            // Banner slots 1 and 4 go to cells R1 and R4, and both use the same advert URL
            // setting.
            tblTopBannerR1.InnerHtml = BannersMain.GetBanner(1, Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.banner_site_advert_url));
            tblTopBannerR4.InnerHtml = BannersMain.GetBanner(4, Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.banner_site_advert_url));

            #region SHOW_HIDE_USER_RIGHT_MENU

            // The user is read again here because the login gate above tests szUserName, while the
            // panels test nID.
            UserSite lLogInUser = UserSite.SessionUser(this.Session);

            // The user panels are shown and filled only for a signed-in user, nID above zero.
            Bill.Visible = lLogInUser.nID > 0;
            OfferInfo.Visible = lLogInUser.nID > 0;
            EM.Visible = lLogInUser.nID > 0;
            MyAdvInfo.Visible = lLogInUser.nID > 0;

            if (lLogInUser.nID > 0)
            {
                // Each panel loads its own data from the user id; they are called only when nID is
                // above zero, so a hidden panel is never filled.
                Bill.SetBill(lLogInUser.nID);
                OfferInfo.SetOffers(lLogInUser.nID);
                EM.SetEMessageCount(lLogInUser.nID);
                MyAdvInfo.Set(lLogInUser.nID);
            }

            #endregion
        }
    }
    
    protected void btnConnectWithUs_Click(object sender, EventArgs e)
    {
        Response.Redirect(Tools.PageManager(Tools.Pages.ConnectWithUs));
    }
}
