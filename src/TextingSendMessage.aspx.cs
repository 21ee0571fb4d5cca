/*
 * Drives the texting page. On first load it scopes the keyword and campaign-status data sources to
 * the utility in session, binds the status repeater, and uses three count queries to show or hide
 * the instruction links, the keyword list and the outage-notification toggle. The button handlers
 * later rebind the status list or flip the outage-notification suspension. Suspension is stored as
 * the UtilitySettings row with Type OutageStatusNotifications and Setting DoNotSend; Value '1'
 * means suspended, and the toggle button reads "ON" in that state.
 */
using LANSARAUtilityServices;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;

public partial class contentPages_Member_TextingSendMessage : Page
{
    #region ON LOAD Event

    /// <summary>
    /// ON LOAD Event
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first request, not on postbacks from the two buttons.
        if (!Page.IsPostBack)
        {
            // Convert.ToString turns a missing session value into an empty string, so the helpers
            // below never receive null from here.
            string utilityId = Convert.ToString(Session["UtilityId"]);

            KeyWordDataSource.SelectCommandType = SqlDataSourceCommandType.Text;
            // The parameter fills @UtilityID in the select command assigned next.
            KeyWordDataSource.SelectParameters.Add("UtilityID", utilityId);

            // Uses the same filters as the count in IsTextSetup, which decides whether this list
            // is made visible.
            KeyWordDataSource.SelectCommand = @"SELECT Keyword
                                                      ,Description 
                                                  FROM TextingKeyword 
                                                 WHERE Active = 1 
                                                   AND UtilityId = @UtilityID
                                                   AND (Keyword like '%peak%' or Keyword like '%notify%')";

            TextingStatusDataSource.SelectParameters.Add("UtilityID", utilityId);
            RefreshCampaignStatus();

            if (IsTextSetup(utilityId))
            {
                // Appends "NOT " to the hidden field's current value; because this block runs only
                // on first load, it is appended once.
                Includes.Value += "NOT ";
                SendMessageInstructions.Visible = true;
                FileSendAllInstructions.Visible = true;
                // When texting is set up, the phone-only file instructions are hidden and the
                // other three links plus the keyword list are shown; otherwise these controls keep
                // their markup visibility.
                FileSendPhoneOnlyInstructions.Visible = false;
                TextStatusInstructions.Visible = true;
                KeyWordListview.Visible = true;
            }
            // The toggle panel appears only when notifications are enabled in TextingSettings; for
            // a suspended utility the button then starts as "ON" in the danger style.
            if (IsOutageStatusNotificationSetup(utilityId))
            {
                OutageNotificationsTogglePanel.Visible = true;
                if (IsOutageStatusNotificationSuspended(utilityId))
                {
                    OutageNotificationsToggleButton.Text = "ON";
                    OutageNotificationsToggleButton.CssClass = "btn-danger";
                }
            }

            ScriptManager scriptManager = ScriptManager.GetCurrent(this);
            if (scriptManager != null)
            {
                // AsyncPostBackTimeout is in seconds, so partial postbacks may run for up to 21
                // minutes.
                scriptManager.AsyncPostBackTimeout = 1260;
            }
        }
    }

    #endregion

    #region Event Methods


    /// <summary>
    /// Refresh Campaign Status.
    /// </summary>
    protected void RefreshStatusClick(object s, EventArgs e)
    {
        RefreshCampaignStatus();
    }

    #endregion

    #region Functions: Refreshing the Campaign Status list.

    /// <summary>
    /// Refreshes the Campaign Status list.
    /// </summary>
    private void RefreshCampaignStatus()
    {
        // Rebinding runs the repeater's data source select again, so the latest campaign statuses
        // are shown.
        TextStatusRepeater.DataBind();
    }

    #endregion

    #region IsTextSetup

    /// <summary>
    ///  IsTextSetup
    /// </summary>
    private static bool IsTextSetup(string utilityId)
    {
        // Counts the utility's active keywords that contain "peak" or "notify"; any count above
        // zero means texting is set up. A null ID is sent as an empty string.
        bool isTextSetup = false;

        using (SqlCommand sqlcmd = new SqlCommand())
        {
            sqlcmd.CommandType = CommandType.Text;
            sqlcmd.CommandText = @"SELECT count(*) FROM TextingKeyword WHERE Active = 1 AND UtilityId = @UtilityId "
                 + " AND (Keyword like '%peak%' or Keyword like '%notify%')";
            sqlcmd.Parameters.AddWithValue("@UtilityId", utilityId ?? string.Empty);

            using (DataAccess da = new DataAccess("LANSARALinkSQL"))
            {
                isTextSetup = (da.runSqlCommandScalar<int>(sqlcmd)) > 0;
            }
        }
        return isTextSetup;

    }

    #endregion

    #region IsOutageStatusNotificationSetup,IsOutageStatusNotificationSuspended

    /// <summary>
    ///  IsOutageStatusNotificationSetup
    /// </summary>
    private static bool IsOutageStatusNotificationSetup(string utilityId)
    {
        // True when a TextingSettings row for the utility has EnableOutageStatusNotifications = 1;
        // COALESCE makes a NULL flag count as disabled.
        bool isOutageStatusNotificationSetup = false;

        using (SqlCommand sqlcmd = new SqlCommand())
        {
            sqlcmd.CommandType = CommandType.Text;

            sqlcmd.CommandText = @"SELECT COUNT(*) FROM TextingSettings WHERE UtilityId = @UtilityId "
                  + " AND COALESCE(EnableOutageStatusNotifications, 0) = 1";
            sqlcmd.Parameters.AddWithValue("@UtilityId", utilityId ?? string.Empty);

            using (DataAccess da = new DataAccess("LANSARALinkSQL"))
            {
                isOutageStatusNotificationSetup = (da.runSqlCommandScalar<int>(sqlcmd)) > 0;
            }
        }
        return isOutageStatusNotificationSetup;
    }

    /// <summary>
    ///  IsOutageStatusNotificationSuspended
    /// </summary>
    private static bool IsOutageStatusNotificationSuspended(string utilityId)
    {
        // True only when a DoNotSend row with Value '1' exists for the utility; a missing row or
        // any other value means not suspended.
        bool isOutageStatusNotificationSuspended = false;

        using (SqlCommand sqlcmd = new SqlCommand())
        {
            sqlcmd.CommandType = CommandType.Text;
            sqlcmd.CommandText = @"SELECT COUNT(*) FROM UtilitySettings WHERE UtilityId = @UtilityId "
                 + " AND Type = 'OutageStatusNotifications' AND Setting = 'DoNotSend' AND Value = '1' ";
            sqlcmd.Parameters.AddWithValue("@UtilityId", utilityId ?? string.Empty);

            using (DataAccess da = new DataAccess("LANSARALinkSQL"))
            {
                isOutageStatusNotificationSuspended = (da.runSqlCommandScalar<int>(sqlcmd)) > 0;
            }
        }
        return isOutageStatusNotificationSuspended;
    }


    /// <summary>
    /// OutageNotificationToggleButtonClick
    /// </summary>
    protected void OutageNotificationToggleButtonClick(object sender, EventArgs e)
    {
        // A missing session value becomes an empty string, and the handler then returns without
        // changing the button or the database.
        string utilityId = (Session["UtilityId"] ?? string.Empty).ToString();

        if (string.IsNullOrWhiteSpace(utilityId))
        {
            return;
        }

        // The label shows the state before the click. For example, "OFF" gives isOn true: the
        // label becomes "ON" in the danger style and Value "1" is stored. "ON" gives label "OFF",
        // the success style and Value "0".
        var isOn = OutageNotificationsToggleButton.Text == "OFF" ? true : false;

        OutageNotificationsToggleButton.Text = isOn ? "ON" : "OFF";
        OutageNotificationsToggleButton.CssClass = isOn ? "btn-danger" : "btn-success";

        using (SqlCommand sqlCom = new SqlCommand())
        {
            sqlCom.CommandType = CommandType.Text;
            // Updates the existing DoNotSend row if there is one, or else inserts it with a new
            // GUID and the label 'Suspend Notifications'. Repeated clicks therefore update that
            // row rather than adding rows.
            sqlCom.CommandText = @"IF EXISTS (SELECT 1 FROM UtilitySettings WHERE UtilityId = @UtilityId "
                 + @" AND Type = 'OutageStatusNotifications' AND Setting = 'DoNotSend')
                                    BEGIN
                                       UPDATE UtilitySettings SET Value = @Value "
                               + " WHERE UtilityId = @UtilityId AND Type = 'OutageStatusNotifications' AND Setting = 'DoNotSend'"
                                + @"                            END
                                  ELSE
                                    BEGIN
                                       INSERT INTO UtilitySettings (
                                        UtilitySettingsId,UtilityId,Type,Setting,Value,Label) VALUES 
                                        (NEWID(),@UtilityId,'OutageStatusNotifications','DoNotSend',"
                                 + @"@Value,'Suspend Notifications') 
                                    END ";
            sqlCom.Parameters.AddWithValue("@UtilityId", utilityId);
            // The value is stored as text, matching the Value = '1' check in
            // IsOutageStatusNotificationSuspended.
            sqlCom.Parameters.AddWithValue("@Value", isOn ? "1" : "0");

            using (DataAccess dataAccess = new DataAccess("LANSARALinkSQL"))
            {
                dataAccess.runNonQuery(sqlCom);
            }
        }
    }

    #endregion
}
