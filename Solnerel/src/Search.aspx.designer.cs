namespace Solnerel
{
    public partial class Search
    {
        protected global::System.Web.UI.WebControls.Panel pnlAdvert;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div2;
        protected global::System.Web.UI.WebControls.Label lblTitleAdvert;
        protected global::System.Web.UI.WebControls.LinkButton btnMyAdverts;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div5;
        protected global::System.Web.UI.WebControls.DataList dlAdvert;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div6;
        protected global::System.Web.UI.WebControls.Panel pnlProperty;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div3;
        protected global::System.Web.UI.WebControls.Label lblTitleProperty;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div1;
        protected global::System.Web.UI.WebControls.DataList listProp;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div4;
        protected global::System.Web.UI.WebControls.Panel pnlArea;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div7;
        protected global::System.Web.UI.WebControls.Label lblTitleArea;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divRaioni;
        protected global::System.Web.UI.WebControls.CheckBoxList lbRaioni;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div8;
        protected global::System.Web.UI.WebControls.Panel pnlPriceSize;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div9;
        protected global::System.Web.UI.WebControls.Label lblTitlePriceSize;
        protected global::Solnerel.user_controls.ucTxtFromTo ucSelectSize;
        protected global::Solnerel.user_controls.ucTxtFromTo ucSelectPrice;
        protected global::Solnerel.user_controls.ucRadioListBoxNomenkl ucSelectValuta;
        protected global::Solnerel.user_controls.ucDdlFromTo ucSelectEtag;
        protected global::MyButton.BasicLinkButton btnBack1;
        protected global::MyButton.BasicLinkButton btnClear1;
        protected global::MyButton.BasicLinkButton btnSearch1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div10;
        protected global::System.Web.UI.WebControls.Panel pnlOtherCrit;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div11;
        protected global::System.Web.UI.WebControls.Label lblTitleOtherCrit;
        protected global::Solnerel.user_controls.ucCheckListBoxNomenkl ucSelectStrEtap;
        protected global::Solnerel.user_controls.ucCheckListBoxNomenkl ucSelectTipStr;
        protected global::Solnerel.user_controls.ucCheckListBoxNomenkl ucSelectOtoplenie;
        protected global::Solnerel.user_controls.ucCheckListBoxNomenkl ucSyst;
        protected global::Solnerel.user_controls.ucCheckListBoxNomenkl ucSelectKomision;
        protected global::Solnerel.user_controls.ucRadioListBoxNomenkl ucSortBy;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div12;
        protected global::System.Web.UI.WebControls.Panel pnlExtras;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div13;
        protected global::System.Web.UI.WebControls.Label lblTitleExtras;
        protected global::Solnerel.user_controls.ucCheckListBoxNomenkl ucExtras;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div14;
        protected global::System.Web.UI.WebControls.LinkButton btnSendThis;
        protected global::System.Web.UI.WebControls.LinkButton btnSendTo;
        protected global::System.Web.UI.WebControls.Label lblCountReceivers;
        protected global::MyButton.BasicLinkButton btnSaveSearch;
        protected global::MyButton.BasicLinkButton btnBack;
        protected global::MyButton.BasicLinkButton btnClear;
        protected global::MyButton.BasicLinkButton btnSearch;
        protected global::System.Web.UI.WebControls.Label lblSearchSaveInfo;
    }
}
