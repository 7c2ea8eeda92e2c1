/*
 * Edits one property listing through its form controls. The control keeps no fields of its own:
 * every value lives in a control, and the ids (Prop_ID, nID_Property, nStat) are stored as label
 * text and parsed back with Nomekl.GetInteger, using 0 as the fallback. Assigning nID_Property is
 * the entry point. It rebuilds every list with FillControls, then either loads a record through
 * SetControls or resets the form through ClearControls, and finally reloads the picture list.
 * Several setters have side effects: Usluga refills the type and extras lists, Raion1 refills
 * ddlRaion2, and nID_Building copies building fields over the form, so the order of assignments
 * matters.
 */
namespace Solnerel.user_controls
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using MyButton;

    public class ucAccountProperty : System.Web.UI.UserControl
    {
        protected Panel pnlBG;
        protected Label Label1;
        /// <summary>
        /// This label, lblID and lblStat hold Prop_ID, nID_Property and nStat as text; their
        /// getters parse the text back and return 0 when it is not a number.
        /// </summary>
        protected Label lblProp_ID;
        protected Label lblID;
        protected Label lblStat;
        protected Label lblBuilding;
        protected DropDownList ddlBuilding;
        protected Label lblUsluga;
        protected Label lblRaion;
        protected Label lblKomision;
        protected DropDownList ddlUsluga;
        protected DropDownList ddlRaion1;
        protected DropDownList ddlRaion2;
        protected DropDownList ddlKomision;
        protected Label lblTipImot;
        protected Label lblStrSma;
        protected Label lblStrEtap;
        protected Label lblSyst;
        protected DropDownList ddlTipImot;
        protected DropDownList ddlStrSma;
        protected DropDownList ddlStrEtap;
        protected DropDownList ddlSyst;
        protected Label lblCena;
        protected Label lblValuta;
        protected Label lblPlosht;
        protected Label lblEtag;
        protected Label lblEtagTotal;
        protected TextBox txtCena;
        protected DropDownList ddlValuta;
        protected TextBox txtPlosht;
        protected DropDownList ddlEtag;
        protected DropDownList ddlEtagTotal;
        protected Label lblOtopl;
        protected Label lblDays;
        protected Label lblClientNum;
        protected Label lblStatus;
        protected DropDownList ddlOtoplenie;
        /// <summary>
        /// Backs the Days property; FillControls fills it with the values 7 to 45.
        /// </summary>
        protected DropDownList ddlActualnost;
        protected TextBox txtClientNum;
        protected DropDownList ddlStatus;
        protected Label lblExtras;
        protected CheckBoxList lbExtras;
        protected Label lblMap;
        protected TextBox txtMap;
        protected Label lblDesc;
        protected TextBox txtDesc;
        protected CheckBox chbAlarmMe;
        protected user_controls_ucAddPic AddPic;
        protected BasicLinkButton btnSavePic;
        protected ucListPic ListPic;

        /// <summary>
        /// Only a change of the first area list refills the second one; passing the second list
        /// does nothing here.
        /// </summary>
        private void SetRaion(object sender, EventArgs e)
        {
            // The event args are never read, so calls from within this class pass null for e.
            if (sender is DropDownList)
            {
                DropDownList ddl = (DropDownList)sender;
                // The ID is compared upper-cased, so the match works whatever the casing of the
                // control ID in the markup.
                if (ddl.ID.ToUpper() == "DDLRAION1")
                {
                    // Refills the sub-areas for the chosen first-level area, then selects the
                    // first entry. The recursive call with ddlRaion2 keeps the chain going for
                    // that list without refilling anything.
                    Raion.FillRaioniInList(this.Raion1, this.ddlRaion2.Items, string.Empty);
                    if (ddlRaion2.Items.Count > 0)
                    {
                        // Selecting the first sub-area makes Raion2 return that entry's id
                        // straight after a refill.
                        ddlRaion2.SelectedIndex = 0;
                        SetRaion(ddlRaion2, e);
                    }
                }
            }
        }

        public void FillControls()
        {
            // Services are filled with no placeholder entry, and Usluga is read a few lines below
            // to filter property types and extras by the current service.
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.Uslugi, ddlUsluga.Items, string.Empty);
            // The first area list always starts from the children of the fixed parent 6663, the
            // same root used for the profile page's area list.
            Raion.FillRaioniInList(6663, ddlRaion1.Items, string.Empty);
            ddlRaion1.SelectedIndex = 0;
            // The first list must be selected before SetRaion runs, because it reads Raion1 to
            // fill the second list.
            this.SetRaion(ddlRaion1, null);
            this.SetRaion(ddlRaion2, null);
            // Choosing a building later can overwrite the area lists filled above, through
            // SetBuilding.
            PropertyBuilding.BuildingList("самостоятелен имот", ddlBuilding.Items);
            // Property types and extras depend on the chosen service, so ddlUsluga has to be
            // filled before these two lists.
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.VidoveImoti, ddlTipImot.Items, "--изберете--", this.Usluga.ToString());
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.TipStr, ddlStrSma.Items, "--изберете--", string.Empty);
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.StroitelenEtap, ddlStrEtap.Items, "--изберете--", string.Empty);
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.Komision, ddlKomision.Items, "--изберете--", string.Empty);
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.Otoplenie, ddlOtoplenie.Items, "--изберете--", string.Empty);
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.ExtriImoti, lbExtras.Items, string.Empty,this.Usluga.ToString());
            // Currencies get no placeholder entry, so ClearControls resets this list by index 0
            // rather than by value.
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.Valuta, ddlValuta.Items, string.Empty);
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.Systoianie, ddlSyst.Items, "--изберете--", string.Empty);
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.Etag, ddlEtag.Items, "--изберете--", string.Empty);
            // Both floor lists come from the same Etag group, so the floor and the total-floor
            // lists offer the same choices.
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.Etag, ddlEtagTotal.Items, "--изберете--", string.Empty);

            // Clearing first matters because every nID_Property assignment calls FillControls
            // again; without it the day choices would be added once per call.
            ddlActualnost.Items.Clear();
            // The validity choices run from 7 to 45 days, and ClearControls selects the last one,
            // 45.
            for (short i = 7; i <= 45; i++)
            {
                // The item text carries a suffix, but the value is the bare number that Days
                // parses and sets.
                ddlActualnost.Items.Add(new ListItem(i.ToString() + " дни", i.ToString()));
            }

            // Cleared for the same reason as the day list, then given two fixed entries with
            // values 0 and 1.
            ddlStatus.Items.Clear();
            ddlStatus.Items.Add(new ListItem("Актуална", "0"));
            ddlStatus.Items.Add(new ListItem("Неактуална", "1"));
            ddlStatus.SelectedIndex = 0;
        }

        /// <summary>
        /// Shared handler for the area lists; only a change of ddlRaion1 leads to any work in
        /// SetRaion.
        /// </summary>
        protected void ddlRaion_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetRaion(sender, e);
        }

        protected void ddlTipImot_SelectedIndexChange(object sender, EventArgs e)
        {
        }

        protected void ddlUsluga_SelectedIndexChange(object sender, EventArgs e)
        {
            // A change of service refills the type and extras lists with no placeholder entry,
            // unlike FillControls.
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.VidoveImoti, ddlTipImot.Items, string.Empty, this.Usluga.ToString());
            Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.ExtriImoti, lbExtras.Items, string.Empty, this.Usluga.ToString());
        }

        protected void ddlBuilding_SelectedIndexChange(object sender, EventArgs e)
        {
            // A selected value that is not a number becomes 0, which SetBuilding ignores.
            SetBuilding(Nomekl.GetInteger(0,ddlBuilding.SelectedValue));
        }

        protected void SetBuilding(int value)
        {
            // Zero or a non-numeric building value copies nothing, so the fields already on the
            // form stay as they are.
            if (value > 0)
            {
                PropertyBuilding building = new PropertyBuilding(value);
                // The building's areas, structure type, stage, floor count and map overwrite the
                // form fields. Raion1 is set before Raion2 so that the second list is refilled
                // first.
                this.Raion1 = building.Raion1.nID_Atribut;
                this.Raion2 = building.Raion2.nID_Atribut;
                this.StrSma = building.NSTRSMA;
                this.StrEtap = building.NSTRETAP;
                this.EtagTotal = building.NETAG;
                this.szMap = building.szMap;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                pnlBG.BackColor = MainPageColor.GetColor(15);
            }
        }

        public int Prop_ID
        {
            get
            {
                // Parses the label text, so a label that was never set returns 0.
                return Nomekl.GetInteger(0, lblProp_ID.Text);
            }
            set
            {
                lblProp_ID.Text = value.ToString();
                // The picture upload and save controls show only for a positive Prop_ID.
                AddPic.Visible = value > 0;
                btnSavePic.Visible = value > 0;
            }
        }

        public int nID_Building
        {
            get
            {
                return Nomekl.GetInteger(0, ddlBuilding.SelectedValue);
            }
            set
            {
                // The list selection changes first, then SetBuilding copies the building's fields.
                // Assigning 0 changes only the selection.
                Nomekl.SetDropDownList(ddlBuilding, value.ToString());
                SetBuilding(value);
            }
        }

        public int nID_Property
        {
            get
            {
                return Nomekl.GetInteger(0, lblID.Text);
            }
            set
            {
                // Every assignment rebuilds all the lists before loading or clearing, so any
                // earlier selection on the form is lost.
                FillControls();
                // The id label is written after FillControls, so btnSavePic_Click later saves
                // pictures under this value.
                lblID.Text = value.ToString();
                if (value > 0)
                {
                    // SetControls reads the property record; a value of zero or less clears the
                    // form and loads the pictures for id -1.
                    SetControls(value);
                    ListPic.ReLoadPic(value);
                }
                else
                {
                    ClearControls();
                    ListPic.ReLoadPic(-1);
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
                lblStat.Text = value.ToString();
            }
        }

        private void ClearControls()
        {
            // Going through the Prop_ID setter also hides the picture upload and save controls.
            Prop_ID = 0;
                // Setting the index directly skips the Usluga setter, so the type and extras lists
                // keep what FillControls loaded for the first service.
                ddlUsluga.SelectedIndex = 0;
                    ddlTipImot.SelectedIndex = 0;
                    // ClearControls is called only from the nID_Property setter, right after
                    // FillControls. It refills the first area list and resets the area chain the
                    // same way.
                    Raion.FillRaioniInList(6663, ddlRaion1.Items, string.Empty);
                    ddlRaion1.SelectedIndex = 0;
                    SetRaion(ddlRaion1, null);
                    SetRaion(ddlRaion2, null);
                    // These lists are reset by value 0 through SetDropDownList, while the service,
                    // type and currency lists are reset by index.
                    StrSma = 0;
                    StrEtap = 0;
                    Systoianie = 0;
                    // Numeric text fields are written through their setters, so they show the text
                    // form of 0.
                    Cena = 0;
                    ddlValuta.SelectedIndex = 0;
                    Plosht = 0;
                    Etag = 0;
                    EtagTotal = 0;
            Komision = 0;
            Status = 0;
            ClientNum = string.Empty;
            Desc = string.Empty;
            // Unchecks every extra.
            Nomekl.SetCheckListBox(lbExtras, false);
            // Selects the last day choice, 45 with the list FillControls builds.
            ddlActualnost.SelectedIndex = ddlActualnost.Items.Count-1;
            txtMap.Text = string.Empty;
            nStat = 0;
            AlarmMe = false;
        }

        private void SetControls(int value)
        {
            // Loads the property record whose id is the value passed to nID_Property.
            Property Pr = new Property(value);
            Prop_ID = Pr.NPROP_ID;
            // The building is applied before the property's own fields, so the fields that follow
            // overwrite whatever the building filled in.
            nID_Building = Pr.NID_Building;
                // Usluga must be set before TipImot and Extras, because its setter refills those
                // lists.
                Usluga = Pr.NUSLUGA;
                    // Raion1 refills ddlRaion2 and selects its first entry, so Raion2 has to be
                    // set after it to keep the stored sub-area.
                    Raion1 = Pr.Raion1.nID_Atribut;
                    Raion2 = Pr.Raion2.nID_Atribut;
                    TipImot = Pr.NTIPIMOT;
                    StrSma = Pr.NTIPSTR;
                    StrEtap = Pr.NSTRETAP;
                    Systoianie = Pr.NSYST;
                    Cena = Pr.NCENA;
                    Valuta = Pr.NVAL;
                    Plosht = Pr.NSIZECLEAR;
                    Etag = Pr.NETAG;
                    EtagTotal = Pr.NETAGTOTAL;
            Komision = Pr.NKOMISION;
            ClientNum = Pr.SZPROP_ID_CLIENT;
            Desc = Pr.SZDESC;
            // The stored extras string is turned into a list by Nomekl.ConvertStringToList before
            // the boxes are checked.
            Extras = Pr.Extras;
            // Heating is stored and set as a string value, not parsed as a number like the other
            // list fields.
            Otopl = Pr.Otoplenie;
            Days = Pr.nDays;
            Status = Pr.nStatus;
            szMap = Pr.szMap;
            nStat = Pr.nStatut;
            AlarmMe = Pr.bAlarmMe;
        }

        public int Usluga
        {
            get
            {
                return Nomekl.GetInteger(0, ddlUsluga.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlUsluga, value.ToString());
                // Raises the change handler by hand, because setting the selection in code does
                // not fire SelectedIndexChanged.
                ddlUsluga_SelectedIndexChange(ddlUsluga, null);
            }
        }

        public int Raion1
        {
            get
            {
                return Nomekl.GetInteger(0, ddlRaion1.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlRaion1, value.ToString());
                // Any earlier Raion2 selection is lost here, because SetRaion refills ddlRaion2
                // and selects its first entry.
                SetRaion(ddlRaion1, null);
            }
        }

        public int Raion2
        {
            get
            {
                return Nomekl.GetInteger(0, ddlRaion2.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlRaion2, value.ToString());
                // SetRaion returns without work for ddlRaion2; only the selection set on the line
                // above takes effect.
                SetRaion(ddlRaion2, null);
            }
        }

        public int TipImot
        {
            get
            {
                return Nomekl.GetInteger(0, ddlTipImot.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlTipImot, value.ToString());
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

        public int Systoianie
        {
            get
            {
                return Nomekl.GetInteger(0, ddlSyst.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlSyst, value.ToString());
            }
        }

        public double Cena
        {
            get
            {
                // Text that does not parse as a number reads as 0.
                return Nomekl.GetDouble(0, txtCena.Text);
            }
            set
            {
                // ToString formats with the current culture, so the decimal separator shown
                // follows the server's culture settings.
                txtCena.Text = value.ToString();
            }
        }

        public int Valuta    
        {
            get
            {
                return Nomekl.GetInteger(0, ddlValuta.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlValuta, value.ToString());
            }
        }

        public double Plosht
        {
            get
            {
                return Nomekl.GetDouble(0, txtPlosht.Text);
            }
            set
            {
                txtPlosht.Text = value.ToString();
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

        public int EtagTotal
        {
            get
            {
                return Nomekl.GetInteger(0, ddlEtagTotal.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlEtagTotal, value.ToString());
            }
        }

        public string Otopl
        {
            get
            {
                // Returns the raw selected value with no parsing or fallback, unlike the integer
                // properties.
                return ddlOtoplenie.SelectedValue;
            }
            set
            {
                Nomekl.SetDropDownList(ddlOtoplenie, value);
            }
        }

        public string Extras
        {
            get
            {
                // The checked extras come back as one string from Nomekl.GetSelectedCheckBoxList;
                // the setter expects a string that ConvertStringToList accepts.
                return Nomekl.GetSelectedCheckBoxList(lbExtras);
            }
            set
            {
                Nomekl.SetCheckListBox(lbExtras, Nomekl.ConvertStringToList(value));
            }
        }

        public int Komision
        {
            get
            {
                return Nomekl.GetInteger(0, ddlKomision.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlKomision, value.ToString());
            }
        }

        public string ClientNum
        {
            get
            {
                return txtClientNum.Text;
            }
            set
            {
                txtClientNum.Text = value;
            }
        }

        public string Desc
        {
            get
            {
                return txtDesc.Text;
            }
            set
            {
                txtDesc.Text = value;
            }
        }

        public int Days
        {
            get
            {
                // Falls back to 21 days when the selection is not a number.
                return Nomekl.GetInteger(21, ddlActualnost.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlActualnost, value.ToString());
            }
        }

        public int Status
        {
            get
            {
                return Nomekl.GetInteger(0, ddlStatus.SelectedValue);
            }
            set
            {
                Nomekl.SetDropDownList(ddlStatus, value.ToString());
            }
        }

        public string szMap
        {
            get
            {
                return txtMap.Text;
            }
            set
            {
                txtMap.Text = value;
            }
        }

        public bool AlarmMe
        {
            get
            {
                return chbAlarmMe.Checked;
            }
            set
            {
                chbAlarmMe.Checked = value;
            }
        }

        protected void btnSavePic_Click(object sender, EventArgs e)
        {
            // Pictures are saved and reloaded under nID_Property, while the visibility of the
            // upload controls follows Prop_ID.
            AddPic.Save(nID_Property);
            ListPic.ReLoadPic(nID_Property);
        }
    }
}
