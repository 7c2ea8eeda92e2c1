/*
 * Handles a password reset: the entered user name is looked up, and its stored e-mail must match
 * the one typed in. A generated password is then mailed out and stored only after the mail has
 * gone.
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
    public class ForgotPass : System.Web.UI.Page
    {
        protected Label lblUserName;
        protected TextBox txtUserName;
        protected Label lblMeil;
        protected TextBox txtMail;
        protected MyButton.BasicLinkButton btnSend;
        protected Label lblInfo;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btnSend_Click(object sender, EventArgs e)
        {
            UserSite us = UserSite.CheckExistingUserName(txtUserName.Text.Trim());
            string newpass;
            SendMail sm; 
            if (us!=null )
            {
                // The comparison ignores case; the user name is trimmed but the e-mail text is
                // not.
                if (us.szEmail.ToUpper() == txtMail.Text.ToUpper())
                {
                    //генерираме нова парола
                    newpass = UserSite.GeneratePass();
                    //пращаме паролата
                    sm = new SendMail();
                    sm.Message = "Вашата нова парола е: " + newpass;
                    sm.SendTo(us.szEmail);
                    // The password is changed only after the mail was sent, so a failed send
                    // leaves the old password working, and the label tells the user so.
                    if (sm.Send(true))
                    {
                        //сменяме паролата
                        us.szPass = newpass;
                        us.ChangePass();
                        lblInfo.Text = "Вашата нова парола беше изпратена успешно!";
                    }
                    else
                    {
                        lblInfo.Text = "Неуспешно изпращане на нова парола! Тя все още не е сменена! Свържете се с екипа ни!";
                    }
                }
                else
                {
                    // The entered e-mail is HTML-encoded before it is placed in the label text.
                    lblInfo.Text = "Въведеният email " + HttpUtility.HtmlEncode(txtMail.Text) + " не съответсва на посочения за това потребителско име!";
                }
            }
            else
            {
                lblInfo.Text = "Несъществуващо потребителско име!";
            }
            
        }
    }
}
