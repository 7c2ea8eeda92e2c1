using System;

namespace Solnerel
{
    /// <summary>
    /// Example host of the user controls no other page hosts. ?group= is the landscape group shown by
    /// ucLandscape, ?owner= the picture owner listed by ucPropListPics; SelectDate starts at today.
    /// </summary>
    public partial class ControlsExample : System.Web.UI.Page
    {
        protected ucLandscape landscape;
        protected user_controls.ucPropListPics propListPics;
        protected SelectDate selectDate;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                landscape.ID_Group = Nomekl.GetInteger(0, Request["group"]);
                propListPics.ID_Owner = Nomekl.GetInteger(0, Request["owner"]);
                selectDate.SetDate(DateTime.Today);
            }
        }
    }
}
