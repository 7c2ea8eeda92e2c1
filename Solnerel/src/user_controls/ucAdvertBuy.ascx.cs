/*
 * Lets a user buy or extend an advert. It shows the service, the area and the unit price, and
 * takes the number of days, text or picture mode, texts, a colour and a link. Setting ID_Advert
 * loads the Advert, sets text limits by area, fills the fields when SetAllValue is true, and
 * starts the days list at the days the advert has left. Hidden fields and labels keep the id, the
 * price and the old day count across postbacks. Save(sql) writes the advert with a period that
 * starts today. Changing the display mode while no id is set saves a new advert first.
 */
using Solnerel;
using Solnerel.user_controls;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Solnerel.user_controls
{
    public partial class ucAdvertBuy : System.Web.UI.UserControl
    {
        /// <summary>
        /// The list runs from start_from to 60 and each value is the plain number. A start above 60
        /// leaves the list empty; a start of 0 adds a "0 дни" item.
        /// </summary>
        private void SetDays(int start_from)
        {
            ddlCountDays.Items.Clear();
            for (int i = start_from; i <= 60; ++i)
            {
                ddlCountDays.Items.Add(new ListItem(i.ToString() + " дни", i.ToString()));
            }
        }
    
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Colours and days are filled only on the first request.
                ListItemCollection coll = Nomekl.GetColors();
                foreach (ListItem li in coll)
                {
                    this.ddlColorBg.Items.Add(li);
                }

                SetDays(1);
                // Calling the handler directly sets which panel shows for the default choice, and
                // runs its save step if no advert id is set yet.
                ddlShowTextPic_Changed(sender, e);

                SetTotalPrice();

                this.lblDesc.Text = cRTF.GetRTF(RTFTable.DescAdvertApprovement);
            }
        }

        public int ID_Advert
        {
            get { return Nomekl.GetInteger(0, lblID.Text); }

            set
            {
                lblID.Text = value.ToString();

                // Only a positive id loads the advert; the code after this block runs for any
                // value.
                if (value > 0)
                {
                    Advert adv = new Advert(value);
                    // The fields are filled only when SetAllValue is true; the text limits, labels
                    // and price below are always set for a positive id.
                    if (this.SetAllValue)
                    {
                        this.Text = adv.SZTEXT;
                        this.URL = adv.SZURL;
                        this.ShowText = adv.nShowText;
                        this.TextDesc1 = adv.SZTEXTDESC;
                        this.TextDesc2 = adv.SZTEXTDESC2;
                        this.szColorBG = adv.SZColor;

                        // Days still left on the current advert, e.g. ending in 5 days gives 5;
                        // the list then starts at 5 so the term cannot be shortened. An advert that
                        // has already ended has 0 days left.
                        int oldCountDays = Math.Max(0, (int)(adv.DDATETO.ToOADate() - DateTime.Now.Date.ToOADate()));
                        this.hfOldCountDays.Value = oldCountDays.ToString();
                        SetDays(oldCountDays);
                    }

                    // An advert with nID_Raion 0 goes on the first page, so its texts are limited
                    // to 16 characters at width 120. Adverts for an area allow 24 characters at
                    // width 200.
                    if (adv.nID_Raion == 0)
                    {
                        txtText.MaxLength = 16;
                        txtText.Width = 120;
                        txtTextDesc1.MaxLength = 16;
                        txtTextDesc1.Width = 120;
                        txtTextDesc2.MaxLength = 16;
                        txtTextDesc2.Width = 120;
                        lblInfo.Text = "Максимална дължина - 16 символа!";
                    }
                    else
                    {
                        txtText.MaxLength = 24;
                        txtText.Width = 200;
                        txtTextDesc1.MaxLength = 24;
                        txtTextDesc1.Width = 200;
                        txtTextDesc2.MaxLength = 24;
                        txtTextDesc2.Width = 200;
                        lblInfo.Text = "Максимална дължина - 24 символа!";
                    }

                    Nomenklatura nom = new Nomenklatura(adv.NID_USLUGA);
                    if (adv.nID_Raion > 0)
                    {
                        Raion rai = new Raion(adv.nID_Raion);
                        lblAreaData.Text = "&nbsp;" + rai.SZNAME + "&nbsp;";
                    }
                    else lblAreaData.Text = "&nbsp;първа страница&nbsp;";

                    lblUslData.Text = "&nbsp;" + nom.SZNAME + "&nbsp;";

                    double price = Advert.GetPrice(adv.NID_USLUGA, adv.nID_Raion);
                    // txtPrice shows the price with the currency added, while lblPrice keeps the
                    // bare number that the Price getter parses for SetTotalPrice.
                    txtPrice.Text = price.ToString() + " лв.";
                    this.lblPrice.Text = price.ToString();
                }
                tblMain.BgColor = szColorBG;
                btnInsideLink.Visible = value > 0;
                // The picture cell shows only for an existing advert in picture mode (ShowText 0).
                this.addPic.Visible = (value > 0 && this.ShowText == 0);

                // -1 is passed when there is no advert.
                if (value > 0) ListPic.ReLoadPic(this.ID_Advert);
                else ListPic.ReLoadPic(-1);

                this.btnInsideLink.NavigateUrl = "../RTF.aspx?id=" + value.ToString();
            }
        }

        /// <summary>
        /// Stored as "True" or "False". bool.Parse throws on an empty value, so this must be set
        /// before ID_Advert is assigned.
        /// </summary>
        public bool SetAllValue
        {
            get { return bool.Parse(this.hfSetAllValue.Value); }
            set { this.hfSetAllValue.Value = value.ToString(); }
        }

        public int OldCountDays
        {
            get { return Nomekl.GetInteger(0, hfOldCountDays.Value); }
        }

        public HtmlTableCell addPic { get { return this.pnlPic1; } }

        public string Text 
        {
            get { return txtText.Text; }
            set { txtText.Text = value; }
        }

        public string TextDesc1
        {
            get { return this.txtTextDesc1.Text; }
            set { this.txtTextDesc1.Text = value; }
        }

        public string TextDesc2
        {
            get { return this.txtTextDesc2.Text; }
            set { this.txtTextDesc2.Text = value; }
        }

        /// <summary>
        /// The getter reads whichever box the radio choice selects, but the setter always writes
        /// the outside-link box.
        /// </summary>
        public string URL
        {
            get 
            {
                if (this.rbOutSiteUrl.Checked)
                    return txtURL.Text;
                else
                    return txtUrlToMyOffer.Text; 
            }
            set { txtURL.Text = value; }
        }

        public int ShowText
        {
            get { return Nomekl.GetInteger(1, ddlShowTextPic.SelectedValue); }
            set 
            { 
                Nomekl.SetDropDownList(ddlShowTextPic, value.ToString());
                ddlShowTextPic_Changed(this.ddlShowTextPic, null);
            }
        }

        public string szColorBG
        {
            get { return ddlColorBg.SelectedValue; }
            set { Nomekl.SetDropDownList(ddlColorBg, value); }
        }

        public int nDays
        {
            get { return Nomekl.GetInteger(7, ddlCountDays.SelectedValue); }
        }

        public void SetLinkToMyOffer(string url)
        {
            this.txtUrlToMyOffer.Text = url;
        }

        public double Price
        {
            get
            {
                return Nomekl.GetDouble(0, lblPrice.Text);
            }
        }

        protected void btnSavePic_Click(object sender, EventArgs e)
        {
            this.AddPic.Save(this.ID_Advert);
            this.ListPic.ReLoadPic(this.ID_Advert);
        }

        protected void ddlShowTextPic_Changed(object sender, EventArgs e)
        {
            pnlPic1.Visible = false;
            pnlText.Visible = false;

            // Index 0 shows the picture cell and 1 shows the text cell; any other index hides
            // both.
            switch (this.ddlShowTextPic.SelectedIndex)
            {
                case 0: this.pnlPic1.Visible = true;  break;
                case 1: this.pnlText.Visible = true;  break;
            }

            if (ID_Advert == 0) this.Save();
        }

        private void Save()
        {
            // The SqlQuery is opened just for this save and disposed afterwards.
            using (SqlQuery sql = new SqlQuery()) { Save(sql); }
        }

        protected void ddlCountDays_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetTotalPrice();
        }

        protected void ddlColorBG_Changed(object sender, EventArgs e)
        {
            this.tblMain.BgColor = this.ddlColorBg.SelectedValue;
        }

        private void SetTotalPrice()
        {
            // The user pays only for days beyond those already left. With Price 2, 10 days chosen
            // and 5 left, the total is 2 × (10 − 5) = 10, shown as "10 лв.".
            this.txtTotalPrice.Text = (this.Price * (Nomekl.GetInteger(0, ddlCountDays.SelectedValue) - this.OldCountDays)).ToString() + " лв.";
        }

        public void Save(SqlQuery sql)
        {

            Advert adv = new Advert(this.ID_Advert);

            adv.SZTEXT = this.Text;
            adv.SZURL = this.URL;
            // An empty or whitespace-only link is replaced with the advert's own page for its id,
            // and written back to the control.
            if (adv.SZURL.Trim() == string.Empty)
            {
                this.URL = "ShowClientAdvert.aspx?id=" + adv.nID.ToString();
                adv.SZURL = this.URL;
            }


            // The period restarts today and runs for the number of days chosen. Because the list
            // starts at the days left, the new end date is never earlier than the old one.
            adv.DDATEFROM = DateTime.Now.Date;
            adv.DDATETO = DateTime.Now.Date.AddDays(Nomekl.GetInteger(7, ddlCountDays.SelectedValue));
            adv.Sold = true;
            adv.DirectLink = true;
            adv.SZColor = this.szColorBG;

            if (this.ShowText == 0 && Pic2.PicCount(adv.nID) == 0) 
                adv.nShowText = 0;
            else 
                adv.nShowText = this.ShowText;


            adv.SZTEXTDESC = this.TextDesc1;
            adv.SZTEXTDESC2 = this.TextDesc2;

            // Uses the caller's SqlQuery, so it runs in whatever transaction the caller holds.
            Advert.Save(sql, adv);
            // The control keeps the saved advert's id, so a new advert is inserted once.
            lblID.Text = adv.nID.ToString();
        }
    }
}
