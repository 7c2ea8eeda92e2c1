namespace Solnerel.user_controls
{
    public partial class ucAccountCompany
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlArea;
        protected global::System.Web.UI.WebControls.Label lblTypeAccount;
        protected global::System.Web.UI.WebControls.Label lblYouAre;
        protected global::System.Web.UI.WebControls.Label lblRes;
        protected global::System.Web.UI.WebControls.CheckBox chbUsloviaReg;
        protected global::System.Web.UI.WebControls.TextBox txtUserName;
        protected global::System.Web.UI.WebControls.TextBox txtPass;
        protected global::System.Web.UI.WebControls.TextBox txtRePass;
        protected global::System.Web.UI.WebControls.TextBox txtMail;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtPhone;
        protected global::System.Web.UI.WebControls.TextBox txtAddress;
        protected global::System.Web.UI.WebControls.TextBox txtWeb;
        protected global::System.Web.UI.WebControls.TextBox txtDesc;
        protected global::System.Web.UI.WebControls.TextBox txtContactPerson;
        protected global::System.Web.UI.WebControls.TextBox txtContactPersonMail;
        protected global::System.Web.UI.WebControls.TextBox txtContactPersonTel;
        protected global::System.Web.UI.WebControls.TextBox txtCompanyNameDanReg;
        protected global::System.Web.UI.WebControls.TextBox txtAddressDanReg;
        protected global::System.Web.UI.WebControls.TextBox txtBulstat;
        protected global::System.Web.UI.WebControls.TextBox txtMol;
        protected global::user_controls_ucAddPic addPic;
    }
}
