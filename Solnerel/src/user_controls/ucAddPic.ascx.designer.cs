public partial class user_controls_ucAddPic
{
    protected global::System.Web.UI.WebControls.FileUpload txtFile;
}
