namespace Solnerel
{
    public partial class UserProfile
    {
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtOldPass;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox txtPass;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox txtRePass;
        protected MyButton.BasicLinkButton btnChangePass;
        protected global::System.Web.UI.WebControls.Label lblTitle;
        protected global::System.Web.UI.WebControls.Label lblName;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.Label lblAddress;
        protected global::System.Web.UI.WebControls.TextBox txtAddress;
        protected global::System.Web.UI.WebControls.Label lblPhone;
        protected global::System.Web.UI.WebControls.TextBox txtPhone;
        protected global::System.Web.UI.WebControls.Label lblMail;
        protected global::System.Web.UI.WebControls.TextBox txtMail;
        protected global::System.Web.UI.WebControls.Label lblWebSite;
        protected global::System.Web.UI.WebControls.TextBox txtWebSite;
        protected global::System.Web.UI.WebControls.Label lblDesc;
        protected global::System.Web.UI.WebControls.TextBox txtDesc;
        protected global::System.Web.UI.WebControls.Label lblRaion;
        protected global::System.Web.UI.WebControls.DropDownList ddlRaion;
        protected user_controls_ucAddPic addPic;
        protected ucListPic picList;
        protected MyButton.BasicLinkButton btnSaveLogo;
        protected MyButton.BasicLinkButton btnRemoveLogo;
        protected global::System.Web.UI.WebControls.Label lblContactPerson;
        protected global::System.Web.UI.WebControls.TextBox txtContactPerson;
        protected global::System.Web.UI.WebControls.Label lblContactPersonTel;
        protected global::System.Web.UI.WebControls.TextBox txtContactPersonTel;
        protected global::System.Web.UI.WebControls.Label lblContactPersonMail;
        protected global::System.Web.UI.WebControls.TextBox txtContactPersonMail;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.Label lblCompanyNameDN;
        protected global::System.Web.UI.WebControls.TextBox txtCompanyNameDanReg;
        protected global::System.Web.UI.WebControls.Label lblAddressDanReg;
        protected global::System.Web.UI.WebControls.TextBox txtAddressDanReg;
        protected global::System.Web.UI.WebControls.Label lblBulstat;
        protected global::System.Web.UI.WebControls.TextBox txtBulstat;
        protected global::System.Web.UI.WebControls.Label lblMol;
        protected global::System.Web.UI.WebControls.TextBox txtMol;
        protected MyButton.BasicLinkButton btnSave;
        protected MyButton.BasicLinkButton btnCreateSubAccount;
        protected global::System.Web.UI.WebControls.Label lblInfo;
        protected global::System.Web.UI.WebControls.Label lblRes;
        protected global::System.Web.UI.WebControls.Label lblSubAccounts;
        protected global::System.Web.UI.WebControls.GridView gvSubAcc;
    }
}
