namespace MDMReferanceDataViwer
{
    public partial class _Default
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.ListBox lstTables;

        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder1;

        protected global::System.Web.UI.WebControls.Button btnLoad;

        protected global::System.Web.UI.WebControls.CheckBox chkPaging;

        protected global::System.Web.UI.WebControls.TextBox PageSizeTxt;

        protected global::System.Web.UI.UpdateProgress UpdateProgress1;

        protected global::System.Web.UI.WebControls.Label lblAlertMsg;

        protected global::System.Web.UI.WebControls.Label lblFilterAlertMsg;

        protected global::System.Web.UI.WebControls.ImageButton btnExporttoExcel;

        protected global::System.Web.UI.WebControls.Label lblTableName;

        protected global::System.Web.UI.WebControls.GridView grdtableview;

        protected global::System.Web.UI.HtmlControls.HtmlTable tdalter;

        protected global::System.Web.UI.WebControls.Label lbltblSelAlert;

        protected global::System.Web.UI.WebControls.Label lblResult;

        protected global::System.Web.UI.WebControls.GridView grdDummy;
    }
}
