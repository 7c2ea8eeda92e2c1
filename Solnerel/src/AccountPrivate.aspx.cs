/*
 * Page that hosts the ucAccountPrivate control through the accountPrivate field; its own Page_Load
 * does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Solnerel.user_controls;

namespace Solnerel
{
    public class AccountPrivate : System.Web.UI.Page
    {
        protected ucAccountPrivate accountPrivate;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
