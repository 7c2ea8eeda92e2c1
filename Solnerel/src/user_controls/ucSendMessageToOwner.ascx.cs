/*
 * Contact form that emails a property owner: SendTo stores the recipient address in lblMail, and
 * on send the address is read back from that label, which keeps it across postbacks, and the
 * HTML-encoded sender name, phone, email and note are joined into the message body; the label
 * under the form reports whether SendMail.Send succeeded.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Solnerel;

namespace Solnerel.user_controls
{
	public partial class ucSendMessageToOwner : System.Web.UI.UserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}

		public string SendTo
		{
			set
			{
				this.lblMail.Text = value;
			}
		}

		private string Message
		{
			get
			{
				// Each user field is encoded before being joined with <br> tags, so typed markup
				// shows as text in the mail.
				return "подател: " + HttpUtility.HtmlEncode(this.txtYourName.Text) + "<br>тел: " + HttpUtility.HtmlEncode(this.txtContactTel.Text) + "<br>email: " + HttpUtility.HtmlEncode(txtContactMail.Text) + "<br><br><br>" + HttpUtility.HtmlEncode(this.txtNote.Text);
			}
		}

		protected void btnSend_Click(object sender, EventArgs e)
		{
			SendMail sm = new SendMail();

			sm.SendTo(lblMail.Text);
			sm.Message = this.Message;
			if (sm.Send(true))
			{
				this.lblRes.Text = "Съобщението беше изпратено успешно!";
			}
			else
			{
				this.lblRes.Text = "Грешка при изпращане!";
			}
		}
	}
}
