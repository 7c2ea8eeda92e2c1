/*
 * Registers a private user account, optionally as a sub-account of a main account whose id is in
 * the session. Page_Load shows that main account's name and type and fills the area list once.
 * btnRegister_Click checks the form in order. Only when every check passes does it save the user,
 * store the picture, sign the user in, log the login and redirect to the private profile page.
 * Each failed check writes one message to lblRes and stops.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Solnerel;

namespace Solnerel.user_controls
{
    public class ucAccountPrivate : System.Web.UI.UserControl
    {
        protected Label lblMessage;
        protected Label lblMainAccount;
        protected Label lblYouAre;
        protected Label Label1;
        protected TextBox txtUserName;
        protected Label Label2;
        protected TextBox txtPass;
        protected Label Label3;
        protected TextBox txtRePass;
        protected Label lblMail;
        protected TextBox txtMail;
        protected Label lblInfo;
        protected Label lblName;
        protected TextBox txtName;
        protected Label lblPhone;
        protected TextBox txtPhone;
        protected Label lblArea;
        protected DropDownList ddlArea;
        protected Label lblPic;
        protected user_controls_ucAddPic addPic;
        protected CheckBox chbUsloviaReg;
        protected Label Label4;
        protected MyButton.BasicLinkButton btnRegister;
        protected Label lblRes;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The main-account labels are refreshed on every request, postbacks included.
            if (Session[UserSite.SessionMainID] != null)
            {
                int id = Nomekl.GetInteger(0, Session[UserSite.SessionMainID].ToString());
                if (id > 0)
                {
                    UserSite us = new UserSite(id);

                    lblMainAccount.Text = "Главен акаунт: " + us.szName;
                    lblYouAre.Text = "Вие сте сътрудник/брокер в " + new Nomenklatura(us.nType).SZNAME;
                }
            }

            if (!IsPostBack)
            {
                // Children of district 6663, with no default item.
                Raion.FillRaioniInList(6663, ddlArea.Items, string.Empty);
            }
        }

        protected void btnRegister_Click(object sender, EventArgs e)
        {
            lblRes.Text = string.Empty;
            
            // Checks run in this order: terms accepted, user name not blank, passwords equal and
            // not blank, e-mail valid, user name not taken. The first failure sets its message and
            // nothing is saved.
            if (chbUsloviaReg.Checked)
            {
                if (txtUserName.Text.Trim() != string.Empty)
                {
                    // A password of only spaces is rejected by the Trim check even when both
                    // fields match.
                    if (txtPass.Text == txtRePass.Text && txtPass.Text.Trim() != string.Empty)
                    {
                        if (SendMail.ValidMail(txtMail.Text))
                        {
                            if (UserSite.CheckExistingUserName(txtUserName.Text) == null)
                            {
                                //регистрация на потребителя
                                int id_main = 0;
                                // Without a main-account id in the session, the new user is saved
                                // with nID_Main 0.
                                if (Session[UserSite.SessionMainID] != null)
                                {
                                    id_main = Nomekl.GetInteger(0, Session[UserSite.SessionMainID].ToString());
                                }

                                UserSite us = new UserSite();
                                us.szUserName = txtUserName.Text;
                                us.szPass = txtPass.Text;
                                us.szEmail = txtMail.Text;
                                us.nID_Main = id_main;
                                us.szName = txtName.Text;
                                us.szPhone = txtPhone.Text;
                                // The account type comes from the chastno_lice setting, or 0 if
                                // that setting is not an integer.
                                us.nType = Nomekl.GetInteger(0, Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.chastno_lice));
                                us.nOblast = Nomekl.GetInteger(0, ddlArea.SelectedValue);
                                us.Save();

                                // Runs after us.Save so the picture is stored under the saved
                                // user's id.
                                addPic.Save(us.nID);

                                // The new user is signed in at once, and the login is recorded
                                // with the client's host address and host name joined by "->".
                                UserSite.SetSessionUser(us, Session);
                                UserSiteTimeLogin.Insert(Request.UserHostAddress + "->" + Request.UserHostName, us.nID);

                                Response.Redirect(Tools.PageManager(Tools.Pages.UserProfilePrivate));
                            }
                            else
                            {
                                lblRes.Text = "Има регистриран потребител с това потребителско име! Опитайте с друго!";
                            }
                        }
                        else
                        {
                            lblRes.Text = "Въведете валиден мейл адрес!";
                        }
                    }
                    else
                    {
                        lblRes.Text = "В полетата 'парола' и 'повтори парола' трябва да има въведен еднакъв текст!";
                    }
                }
                else
                {
                    lblRes.Text = "Въведете потребителско име!";
                }
            }
            else
            {
                lblRes.Text = "За да се регистрирате, трябва да декларирате, че сте съгласни с условията за ползване на сайта!";
            }
        }
    }
}
