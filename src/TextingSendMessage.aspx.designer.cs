public partial class contentPages_Member_TextingSendMessage
{
    protected global::System.Web.UI.WebControls.Panel textingPanel;

    protected global::System.Web.UI.WebControls.HiddenField Includes;

    protected global::System.Web.UI.WebControls.HiddenField SelectedKeyWord;

    protected global::System.Web.UI.WebControls.ListView KeyWordListview;

    protected global::System.Web.UI.WebControls.HyperLink SendMessageInstructions;

    protected global::System.Web.UI.WebControls.HyperLink FileSendPhoneOnlyInstructions;

    protected global::System.Web.UI.WebControls.HyperLink FileSendAllInstructions;

    protected global::System.Web.UI.WebControls.HyperLink TextStatusInstructions;

    protected global::System.Web.UI.WebControls.Button RefreshStatus;

    protected global::System.Web.UI.WebControls.Repeater TextStatusRepeater;

    protected global::System.Web.UI.UpdatePanel OutageNotificationsTogglePanel;

    protected global::System.Web.UI.WebControls.Button OutageNotificationsToggleButton;

    protected global::System.Web.UI.WebControls.SqlDataSource KeyWordDataSource;

    protected global::System.Web.UI.WebControls.SqlDataSource TextingStatusDataSource;
}
