/*
 * Lists small adverts filtered by a district and a service chosen from two drop-downs. On first
 * load the lists are filled, their selections are restored from session values, and the adverts
 * are bound. Changing the district rebinds the list with the new choice.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Solnerel;

namespace Solnerel {
    public class SmallAdvert : System.Web.UI.Page {

        protected DropDownList ddlUsluga;
        protected DropDownList ddlRaion;
        protected DataList dlData;

        #region properties

        private string Id_raion {
            get {
                return ddlRaion.SelectedValue;
            }
            set {
                Nomekl.SetDropDownList(ddlRaion, value);
            }
        }

        /// <summary>
        /// The default first-page item has value "0", so it gives 0, as does any non-numeric value.
        /// </summary>
        private int id_raion {
            get {
                return Nomekl.GetInteger(0, Id_raion);
            }
        }

        private string Id_usluga {
            get {
                return ddlUsluga.SelectedValue;
            }
            set {
                Nomekl.SetDropDownList(ddlUsluga, value);
            }
        }

        /// <summary>
        /// A service value that does not parse falls back to 150.
        /// </summary>
        private int id_usluga {
            get {
                return Nomekl.GetInteger(150, Id_usluga);
            }
        }

        #endregion

        #region event handlers

        protected void Page_Load(object sender, EventArgs e) {
            if (!IsPostBack) {
                // Children of district 6663, with a default item of value 0; the parent's cap on
                // sub-districts applies.
                Raion.FillRaioniInList(6663, ddlRaion.Items, "покажи на първа страница");
                Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.Uslugi, ddlUsluga.Items, string.Empty);
                // Runs after the lists are filled so the stored values have items to select.
                SetControls();
                LoadData();
            }
        }

        #endregion

        #region private methods

        private void SetControls() {
            Id_raion = SessionManager.Value(SessionManager.ValueName.RAION1, Session);
            Id_usluga = SessionManager.Value(SessionManager.ValueName.USL, Session);
        }

       
        /// <summary>
        /// Uses seven columns when no district is chosen and five otherwise; the adverts come from
        /// Advert.AdvertList with the application state passed in.
        /// </summary>
        private void LoadData() {
            if (id_raion == 0) {
                dlData.RepeatColumns = 7;
            } else
            {
                dlData.RepeatColumns = 5;
            }
            dlData.DataSource = Advert.AdvertList(id_raion, id_usluga, Application);
            dlData.DataBind();
        }


         #endregion
        #region protected methods

        protected void ddlRaion_Changed(object sender, EventArgs e) {
            LoadData();
        }

        #endregion
    }
}
