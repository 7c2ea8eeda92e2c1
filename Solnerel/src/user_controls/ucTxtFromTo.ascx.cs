/*
 * User control for a numeric range. Two text boxes hold the from and to values, and two
 * drop-downs, filled with the same numbers by AddValue, copy their selected value into the
 * matching box when the selection changes. Choosing a to value below the current from value resets
 * from to 0 and the from list to its first item.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel.user_controls
{
    public partial class ucTxtFromTo : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

            }
        }

        public string szTitle
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public double nFrom
        {
            get 
            {
                // Converts the box text through Nomekl.GetDouble, so nFrom and nTo always read the
                // current contents of the text boxes.
                return Nomekl.GetDouble(0, txtFrom.Text);
            }
            set 
            { 
                txtFrom.Text = value.ToString(); 
            }
        }

        public double nTo
        {
            get { return Nomekl.GetDouble(0, txtTo.Text); }
            set { txtTo.Text = value.ToString(); }
        }

        public void AddValue(int value)
        {
            ddlFrom.Items.Add(new ListItem(value.ToString(), value.ToString()));
            ddlTo.Items.Add(new ListItem(value.ToString(), value.ToString()));
        }

        protected void ddlFrom_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            txtFrom.Text = ddlFrom.SelectedValue;
        }

        protected void ddlTo_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            txtTo.Text = ddlTo.SelectedValue;
            // Only the to handler checks the order; choosing a from value above the current to
            // value leaves both boxes unchanged.
            if (nFrom > nTo)
            {
                nFrom = 0;
                ddlFrom.SelectedIndex = 0;
            }
        }
    }
}
