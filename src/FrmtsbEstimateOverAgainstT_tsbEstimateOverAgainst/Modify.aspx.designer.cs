namespace tsbEstimateOverAgainstT.Web.FrmtsbEstimateOverAgainstT_tsbEstimateOverAgainst
{
    public partial class Modify
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl editDiv;

        protected global::System.Web.UI.HtmlControls.HtmlTableCell editTd00;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow editTr01;

        protected global::System.Web.UI.WebControls.Label labtsbPayeeName01;

        protected global::System.Web.UI.WebControls.Label laboulOutlayCode01;

        protected global::System.Web.UI.WebControls.Label labtsbEstimateMoney01;

        protected global::System.Web.UI.WebControls.TextBox txttsbEstiOverAgainstMoney01;

        protected global::System.Web.UI.WebControls.Label labtsbEstimateType01;

        protected global::System.Web.UI.WebControls.Label labtsbPassFlag01;

        protected global::System.Web.UI.HtmlControls.HtmlTableCell editTd01;

        protected global::System.Web.UI.WebControls.CheckBox chkNo01;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow editTr02;

        protected global::System.Web.UI.WebControls.Label labtsbPayeeName02;

        protected global::System.Web.UI.WebControls.Label laboulOutlayCode02;

        protected global::System.Web.UI.WebControls.Label labtsbEstimateMoney02;

        protected global::System.Web.UI.WebControls.TextBox txttsbEstiOverAgainstMoney02;

        protected global::System.Web.UI.WebControls.Label labtsbEstimateType02;

        protected global::System.Web.UI.WebControls.Label labtsbPassFlag02;

        protected global::System.Web.UI.HtmlControls.HtmlTableCell editTd02;

        protected global::System.Web.UI.WebControls.CheckBox chkNo02;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.Button btnSave;

        protected global::System.Web.UI.WebControls.Button btnClose;
    }
}
