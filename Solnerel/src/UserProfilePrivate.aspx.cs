/*
 * Lets the signed-in site user edit their profile, manage a logo picture and change their
 * password. Every handler reads the user id from UserSite.SessionUser(Session), where 0 means no
 * user. The first request fills the form from the stored UserSite record. The logo buttons save or
 * delete pictures owned by that id and then call LoadPics to reset which controls show, while
 * btnSave and btnChangePass write back through UserSite.
 */
using System;
using System.Web.UI;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Resources;
using System.Security.Cryptography;
using MyButton;

namespace Solnerel
{
    public class UserProfilePrivate : System.Web.UI.Page
    {
        protected Label lblMessage;
        protected Label lblMainAccount;
        protected Label lblYouAre;
        protected Label Label1;
        protected TextBox txtOldPass;
        protected Label Label2;
        protected TextBox txtPass;
        protected Label Label3;
        protected TextBox txtRePass;
        protected BasicLinkButton btnChangePass;
        protected Label lblProfile;
        protected Label lblName;
        protected TextBox txtName;
        protected Label lblPhone;
        protected TextBox txtPhone;
        protected Label lblMail;
        protected TextBox txtMail;
        protected Label lblArea;
        protected DropDownList ddlRaion;
        protected user_controls_ucAddPic addPic;
        protected ucListPic picList;
        protected BasicLinkButton btnSaveLogo;
        protected BasicLinkButton btnRemoveLogo;
        protected BasicLinkButton btnSave;
        protected Label lblInfo;

        /// <summary>
        /// Shows the upload control and save button only while the user has no picture, the list
        /// whenever there is any, and the remove button only for exactly one; for example, a count
        /// of 2 shows the list alone.
        /// </summary>
        private void LoadPics(int id_owner)
        {
            int count = picList.LoadPics(id_owner);
            addPic.Visible = count == 0;
            picList.Visible = count > 0;
            btnSaveLogo.Visible = count == 0;
            btnRemoveLogo.Visible = count == 1;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Filling the form only on the first request keeps postbacks from overwriting the
            // typed values before the click handlers read them.
            if (!IsPostBack)
            {
                // The list is filled before SetDropDownList so that the stored nOblast value
                // exists in it and can be selected.
                Raion.FillRaioniInList(6663, this.ddlRaion.Items, string.Empty);
                
                int id_user = UserSite.SessionUser(Session).nID;

                if (id_user > 0)
                {
                    UserSite Visitor = new UserSite(id_user);
                    this.txtMail.Text = Visitor.szEmail;
                    this.txtName.Text = Visitor.szName;
                    this.txtPhone.Text = Visitor.szPhone;
                    Nomekl.SetDropDownList(this.ddlRaion, Visitor.nOblast.ToString());
                    if (Visitor.nID_Main > 0)
                    {
                        UserSite Main = new UserSite(Visitor.nID_Main);
                        lblMainAccount.Text = "Акаунт, подакаунт на: " + Main.szUserName + ", " + Main.szName;
                    }
                    else
                    {
                        lblMainAccount.Text = string.Empty;
                    }

                    LoadPics(id_user);
                }

            }
        }

        protected void btnSaveLogo_Click(object sender, EventArgs e)
        {
            int id_user = UserSite.SessionUser(Session).nID;
            // An expired session (id 0) goes to the home page, as in the save handler.
            if (id_user == 0)
                Response.Redirect(Tools.PageManager(Tools.Pages.Main));
            addPic.Save(id_user);
            LoadPics(id_user);
        }

        protected void btnRemoveLogo_Click(object sender, EventArgs e)
        {
            int id_user = UserSite.SessionUser(Session).nID;
            // Response.Redirect with only a URL ends the request, so DeletePics is never reached
            // with id 0.
            if (id_user == 0)
                Response.Redirect(Tools.PageManager(Tools.Pages.Main));
            Pic2.DeletePics(id_user);
            LoadPics(id_user);
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            this.lblInfo.Text = string.Empty;
            int id_user = UserSite.SessionUser(Session).nID;

            if (id_user > 0)
            {
                // Loading the stored user first keeps the fields this form does not edit; only the
                // four shown are overwritten before Save.
                UserSite Visitor = new UserSite(id_user);
                Visitor.szEmail = this.txtMail.Text;
                Visitor.szName = this.txtName.Text;
                Visitor.szPhone = this.txtPhone.Text;
                Visitor.nOblast = Nomekl.GetInteger(0, this.ddlRaion.SelectedValue);
                Visitor.Save();
                lblInfo.Text = "Промените са запазени!";
            }
            else
            { 
                UserSite.ClearSessionUser(Session);
                Response.Redirect(Tools.PageManager(Tools.Pages.Main));
            }
        }

        protected void btnChangePass_Click(object sender, EventArgs e)
        {
            this.lblInfo.Text = string.Empty;
            UserSite Visitor = UserSite.SessionUser(Session);
            // The old password is checked against the session user's name; a result above zero is
            // the matching user id.
            int id_user = UserSite.CheckPass(Visitor.szUserName, this.txtOldPass.Text);

            if (id_user > 0)
            {
                // The two entries must be equal and not blank after trimming, but the untrimmed
                // text is what gets stored.
                if ((txtPass.Text == txtRePass.Text) && (txtPass.Text.Trim() != string.Empty))
                {
                    UserSite user = new UserSite(id_user);
                    user.szPass = txtPass.Text;
                    user.ChangePass();
                    lblInfo.Text = "Паролата е сменена успешно!";
                }
                else
                    lblInfo.Text = "В полетата 'парола' и 'повтори парола' трябва да има въведен еднакъв текст!";
            }
            else
                lblInfo.Text = "Грешна парола!";
        }
    }
}
