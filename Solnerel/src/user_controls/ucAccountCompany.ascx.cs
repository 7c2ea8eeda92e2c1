/*
 * Registers a company account. On first load it fills the area list and shows the account type
 * kept in session. On submit it checks the form, saves a new site user with the company details
 * and an optional picture, logs the user in and sends them to their profile. The checks run in a
 * fixed order: terms accepted, user name given, passwords matching and not blank, valid mail, name
 * not taken. The first check that fails writes its message to lblRes and stops.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Solnerel;

namespace Solnerel.user_controls
{
    public partial class ucAccountCompany : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The area choices are filled only on first load; on postbacks the list keeps its
                // items through view state.
                Raion.FillRaioniInList(6663, ddlArea.Items, string.Empty);

                //display account type
                string acctype = SessionManager.Value(SessionManager.ValueName.TYPE_Account, Session,true);

                // The label keeps the account type across postbacks, and btnRegister_Click turns
                // its text into us.nType.
                lblTypeAccount.Text = acctype;

                // Shows "Вие сте" followed by the uppercased SZNAME of the Nomenklatura whose id
                // is the account type.
                lblYouAre.Text = "Вие сте " + (new Solnerel.Nomenklatura(Nomekl.GetInteger(0,acctype))).SZNAME.ToUpper();
            }
        }


        protected void btnRegister_Click(object sender, EventArgs e)
        {
            // Cleared first so a message from an earlier attempt does not stay after this one.
            lblRes.Text = string.Empty;
            if (chbUsloviaReg.Checked)
            {
                if (txtUserName.Text.Trim() != string.Empty)
                {
                    // The passwords are compared untrimmed but must not be blank once trimmed, so
                    // two fields holding only spaces are refused.
                    if (txtPass.Text == txtRePass.Text && txtPass.Text.Trim() != string.Empty)
                    {
                        if (SendMail.ValidMail(txtMail.Text))
                        {
                            // A null result means the user name is free.
                            if (UserSite.CheckExistingUserName(txtUserName.Text) == null)
                            {
                                UserSite us = new UserSite();
                                us.szUserName = txtUserName.Text;
                                us.szPass = txtPass.Text;
                                us.szEmail = txtMail.Text;
                                us.nID_Main = 0;
                                us.szName = txtName.Text;
                                us.szPhone = txtPhone.Text;
                                // The type comes from the label text set on first load, not from
                                // the session.
                                us.nType = Nomekl.GetInteger(0, lblTypeAccount.Text);
                                us.nOblast = Nomekl.GetInteger(0, ddlArea.SelectedValue);
                                us.szAddress = txtAddress.Text;
                                us.szPhone = txtPhone.Text;
                                us.szWebSite = txtWeb.Text;
                                us.szDesc = txtDesc.Text;

                                us.szContactPerson = txtContactPerson.Text;
                                us.szContactPersonMail = txtContactPersonMail.Text;
                                us.szContactPersonTel = txtContactPersonTel.Text;

                                us.szNameDanReg = txtCompanyNameDanReg.Text;
                                us.szAddressDanReg = txtAddressDanReg.Text;
                                us.szBulstat = txtBulstat.Text;
                                us.szMOL = txtMol.Text;
                                
                                // The user is saved first, and its nID is then given to
                                // addPic.Save as the picture's owner and used for the login
                                // record.
                                us.Save();

                                //pic
                                addPic.Save(us.nID);

                                //set required
                                UserSite.SetSessionUser(us, Session);

                                //set time login
                                UserSiteTimeLogin.Insert(Request.UserHostAddress + "->" + Request.UserHostName, us.nID);
                                
                                //redirect to profile user
                                Response.Redirect(Tools.PageManager(Tools.Pages.UserProfile));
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
