/*
 * Lets a visitor pick one of the listed exchange banners, shows the final link for it, and saves
 * the banner settings entered in the ban control. On the first request the page fills the two
 * intro labels and binds dlData to the local banner list, which is built from the banner site
 * setting. The item-command handler is wired again on every request. Selecting an item creates a
 * new Banners record, hands its nID to ban and writes the link into lblURL. btnSave_Click then
 * loads the banner by ban.nID and copies the control's fields onto it before saving.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Solnerel
{
    public class BannersExchange : System.Web.UI.Page
    {
        protected Label lblInfoTop;
        protected DataList dlData;
        protected Label lblURL;
        protected Solnerel.user_controls.ucExchangeBanners ban;
        protected MyButton.BasicLinkButton btnSave;
        protected Label lblInfoBottom;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                lblInfoTop.Text = cRTF.GetRTF(RTFTable.IntroBannersTop);
                lblInfoBottom.Text = cRTF.GetRTF(RTFTable.IntroBannersBottom);
                LoadData();
            }
            // The handler is attached on every request, postbacks included, because event
            // subscriptions are not kept between requests; without it a Select click would never
            // reach dlData_ItemCommand.
            dlData.ItemCommand += new DataListCommandEventHandler(dlData_ItemCommand);
        }

        private void dlData_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // DataKeys is indexed by the row's position; the key is the local banner id used to
            // build the link below.
            int nID = (int)dlData.DataKeys[e.Item.ItemIndex];
            if (e.CommandName == "Select")
            {
                Banners NewBanner = new Banners();
                // ban.nID now carries the new record's id, which btnSave_Click later reads to load
                // and update that same banner.
                ban.nID = NewBanner.nID;


                BannersLocal bl = new BannersLocal(nID);
                string bannerUrl = Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.banner_site_url);

                string FinalLink = Nomekl.GetBannerUrl(bl.BannerUrl(bannerUrl), true, NewBanner.nID.ToString());

                ban.Visible = true;
                lblURL.Text = FinalLink;

            }

        }

        public string GetUrl(object url)
        {
            return Nomekl.GetBannerUrl(url.ToString(), false);
        }
        private void LoadData()
        {
            string bannerUrl = Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.banner_site_url);

            dlData.DataSource = BannersLocal.BannersLocalList(bannerUrl);
            dlData.DataBind();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
             Banners b = new Banners(ban.nID);
             b.NID_Raion = ban.nID_Raion;
             b.NSHOWTEXT = ban.nType;
             b.SZTEXT1 = ban.szRed1;
             b.SZTEXT2 = ban.szRed2;
             b.SZURL = ban.szURL;
             b.Save();

             // A picture is stored only when NSHOWTEXT is 0 and a file was posted; the banner's
             // old pictures are removed before the upload is saved under its id.
             if (b.NSHOWTEXT == 0)
             {
                 if (ban.File != null)
                 {
                     Pic2.DeletePics(b.nID);
                     Pic2 pic = new Pic2();
                     pic.nID_OWNER = b.nID;
                     pic.FilePic = ban.File;
                     pic.Save();

                 }

             }

        }

    }
}
