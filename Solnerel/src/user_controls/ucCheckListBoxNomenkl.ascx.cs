/*
 * Wraps a titled CheckBoxList whose items come from a nomenclature group, and exposes the title,
 * layout and selection as properties. The selection is read and written as a string through Nomekl
 * helpers. Setting nNomenklaturaGroup fills the list, passing the session's USL value for two
 * groups and an empty string for every other group.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Solnerel.user_controls
{
    public class ucCheckListBoxNomenkl : System.Web.UI.UserControl
    {
        protected Label lblTitle;
        protected CheckBoxList lbData;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        #region Props
        public string szTitle
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }
        public string szSelected
        {
            get { return Nomekl.GetSelectedCheckBoxList(lbData); }
            // Setting converts the string to a list and then marks the matching items of lbData.
            set { Nomekl.SetCheckListBox(lbData, Nomekl.ConvertStringToList(value)); }
        }
        public int RepeatColumnsCount
        {
            get { return lbData.RepeatColumns; }
            set { lbData.RepeatColumns = value; }
        }
        public RepeatDirection RepeatColumnsDirection
        {
            get { return lbData.RepeatDirection; }
            set { lbData.RepeatDirection = value; }
        }
        public int nWidth
        {
            get { return (int)lbData.Width.Value; }
            // An int converts to a pixel Unit; the getter truncates Value to int whatever the unit
            // type, so a 50% width would read back as 50.
            set { lbData.Width = (Unit)value; }
        }
        /// <summary>
        /// This property is write-only: assigning a group fills lbData's items from that group.
        /// </summary>
        public int nNomenklaturaGroup
        {
            set
            {


                switch (value)
                {
                    case (int)Nomenklatura.Group.Konstruktivna:
                    case (int)Nomenklatura.Group.SificTransport:
                        // Only these two groups are filtered by the session's USL value.
                        Nomenklatura.FillNomenklatura(value, lbData.Items, SessionManager.Value(SessionManager.ValueName.USL, Session));
                        break;
                    default:
                        Nomenklatura.FillNomenklatura(value, lbData.Items, string.Empty);
                        break;


                }
            
            }
        }
        #endregion
    }
}
