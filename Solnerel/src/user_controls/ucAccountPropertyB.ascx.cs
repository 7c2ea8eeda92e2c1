/*
 * A user control for editing one building listing and managing the session user's offers tied to
 * it. The building's IDs and status sit in hidden labels, so they survive postbacks through view
 * state; setting nID_Property either loads the building and its pictures into the form or clears
 * it. The two area dropdowns cascade: the first-level choice refills the second list. The offers
 * list stays hidden until Show is clicked and is then bound by LoadData, and its row commands
 * delete, toggle, extend or forward an offer and rebind the list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Solnerel;
using MyButton;
using System.Drawing;

namespace Solnerel.user_controls
{
    public class ucAccountPropertyB : System.Web.UI.UserControl
    {
        protected Panel pnlBG;
        protected Label Label2;
        protected Label lblProp_ID;
        protected Label lblID;
        protected Label lblStat;
        protected Label lblTypeProp;
        protected Label lblKomision;
        protected Label lblRaion;
        protected DropDownList ddlTypeProp;
        protected DropDownList ddlPrednazn;
        protected UpdatePanel UpdatePanel1;
        protected DropDownList ddlRaion1;
        protected DropDownList ddlRaion2;
        protected Label lblStrSma;
        protected Label lblStrEtap;
        protected Label lblEtag;
        protected Label lblSrok;
        protected DropDownList ddlStrSma;
        protected DropDownList ddlStrEtap;
        protected DropDownList ddlEtag;
        protected TextBox txtSrok;
        protected Label lblMap;
        protected TextBox txtMap;
        protected Label lblShortDesc;
        protected Label Label1;
        protected TextBox txtShortDesc;
        protected Label lblDesc;
        protected TextBox txtDesc;
        protected user_controls_ucAddPic AddPic;
        protected MyButton.BasicLinkButton btnSavePic;
        protected ucListPic ListPic;
        protected Label lblInfo;
        protected LinkButton btnShowProperty;
        protected LinkButton btnHideProperty;
        protected DataList dlData;

        /// <summary>
        /// Acts only when the sender is ddlRaion1, matched by ID without regard to case: it fills
        /// ddlRaion2 from the area chosen in ddlRaion1 and selects its first entry. A call with any
        /// other sender changes nothing.
        /// </summary>
        private void SetRaion(object sender, EventArgs e)
        {
            if (sender is DropDownList)
            {
                DropDownList ddl = (DropDownList)sender;
                if (ddl.ID.ToUpper() == "DDLRAION1")
                {
                    Raion.FillRaioniInList(Raion1, ddlRaion2.Items, string.Empty);
                    if (ddlRaion2.Items.Count > 0)
                    {
                        ddlRaion2.SelectedIndex = 0;
                        this.SetRaion(ddlRaion2, e);
                    }
                }
            }
        }

        /// <summary>
        /// ddlRaion1 is filled and given a selection before SetRaion runs, since the second list is
        /// built from that selection; setting SelectedIndex to 0 needs the fill to have added at
        /// least one item.
        /// </summary>
        private void FillControls()
        {
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.SgradaPrednaznachenie, ddlPrednazn.Items, "--изберете--", string.Empty);
            Raion.FillRaioniInList(6663, ddlRaion1.Items, string.Empty);
            ddlRaion1.SelectedIndex = 0;
            this.SetRaion(ddlRaion1, null);
            this.SetRaion(ddlRaion2, null);
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.VidObektSgrada, ddlTypeProp.Items, "--изберете--", string.Empty);

            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.TipStr, ddlStrSma.Items, "--изберете--", string.Empty);
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.StroitelenEtap, ddlStrEtap.Items, "--изберете--", string.Empty);
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.Etag, ddlEtag.Items, "--изберете--", string.Empty);
        }

        protected void ddlRaion_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetRaion(sender, e);
        }

        protected void btnShowProperty_Click(object sender, EventArgs e)
        {
            this.dlData.Visible = true;
            this.LoadData(-1);
            this.btnShowProperty.Visible = false;
            this.btnHideProperty.Visible = true;
        }

        protected void btnHideProperty_Click(object sender, EventArgs e)
        {
            this.dlData.Visible = false;
            this.btnShowProperty.Visible = true;
            this.btnHideProperty.Visible = false;
        }

        /// <summary>
        /// On the first load the offers list starts hidden and every dropdown is filled; the colour
        /// list must hold at least 16 entries, since index 15 sets this control's background.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                this.btnHideProperty_Click(sender, e);
                this.FillControls();

                if (Session[MainPageColor.SessionName] == null)
                {
                    Session.Add(MainPageColor.SessionName, MainPageColor.MainPageColorList());
                }

                List<MainPageColor> mainlist = (List<MainPageColor>)Session[MainPageColor.SessionName];

                this.pnlBG.BackColor = Color.FromName(mainlist[15].ColorBackGr);
            }

            // Attached on every request, because handlers added in code are not kept across
            // postbacks.
            this.dlData.ItemCommand += dlData_ItemCommand;
        }

        void dlData_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The row key is read as int, so dlData's key field must be an integer column. Each
            // command that changes data saves it and rebinds with LoadData(-1) so the change shows
            // at once.
            int id = (int)dlData.DataKeys[e.Item.ItemIndex];

            if (e.CommandName == "Edit")
            {

            }
            else if (e.CommandName == "Del")
            {
                Property.Del(id);
                this.LoadData(-1);
            }
            else if (e.CommandName == "Active")
            {
                // Active and DeActive set nStatus to 0 and 1; GetBtnStatusCommand picks between
                // them from the row's current status.
                Property prop = new Property(id);
                prop.nStatus = 0;
                prop.Save();

                this.LoadData(-1);
            }
            else if (e.CommandName == "DeActive")
            {
                Property prop = new Property(id);
                prop.nStatus = 1;
                prop.Save();

                this.LoadData(-1);
            }
            else if (e.CommandName == "Actualize")
            {
                Property prop = new Property(id);
                // Sets the offer's day count to 14; Main's last-offers query lists an offer while
                // its update time plus this count has not passed.
                prop.nDays = 14;
                prop.Save();

                this.LoadData(-1);
            }
            else if (e.CommandName == "SendIt")
            {
            }
            else if (e.CommandName == "SendTo")
            {
                // Leaves the control, passing the offer id in the query string of the send page.
                Response.Redirect(Tools.PageManager(Tools.Pages.OfferSendTo) + "?id=" + id.ToString());
            }
        }

        /// <summary>
        /// Lists the session user's offers that belong to the building in lblID, newest update
        /// first; both numbers are placed into the SQL text as integers.
        /// </summary>
        private void LoadData(int status)
        {
            string sql = Property.SQL_Base(status);
            sql += " and P.nID_UserSite = " + UserSite.SessionUser(Session).nID;
            sql += " and P.nID_Building = " + this.nID_Property;
            sql += " order by P.DDATEUPDATE desc";
            SqlQuery q = new SqlQuery();
            SqlDataSet ds = q.ExecDs(sql);
            this.dlData.DataSource = ds;
            this.dlData.DataBind();
        }

        /// <summary>
        /// Held in a hidden label and parsed back by the getter. A positive value shows the picture
        /// upload and save controls; 0 or less hides them.
        /// </summary>
        public int Prop_ID
        {
            get
            {
                return Nomekl.GetInteger(0, lblProp_ID.Text);
            }

            set
            {
                this.lblProp_ID.Text = value.ToString();
                this.AddPic.Visible = value > 0;
                this.btnSavePic.Visible = value > 0;
            }
        }

        /// <summary>
        /// A positive id loads the building and its pictures; 0 or less clears the form and reloads
        /// the picture list with -1. Prop_ID is set along the way, so the upload controls follow
        /// the loaded building.
        /// </summary>
        public int nID_Property
        {
            get
            {
                return Nomekl.GetInteger(0, lblID.Text);
            }

            set
            {
                this.lblID.Text = value.ToString();
                if (value > 0)
                {
                    this.SetControls(value);
                    this.ListPic.ReLoadPic(value);
                }
                else
                {
                    this.ClearControls();
                    this.ListPic.ReLoadPic(-1);
                }
            }
        }

        public int nStat
        {
            get
            {
                return Nomekl.GetInteger(0, lblStat.Text);
            }

            set
            {
                this.lblStat.Text = value.ToString();
            }
        }

        /// <summary>
        /// Resets the form for a new building: Prop_ID 0 hides the upload controls, and the area
        /// lists are refilled and cascaded as in FillControls.
        /// </summary>
        private void ClearControls()
        {
            this.Prop_ID = 0;
            this.ddlPrednazn.SelectedIndex = 0;
            this.ddlTypeProp.SelectedIndex = 0;
            Raion.FillRaioniInList(6663, ddlRaion1.Items, string.Empty);
            ddlRaion1.SelectedIndex = 0;
            this.SetRaion(ddlRaion1, null);
            this.SetRaion(ddlRaion2, null);

            this.StrSma = 0;
            this.StrEtap = 0;
            this.Prednazn = 0;
            this.TypeBuilding = 0;
            this.Etag = 0;
            this.Desc = string.Empty;
            this.txtMap.Text = string.Empty;
        }

        /// <summary>
        /// Raion1 is set before Raion2 because the Raion1 setter refills ddlRaion2 through
        /// SetRaion; a Raion2 chosen first would be lost in that refill.
        /// </summary>
        private void SetControls(int value)
        {
            PropertyBuilding p = new PropertyBuilding(value);
            this.Prop_ID = p.NPROP_ID;
            this.Prednazn = p.NPREDNAZN;
            this.TypeBuilding = p.NTYPEBUILDING;
            this.Raion1 = p.Raion1.nID_Atribut;
            this.Raion2 = p.Raion2.nID_Atribut;

            this.StrSma = p.NSTRSMA;
            this.StrEtap = p.NSTRETAP;
            this.Etag = p.NETAG;
            this.Desc = p.SZDESC;
            this.szMap = p.szMap;

            this.nStat = p.nStatut;
            this.ShortDesc = p.SZSHORTDESC;
            this.Srok = p.SZSROK;
        }

        /// <summary>
        /// Builds a picture URL with id, w and h query values; a null argument throws.
        /// </summary>
        public string FormatURL(object id, object w, object h)
        {
            return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString() + "&h=" + h.ToString();
        }

        public string GetURL_MakeVIP(object id, object type)
        {
            return "MakeVIP.aspx?id=" + id.ToString() + "&type=" + type.ToString();
        }

        /// <summary>
        /// Button text by status: "0" gets one label, any other value the other, matching
        /// GetBtnStatusCommand.
        /// </summary>
        public string GetBtnStatusText(object status)
        {
            if (status.ToString() == "0")
            {
                return "Направи неактуална";
            }
            else
            {
                return "Направи актуална";
            }
        }

        /// <summary>
        /// Returns the command that flips the status: "0" gives DeActive, anything else Active;
        /// dlData_ItemCommand handles both.
        /// </summary>
        public string GetBtnStatusCommand(object status)
        {
            if (status.ToString() == "0")
            {
                return "DeActive";
            }
            else
            {
                return "Active";
            }
        }

        /// <summary>
        /// True once valid_to lies in the past; the value is parsed with the current culture, and
        /// an unparseable one throws.
        /// </summary>
        public bool GetBtnActualizeText(object valid_to)
        {
            return DateTime.Parse(valid_to.ToString()) < DateTime.Now;
        }

        public int Prednazn
        {
            get
            {
                return Nomekl.GetInteger(0, this.ddlPrednazn.SelectedValue);
            }

            set
            {
                Nomekl.SetDropDownList(ddlPrednazn, value.ToString());
            }
        }

        public int TypeBuilding
        {
            get
            {
                return Nomekl.GetInteger(0, this.ddlTypeProp.SelectedValue);
            }

            set
            {
                Nomekl.SetDropDownList(ddlTypeProp, value.ToString());
            }
        }

        /// <summary>
        /// Selecting a first-level area also refills ddlRaion2 and selects its first entry, so set
        /// Raion2 after this.
        /// </summary>
        public int Raion1
        {
            get
            {
                return Nomekl.GetInteger(0, this.ddlRaion1.SelectedValue);
            }

            set
            {
                Nomekl.SetDropDownList(ddlRaion1, value.ToString());
                this.SetRaion(ddlRaion1, null);
            }
        }

        public int Raion2
        {
            get
            {
                return Nomekl.GetInteger(0, this.ddlRaion2.SelectedValue);
            }

            set
            {
                Nomekl.SetDropDownList(ddlRaion2, value.ToString());
                this.SetRaion(ddlRaion2, null);
            }
        }

        public int StrSma
        {
            get
            {
                return Nomekl.GetInteger(0, ddlStrSma.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlStrSma, value.ToString());
            }
        }

        public int StrEtap
        {
            get
            {
                return Nomekl.GetInteger(0, ddlStrEtap.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlStrEtap, value.ToString());
            }
        }

        public int Etag
        {
            get
            {
                return Nomekl.GetInteger(0, ddlEtag.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlEtag, value.ToString());
            }
        }

        public string Desc
        {
            get
            {
                return this.txtDesc.Text;
            }
            set
            {
                this.txtDesc.Text = value;
            }
        }

        public string ShortDesc
        {
            get
            {
                return this.txtShortDesc.Text;
            }
            set
            {
                this.txtShortDesc.Text = value;
            }
        }

        public string Srok
        {
            get
            {
                return this.txtSrok.Text;
            }
            set
            {
                this.txtSrok.Text = value;
            }
        }

        public string szMap
        {
            get
            {
                return this.txtMap.Text;
            }
            set
            {
                this.txtMap.Text = value;
            }
        }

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

        /// <summary>
        /// Saves the uploaded picture for the current building, then reloads the list so it shows;
        /// nID_Property must already be set.
        /// </summary>
        protected void btnSavePic_Click(object sender, EventArgs e)
        {
            this.AddPic.Save(nID_Property);
            this.ListPic.ReLoadPic(nID_Property);
        }
    }
}
