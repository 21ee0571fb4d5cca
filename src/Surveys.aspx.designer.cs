// ReSharper disable InconsistentNaming

public partial class Surveys
{
    protected global::System.Web.UI.WebControls.TextBox PassCode;

    protected global::System.Web.UI.WebControls.Button btnSubmit;

    protected global::System.Web.UI.WebControls.Panel pnlMyPanel;

    protected global::System.Web.UI.WebControls.HyperLink CC;

    protected global::System.Web.UI.WebControls.HyperLink CRCLINK;

    protected global::System.Web.UI.WebControls.HyperLink CS;

    protected global::System.Web.UI.WebControls.HyperLink EnergyDispatch;

    protected global::System.Web.UI.WebControls.HyperLink SEAnnualSurvey;
}
