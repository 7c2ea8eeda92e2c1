/*
 * Page class for the contact page: it exposes the embedded connect-with-us user control as CWU and
 * does no work of its own when it loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
    public class ConnectWithUs : System.Web.UI.Page
    {
        protected Solnerel.user_controls.ucConnectWithUs CWU;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
