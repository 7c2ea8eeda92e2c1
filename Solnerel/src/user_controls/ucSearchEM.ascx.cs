/*
 * Code-behind for a search control. On the first load it fills the check-box lists and drop-downs
 * from nomenclature data, and when the first area drop-down changes it refills the second with the
 * areas belonging to the selected one.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel.user_controls
{
    public class ucSearchEM : System.Web.UI.UserControl
    {
        protected Label lblUsluga;
        protected CheckBoxList lbUsl;
        protected Label lblTypeMessage;
        protected CheckBoxList lbTypeMessage;
        protected Label lblArea;
        protected Label lblArea1;
        protected DropDownList ddlArea1;
        protected Label lblArea2;
        protected DropDownList ddlArea2;
        protected Label lblUserType;
        protected CheckBoxList lbSearchFrom;
        protected Label lblKomision;
        protected DropDownList ddlKomision;
        protected CheckBox CheckBox1;
        protected CheckBox CheckBox2;
        protected MyButton.BasicLinkButton btnSearch;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Filling only when the request is not a postback keeps the items from being added
            // again and preserves the user's selections.
            if (!IsPostBack)
            {
                FillControls();
            }
        }

        private void FillControls()
        {
            //административен район
            Nomenklatura.FillNomenklatura(Nomekl.Nomencl.AdministrativenRaion, lbUsl.Items, string.Empty);
            //преглед от
            Nomenklatura.FillNomenklatura(Nomekl.Nomencl.ObiavaOT, lbSearchFrom.Items, string.Empty);
            //комисионна
            Nomenklatura.FillNomenklatura(Nomekl.Nomencl.Komision, ddlKomision.Items, string.Empty);
            //обяви/търсения
            lbTypeMessage.Items.Add(new ListItem("обяви", "0"));
            // The values 0 and 1 tell listings apart from searches.
            lbTypeMessage.Items.Add(new ListItem("търсения", "1"));
            //района
            Raion.FillRaioniInList(6663, ddlArea1.Items, "--- всички ---");
        }

        /// <summary>
        /// Runs on each change of ddlArea1. The selected value is converted by Nomekl.GetInteger
        /// with 0 as its first argument, and ddlArea2 gets the matching areas under an "all" entry.
        /// </summary>
        protected void ddlArea1_SelectedChange(object sender, EventArgs e)
        {
            //района
            Raion.FillRaioniInList(Nomekl.GetInteger(0, ddlArea1.SelectedValue), ddlArea2.Items, "--- всички ---");
        }
    }
}
