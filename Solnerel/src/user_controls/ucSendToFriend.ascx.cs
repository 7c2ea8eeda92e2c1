/*
 * Emails the note text to the address typed in the form. The trimmed address is validated first,
 * then a SendMail is filled with the recipient, the message and the sender field as its subject.
 * The label shows success, a send error or an invalid address.
 */
namespace Solnerel.user_controls {
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    public class ucSendToFriend : System.Web.UI.UserControl {
        protected System.Web.UI.WebControls.Label lblMail;
        protected System.Web.UI.WebControls.TextBox txtMail;
        protected System.Web.UI.WebControls.Label lblNote;
        protected System.Web.UI.WebControls.TextBox txtNote;
        protected System.Web.UI.WebControls.Label lblSender;
        protected System.Web.UI.WebControls.TextBox txtSender;
        protected System.Web.UI.WebControls.Label lblRes;
        protected MyButton.BasicLinkButton btnSend;

        protected void Page_Load(object sender, System.EventArgs e) {
        }
        /// <summary>
        /// The host page can set this note before the user sends.
        /// </summary>
        public string Message {
            get {
                return txtNote.Text;
            } set {
                txtNote.Text = value;
            }
        }
        /// <summary>
        /// Trimmed, so spaces around the address do not fail validation.
        /// </summary>
        private string Mail { get { return txtMail.Text.Trim(); } }
        protected void btnSend_Click(object sender, System.EventArgs e) {
            if (SendMail.ValidMail(Mail)) {
                SendMail to = new SendMail();
                to.SendTo(txtMail.Text);
                to.Message = this.Message;
                // The sender field is used as the mail subject.
                to.Subject = txtSender.Text;
                // The bool returned by Send picks the success or error text.
                if (to.Send(true)) {
                    lblRes.Text = "Съобщението беше изпратено успешно!";
                } else {
                    lblRes.Text = "Грешка при изпращане!";
                }
            } else {
                lblRes.Text = "Невалиден email на получателя!";
            }
        }
    }
}
