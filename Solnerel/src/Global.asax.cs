/*
 * Hooks the application lifecycle. At start it reads a database setting through Nomekl.GetSetting
 * and passes it to SqlBag.Init, and at end it calls SqlBag.Shutdown. On an unhandled error it
 * disposes SqlBag.Ctx, logs the base exception's message through Logs.LogInfo, and redirects the
 * client to the error page with the returned log id in the query string. The other event handlers
 * are empty.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;

using Solnerel;

namespace Solnerel
{
    public class Global : System.Web.HttpApplication
    {
        private IContainer components = null;

        public Global()
        {
            InitializeComponent();
        }

        protected void Application_Start(Object sender, EventArgs e)
        {
            // Runs once, when the application starts and before requests are served, so the
            // setting is read a single time per application lifetime.
            string szDB = Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.DB);
            SqlBag.Init(szDB);
        }

        protected void Session_Start(Object sender, EventArgs e)
        {
        }

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_EndRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_Error(Object sender, EventArgs e)
        {
            // Code that runs when an unhandled error occurs
            SqlBag.Ctx.Dispose();

            // GetBaseException unwraps to the innermost exception, so the log holds the root
            // message and not the message of a wrapping exception.
            Exception exc = Server.GetLastError().GetBaseException();
            int logID = Logs.LogInfo("неочаквана грешка:" + exc.Message);
            // The log id ties the error page to the LOGS row just written: a log id of 42 gives
            // the error page address followed by ?id=42.
            Response.Redirect("~/" + Tools.PageManager(Tools.Pages.ErrorPage) + "?id=" + logID.ToString());
        }

        protected void Session_End(Object sender, EventArgs e)
        {
        }

        protected void Application_End(Object sender, EventArgs e)
        {
            SqlBag.Shutdown();
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
