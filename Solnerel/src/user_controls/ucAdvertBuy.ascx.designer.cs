namespace Solnerel.user_controls
{
    public partial class ucAdvertBuy
    {
        protected global::System.Web.UI.HtmlControls.HtmlTable tblMain;
        protected global::System.Web.UI.WebControls.Label lblID;
        protected global::System.Web.UI.WebControls.Label lblPrice;
        protected global::System.Web.UI.WebControls.HiddenField hfSetAllValue;
        protected global::System.Web.UI.WebControls.HiddenField hfOldCountDays;
        protected global::System.Web.UI.WebControls.Label lblTitle;
        protected global::System.Web.UI.WebControls.Label lblUsl;
        protected global::System.Web.UI.WebControls.Label lblRaion;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label lblUslData;
        protected global::System.Web.UI.WebControls.Label lblAreaData;
        protected global::System.Web.UI.WebControls.TextBox txtPrice;
        protected global::System.Web.UI.WebControls.Label lblBuyForDays;
        protected global::System.Web.UI.WebControls.DropDownList ddlCountDays;
        protected global::System.Web.UI.WebControls.Label lblTotalPrice;
        protected global::System.Web.UI.WebControls.TextBox txtTotalPrice;
        protected global::System.Web.UI.WebControls.Label lblInfoAd;
        protected global::System.Web.UI.WebControls.Label lblShowTextPic;
        protected global::System.Web.UI.WebControls.DropDownList ddlShowTextPic;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell pnlText;
        protected global::System.Web.UI.WebControls.Label lblInfo;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtText;
        protected global::System.Web.UI.WebControls.Label lblTextDesc1;
        protected global::System.Web.UI.WebControls.TextBox txtTextDesc1;
        protected global::System.Web.UI.WebControls.Label lblTextDesc2;
        protected global::System.Web.UI.WebControls.TextBox txtTextDesc2;
        protected global::System.Web.UI.WebControls.Label lblColorBG;
        protected global::System.Web.UI.WebControls.DropDownList ddlColorBg;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell pnlPic1;
        protected user_controls_ucAddPic AddPic;
        protected global::System.Web.UI.WebControls.Button btnSavePic;
        protected ucListPic ListPic;
        protected global::System.Web.UI.WebControls.RadioButton rbOutSiteUrl;
        protected global::System.Web.UI.WebControls.TextBox txtURL;
        protected global::System.Web.UI.WebControls.RadioButton rbUrlToMyOffer;
        protected global::System.Web.UI.WebControls.TextBox txtUrlToMyOffer;
        protected global::System.Web.UI.WebControls.Label lblInsideLink;
        protected global::System.Web.UI.WebControls.HyperLink btnInsideLink;
        protected global::System.Web.UI.WebControls.Label lblDesc;
    }
}
