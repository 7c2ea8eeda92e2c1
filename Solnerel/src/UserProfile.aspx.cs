/*
 * Lets the signed-in user edit their profile fields, change their password, manage a single logo
 * picture and block or activate sub-accounts. On the first request, Page_Load fills the district
 * list and copies the session user's stored record into the text boxes. It then shows the logo
 * state and the sub-account grid. Each handler reads the user id from the session again and
 * rebuilds a UserSite from it before saving. LoadPics and LoadSubAcc run again after every change
 * so that button visibility and the grid match what is stored.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
    public partial class UserProfile : System.Web.UI.Page
    {
        #region Pictures
        /// <summary>
        /// Visibility follows the picture count: with 0 pictures only the upload control and save
        /// button show; with exactly 1 the list and remove button show; with 2 or more the list
        /// shows but neither button does.
        /// </summary>
        private void LoadPics(Int32 id_owner)
        {
            Int32 nCountPic = picList.LoadPics(id_owner);
            addPic.Visible = nCountPic == 0;
            picList.Visible = nCountPic > 0;
            btnSaveLogo.Visible = nCountPic == 0;
            btnRemoveLogo.Visible = nCountPic == 1;
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Filling only on the first request keeps the user's unsaved edits from being
            // overwritten on postback.
            if (!IsPostBack)
            {
                // The list must be filled before SetDropDownList below selects the user's nOblast,
                // since there is nothing to select until the items exist.
                Raion.FillRaioniInList(6663, ddlRaion.Items, string.Empty);
                Int32 nUserID = UserSite.SessionUser(Session).nID;
                // A non-positive id leaves the form empty and skips the pictures and grid.
                if (nUserID > 0)
                {
                    UserSite user = new UserSite(nUserID);
                    txtAddress.Text = user.szAddress;
                    txtMail.Text = user.szEmail;
                    txtName.Text = user.szName;
                    txtPhone.Text = user.szPhone;
                    txtWebSite.Text = user.szWebSite;
                    txtDesc.Text = user.szDesc;

                    txtContactPerson.Text = user.szContactPerson;
                    txtContactPersonMail.Text = user.szContactPersonMail;
                    txtContactPersonTel.Text = user.szContactPersonTel;
                    txtCompanyNameDanReg.Text = user.szNameDanReg;
                    txtAddressDanReg.Text = user.szAddressDanReg;
                    txtBulstat.Text = user.szBulstat;
                    txtMol.Text = user.szMOL;
                    user.Save();

                    Nomekl.SetDropDownList(ddlRaion, user.nOblast.ToString());
                    // Only a main account, one whose nID_Main is 0, gets the button for creating
                    // sub-accounts.
                    btnCreateSubAccount.Visible = user.nID_Main == 0;
                    this.LoadPics(nUserID);
                    LoadSubAcc(nUserID);
                }
            }
        }

        #region datalist subaccounts
        private void dlSubAccounts_ItemCommand(object source, DataListCommandEventArgs e)
        {
        }


        #endregion
        /// <summary>
        /// Saves the uploaded picture under the user's id, then reloads so the save button hides
        /// and the remove button shows.
        /// </summary>
        protected void btnSaveLogo_Click(object sender, EventArgs e)
        {
            Int32 nUserID = UserSite.SessionUser(Session).nID;
            addPic.Save(nUserID);
            this.LoadPics(nUserID);
        }
        protected void btnRemoveLogo_Click(object sender, EventArgs e)
        {
            Int32 nUserID = UserSite.SessionUser(Session).nID;
            // Deletes the pictures stored under the user's id, and LoadPics then returns the page
            // to the upload state.
            Pic2.DeletePics(nUserID);
            this.LoadPics(nUserID);
        }
        /// <summary>
        /// Every field is copied back from the form, so a blank text box overwrites the stored
        /// value with an empty string.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            lblInfo.Text = string.Empty;
            Int32 nUserID = UserSite.SessionUser(Session).nID;
            if (nUserID > 0)
            {
                UserSite user = new UserSite(nUserID);
                user.szAddress = txtAddress.Text;
                user.szEmail = txtMail.Text;
                user.szName = txtName.Text;
                user.szPhone = txtPhone.Text;
                user.szWebSite = txtWebSite.Text;
                user.nOblast = Nomekl.GetInteger(0, ddlRaion.SelectedValue);
                user.szDesc = txtDesc.Text;

                user.szContactPerson = txtContactPerson.Text;
                user.szContactPersonMail = txtContactPersonMail.Text;
                user.szContactPersonTel = txtContactPersonTel.Text;
                user.szNameDanReg = txtCompanyNameDanReg.Text;
                user.szAddressDanReg = txtAddressDanReg.Text;
                user.szBulstat = txtBulstat.Text;
                user.szMOL = txtMol.Text;
                user.Save();
                lblInfo.Text = "Промените са запазени!";
            }
            else
            {
                UserSite.ClearSessionUser(Session);
                Response.Redirect(Tools.PageManager(Tools.Pages.Main));
            }
        }
        protected void btnCreateSubAccount_Click(object sender, EventArgs e)
        {
            // Stores the current user's id as a string under the main-id session key, the same key
            // ucLogIn2 sets after login, and then opens the private account page.
            Session.Remove(UserSite.SessionMainID);
            Session[UserSite.SessionMainID] = UserSite.SessionUser(Session).nID.ToString();
            Response.Redirect(Tools.PageManager(Tools.Pages.AccountPrivate));
        }
        protected void btnChangePass_Click(object sender, EventArgs e)
        {
            lblRes.Text = string.Empty;
            UserSite us = UserSite.SessionUser(Session);
            // The old password is checked against the session user's name; only a result above 0
            // counts as a match.
            Int32 nUserID = UserSite.CheckPass(us.szUserName, txtOldPass.Text);
            if (nUserID > 0)
            {
                // The new password must equal the confirmation and must not be blank after
                // trimming, but the untrimmed text is what gets stored, so " abc " is saved with
                // its spaces.
                if (txtPass.Text == txtRePass.Text && txtPass.Text.Trim() != string.Empty)
                {
                    UserSite user = new UserSite(nUserID);
                    user.szPass = txtPass.Text;
                    user.ChangePass();
                    lblRes.Text = "Паролата е сменена успешно!";
                }
                else
                {
                    lblRes.Text = "В полетата 'парола' и 'повтори парола' трябва да има въведен еднакъв текст!";
                }
            }
            else
            {
                lblRes.Text = "Грешна парола!";
            }
        }

        #region Sub Accounts
        protected void gvSubAcc_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header, footer and pager rows have no data item, so only data rows are touched.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                System.Data.DataRowView rwData = (System.Data.DataRowView)e.Row.DataItem;
                // The cast assumes the second control in the fourth cell is a LinkButton; any
                // other layout throws here.
                LinkButton lbtn = (LinkButton)e.Row.Cells[3].Controls[1];
                
                // Column 8 of the row decides the action: "0" offers blocking, and any other value
                // offers activation.
                if (rwData.Row[8].ToString() == "0")
                {
                    lbtn.Text = "Блокирай";
                    lbtn.CommandName = "BlockMe";
                }
                else
                {
                    lbtn.Text = "Активирай";
                    lbtn.CommandName = "ActiveMe";
                }
            }
        }
        protected void gvSubAcc_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The argument is reduced by the rows on earlier pages to index this page's DataKeys;
            // with argument 12, page size 10 and page index 1, the index is 2.
            Int32 nRow = Nomekl.GetInteger(0,e.CommandArgument.ToString());
            nRow -= gvSubAcc.PageSize * gvSubAcc.PageIndex;
            Int32 id = Nomekl.GetInteger(0, gvSubAcc.DataKeys[nRow].Value.ToString());
            if (e.CommandName == "BlockMe")
            {
                // Blocking sets status 1, and activating sets status 0, which RowDataBound again
                // shows as blockable.
                UserSite.SetStatus(id, 1);
            }
            else if (e.CommandName == "ActiveMe")
            {
                UserSite.SetStatus(id, 0);
            }
            // Rebinding after the status change makes RowDataBound relabel the button.
            LoadSubAcc(UserSite.SessionUser(Session).nID);
        }

        #endregion Sub Accounts
        private void LoadSubAcc(Int32 id_user)
        {
            // The grid is bound to the list returned for this user id with an empty second
            // argument.
            gvSubAcc.DataSource = UserSite.ListUsers(id_user, string.Empty);
            gvSubAcc.DataBind();
        }


    }
}
