#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using LANSARAUtilityServices;
using DaltaVia.Classes;
using TextPower.Client;
using TextPower.DataTypes;
using System.Drawing;
using System.Drawing.Drawing2D;
using Image = System.Web.UI.WebControls.Image;
using Rectangle = System.Drawing.Rectangle;

#endregion

namespace DaltaVia.contentPages.Member
{
    /// <summary>
    /// This web page generates reports requested by clients of the call distribution system
    /// While much of the merit is external to this module, this is where report requests
    /// are received, report data is developed, reports are generated and sent to clients
    /// over the internet or otherwise.
    /// </summary>
    public class VDNCallReports : Page
    {
        #region Commands used in the call queue file to limit the data that the member can see
        /// <summary>
        /// Active accounts only doesn't allow the member to see Disabled accounts.
        /// </summary>
        private const string ActiveAccountVerb = "ACTIVEACCOUNTSONLY";
        /// <summary>
        /// Active only doesn't allow the member to see one or more utility ids they aren't authorized to see.
        /// They also must not be able to see utilities who are not supposed to be visible.
        /// </summary>
        private const string ActiveUtilityVerb = "ACTIVEONLY";
        /// <summary>
        /// Report writer accounts have AllUtilities commands, which allows a count of contacts and dispatches
        /// across all of their utilities.
        /// </summary>
        private const string AllUtilitiesVerb = "ALLUTILITIES";
        /// <summary>
        /// Restricts the member to certain call IDs, which can be any one of many different things.
        /// </summary>
        private const string CallIDVerb = "CALLID";
        /// <summary>
        /// Restricts the member to certain customer types.
        /// </summary>
        private const string CustomerTypeVerb = "CUSTOMERTYPE";
        /// <summary>
        /// Restricts the member to a range of dates.
        /// </summary>
        private const string DateRangeVerb = "DATERANGE";
        /// <summary>
        /// Restricts the member to certain dealer codes.
        /// </summary>
        private const string DealerCodeVerb = "DEALERCODE";
        /// <summary>
        /// Restricts the member to deleted records only.
        /// </summary>
        private const string DeletedOnlyVerb = "DELETEDONLY";
        /// <summary>
        /// Restricts the member to the specified list of VDNs.
        /// </summary>
        private const string DispVDNVerb = "DISPVDN";
        /// <summary>
        /// Restricts the drilldown for this report to the specified report.
        /// </summary>
        private const string DrillFromVerb = "DRILLFROM";
        /// <summary>
        /// Restricts the member to see only Enabled records.
        /// </summary>
        private const string EnabledOnlyVerb = "ENABLEDONLY";
        /// <summary>
        /// This is the commenad used for EndTime.
        /// </summary>
        private const string EndTimeVerb = "ENDTIME";
        /// <summary>
        /// This doesn't show Dispatches, if the utility was dispatching at the time of the call.
        /// </summary>
        private const string ExcludeIfUtilityWasDispatchingVerb = "EXCLUDEIFUTILITYWASDISPATCHING";
        /// <summary>
        /// Used for the "INCLUDE" command, which allows a more precise drill down (ie include 8-4 weekdays.)
        /// </summary>
        private const string IncludeVerb = "INCLUDE";
        /// <summary>
        /// Restricts the member to see only LANSARA Dispatches.
        /// </summary>
        private const string IncludeLANSARADispatchesOnlyVerb = "INCLUDECRCDISPATCHESONLY";
        /// <summary>
        /// Sets a timing interval (such as by day or hour of the day) .
        /// </summary>
        private const string IntervalVerb = "INTERVAL";
        /// <summary>
        /// Restricts the member to certain keywords.
        /// </summary>
        private const string KeywordVerb = "KEYWORD";
        /// <summary>
        /// Intended to restrict the member to certain utility service levels.
        /// </summary>
        private const string LevelVerb = "LEVEL";
        /// <summary>
        /// Restricts the member to see data that was created by specific equipment.
        /// </summary>
        private const string MonitorTypeVerb = "MONITORTYPE";
        /// <summary>
        /// Drops entries with empty results so the report is shorter.
        /// </summary>
        private const string OmitEmptyRowsVerb = "OMITEMPTYROWS";
        /// <summary>
        /// Restricts the member to see only data from the Peak Call Queue.
        /// </summary>
        private const string PeakOnlyVerb = "PEAKONLY";
        /// <summary>
        /// Limits access by this member to certain phone numbers
        /// </summary>
        private const string PhoneVerb = "PHONE";
        /// <summary>
        /// Restricts the member to the production call queue.
        /// </summary>
        private const string ProdOnlyVerb = "PRODONLY";
        //Command to set a filter for a specific quadrant
        private const string QuadFilterVerb = "QUADFILTER";
        /// <summary>
        /// This is the official file for each report. This must match the state of the graphical user interface
        /// for the web page.
        /// </summary>
        private const string ReportNameVerb = "REPORTNAME";
        /// <summary>
        /// This contains a code for formatting properties for the particular report (such as font size.)
        /// </summary>
        private const string RowDensityVerb = "ROWDENSITY";
        /// <summary>
        /// This verb restricts an user from inspecting a specific account.
        /// </summary>
        private const string SearchAccountVerb = "SEARCHACCOUNT";
        /// <summary>
        /// This narrows down the scope of a report to a specific code, such as an eye of the storm, J call, etc.
        /// </summary>
        private const string SearchCodeVerb = "SEARCHCODE";
        /// <summary>
        /// This verb restricts a user to a specific meter number or numbers
        /// </summary>
        private const string SearchMeterVerb = "SEARCHMETER";
        /// <summary>
        /// This verb restricts a user to a specific location or locations.
        /// </summary>
        private const string SearchLocationVerb = "SEARCHLOCATION";
        /// <summary>
        /// This verb restricts a user to a specific address or addresses.
        /// </summary>
        private const string SearchAddressVerb = "SEARCHADDRESS";
        /// <summary>
        /// This verb restricts a user to a specific login name.
        /// </summary>
        private const string SearchLoginVerb = "SEARCHLOGIN";
        /// <summary>
        /// This verb restricts a user to calls with a particular caller name.
        /// </summary>
        private const string SearchNameVerb = "SEARCHNAME";
        /// <summary>
        /// This verb restricts a user to calls with a specific caller phone number (or numbers.)
        /// </summary>
        private const string SearchPhoneVerb = "SEARCHPHONE";
        /// <summary>
        /// This verbs creates a filter for sites.
        /// </summary>
        private const string SiteFilterVerb = "SITEFILTER";
        /// <summary>
        /// This is the command used for StartTime.
        /// </summary>
        private const string StartTimeVerb = "STARTTIME";
        /// <summary>
        /// Sets a filter on one or more Utility IDs.
        /// </summary>
        private const string UtilityIDVerb = "UTILITYID";
        /// <summary>
        /// Sets a filter on utility time (in hours, such as business, after hours, 24 hour, etc.)
        /// that doesn't allow away hours to see off hours calls or vice versa.
        /// </summary>
        private const string UtilityTimeVerb = "UTILITYTIME";
        #endregion

        protected HiddenField starttime;
        protected HiddenField endtime;
        protected HiddenField dateRangeLabel;
        protected HiddenField customizingDateTime;
        protected HiddenField DrillDownFullRow;
        protected HiddenField ReportToolTips;
        protected HiddenField ColumnToolTips;
        protected HiddenField LastRequestBegan;
        protected HiddenField ViewerUtilityID;
        protected HiddenField UserName;
        protected HiddenField CellClicked;
        protected DropDownList UtilitySelector;
        protected DropDownList ReportCategories;
        protected DropDownList ReportsList;
        protected DropDownList DealerCodeSelector;
        protected DropDownList KeywordSelector;
        protected DropDownList CustomerTypeSelector;
        protected DropDownList MonitorTypeSelector;
        protected DropDownList DispVDNSelector;
        protected DropDownList IntervalSelector;
        protected CheckBox IncludeWeekdays;
        protected CheckBox IncludeWeekends;
        protected CheckBox IncludeDays;
        protected CheckBox IncludeNights;
        protected TextBox SearchPhone;
        protected Panel DateRangePanel;
        protected Panel DealerCodePanel;
        protected Panel KeywordPanel;
        protected Panel CustomerTypePanel;
        protected Panel MonitorTypePanel;
        protected Panel DispVDNPanel;
        protected Panel IntervalPanel;
        protected Panel IncludePanel;
        protected Panel PhonePanel;
        protected Label ReportTitle;
        protected Label ReportMessage;
        protected GridView ReportGrid;
        protected Button DrillUpButton;

        /// <summary>
        /// This routine fills in the pages selectable parameters, and readies it to accept data.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Selectors and tooltips are loaded only on the first request. On postbacks the
            // controls restore them from view state and the hidden fields.
            if (!IsPostBack)
            { //the routine works differently for elements that arrive on the page before and after the page becomes visible.

                MemberInfo member = null;
                //this section of code assures that a user is logged in before running the page
                //and assigns the variables from the session.
                if (Session["Member"] == null)
                {
                    // Response.Redirect ends the response here, so member is only null past this
                    // point if the redirect does not stop execution.
                    Response.Redirect("~/contentpages/MemberLogin.aspx");
                }
                else
                {
                    member = (MemberInfo)Session["Member"];
                }
                //determine the Utility ID for this session
                var viewerUtilityId = (Session["UtilityID"] ?? "0001").ToString();
                ViewerUtilityID.Value = viewerUtilityId;
                UserName.Value = viewerUtilityId +
                                 (member != null ? " - " + member.LastName + ", " + member.FirstName : string.Empty);

                //assign the items in the page's options
                SetUtilitySelector(viewerUtilityId); //get the list of utilities
                SetDealerCodeSelector(); //get the list of dealer codes
                SetKeywordSelector(viewerUtilityId); //get the list of keywords
                SetCustomerTypeSelector(); //get the list of customer types
                SetMonitorTypeSelector(); //get the list of monitor types
                SetDispVDNSelector(); //get the list of VDNs
                // The report tooltips and column tooltips are stored in hidden fields so the
                // client side can show them and GetColumnDefinition can read them back on
                // postbacks.
                SetReportDefinitions(); //Set the tooltips from SQL
                SetColumnDefinitions(); //Set column tooltips from SQL
                SetReportCategories(viewerUtilityId); //get the list of report categories
                SetReportsData("", "0001"); //get the list of available reports that a given utility can run
                SetReportParameters(); //show the list of parameter options
            }
            var scriptManager = ScriptManager.GetCurrent(this);
            if (scriptManager != null)
                scriptManager.AsyncPostBackTimeout = 1260;
        }

        /// <summary>
        /// Report onclick event: run a Report
        /// </summary>
        protected void RunRptClick(object sender, EventArgs e)
        {
            // The form is read into a report that leads to the selected one, so that the selected
            // report takes only the parameters its own list names.
            RunReport(DrillToNext(new Report(string.Empty)
            {
                NextReport = ReportsList.SelectedValue,
                UtilityID = UtilitySelector.SelectedValue,
                StartTime = starttime.Value,
                EndTime = endtime.Value,
                DealerCode = DealerCodeSelector.SelectedValue,
                Keyword = KeywordSelector.SelectedValue,
                CustomerType = CustomerTypeSelector.SelectedValue,
                MonitorType = MonitorTypeSelector.SelectedValue,
                DispVDN = DispVDNSelector.SelectedValue,
                Interval = IntervalSelector.SelectedValue,
                Include = GetInclude(IncludeWeekdays.Checked, IncludeWeekends.Checked, IncludeDays.Checked, IncludeNights.Checked),
                SearchPhone = SearchPhone.Text.Trim()
            }));
        }

        /// <summary>
        /// Drilldown onclick event: jump to the next report in the ladder, passing the parameters of the lowest report
        /// </summary>
        protected void DrillDown(object sender, EventArgs e)
        {
            var report = DrillToNext(ParametersToReport((string)ViewState["CurrentReport"] ?? string.Empty));
            // DrillDownFullRow holds the clicked row as "header;cell" pairs of its first four columns.
            var row = new RowData((DrillDownFullRow.Value + ";;;;;;;").Split(';'));
            var dateparts = new[] { "yy", "mm", "dm", "dw", "hh" };
            var datepart = dateparts.FirstOrDefault(d => IntervalToHeader(d).ToLower() == row.Header0);
            if (datepart != null && report.UseInclude)
            {
                var range = report.Include.Range.Split('-');
                range[Array.IndexOf(dateparts, datepart)] = datepart == "mm" ? GetMonth(row.Cell0) : datepart == "dw" ? GetDay(row.Cell0) : row.Cell0;
                report.Include = new Include(report.Include.Datepart, string.Join("-", range));
                report.AddDatePart(datepart);
            }
            else if (row.Header0 == IntervalToHeader("ymdh").ToLower())
            {
                report.StartTime = row.Cell0;
                report.EndTime = report.StartPlusOne();
            }
            RunReport(report);
        }

        /// <summary>
        /// Drillup onclick event: jump to the next report in the ladder, passing the parameters of the lowest report
        /// </summary>
        protected void DrillUp(object sender, EventArgs e)
        {
            var report = ParametersToReport((string)ViewState["CurrentReport"] ?? string.Empty);
            report.NextReport = report.DrillFrom;
            RunReport(DrillToNext(report));
        }

        /// <summary>
        /// Run a report based on the parameters passed in
        /// </summary>
        private void RunReport(Report report)
        {
            if (string.IsNullOrEmpty(report.ReportGenerator))
            {
                ReportMessage.Text = "Select a report.";
                return;
            }
            if (!ValidateRequiredParameters(report))
            {
                ReportMessage.Text = "This report requires " + report.RequiredParameters.ToLower().Replace(",", " and ").Replace(";", " or ") + ".";
                return;
            }
            // Each parameter the report uses is passed under its property's name; Include as its two parts.
            var cm = new SqlCommand(report.ReportGenerator) { CommandType = CommandType.StoredProcedure };
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            foreach (var use in typeof(Report).GetProperties(flags).Where(p => p.Name.StartsWith("Use") && p.Name != "UseOptinCheck" && (bool)p.GetValue(report)))
            {
                var value = typeof(Report).GetProperty(use.Name.Substring(3), flags).GetValue(report);
                if (value is Include include)
                {
                    cm.Parameters.AddWithValue("@IncludeDatepart", include.Datepart);
                    cm.Parameters.AddWithValue("@IncludeRange", include.Range);
                }
                else cm.Parameters.AddWithValue("@" + use.Name.Substring(3), value ?? DBNull.Value);
            }
            var dt = report.ReportGenerator == "GetOptinList" ? GetOptinList(report) : GetDataTable(cm, report.Connection);
            if (report.UseOptinCheck) PerformOptinCheck(dt, report);
            LoadCommentField(dt, report);
            SetTable(dt, report);
            AddLogEntry(report.ReportName, UserName.Value);
            ViewState["CurrentReport"] = ReportToParameters(report);
            DrillUpButton.Visible = !string.IsNullOrEmpty(report.DrillFrom);
        }

    
        /// <summary>
        /// Set up the next report paraemeters before performing a download
        /// </summary>
        private Report DrillToNext(Report report)
        {
            // The next report copies from the current one only the parameters that its own
            // parameter list names, so a filter the next report does not list is dropped.
            var rpt = new Report(report.NextReport);

            DataTable dtRequests = null;

            using (DataAccess da = new DataAccess("LANSARALinkData"))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "GetReportParameterList";
                    cmd.Parameters.AddWithValue("@ReportName", rpt.ReportName);

                    dtRequests = da.runSqlCommand(cmd);
                }
            }

            if (dtRequests != null && dtRequests.Rows.Count > 0)
            {
                foreach (DataRow drRequest in dtRequests.AsEnumerable())
                {
                    switch (drRequest["Parameter"].ToString().Trim().ToUpper())
                    {
                        case ActiveAccountVerb:
                            rpt.ActiveAccount = report.ActiveAccount;
                            rpt.UseActiveAccount = true;
                            break;
                        case ActiveUtilityVerb:
                            rpt.ActiveUtility = report.ActiveUtility;
                            rpt.UseActiveUtility = true;
                            break;
                        case AllUtilitiesVerb:
                            rpt.AllUtilities = report.AllUtilities;
                            rpt.UseAllUtilities = true;
                            break;
                        case CallIDVerb:
                            rpt.CallID = report.CallID;
                            rpt.UseCallID = true;
                            break;
                        case CustomerTypeVerb:
                            rpt.CustomerType = report.CustomerType;
                            rpt.UseCustomerType = true;
                            break;
                        case DateRangeVerb:
                            rpt.StartTime = report.StartTime;
                            rpt.UseStartTime = true;
                            rpt.EndTime = report.EndTime;
                            rpt.UseEndTime = true;
                            break;
                        case DealerCodeVerb:
                            rpt.DealerCode = report.DealerCode;
                            rpt.UseDealerCode = true;
                            break;
                        case DeletedOnlyVerb:
                            rpt.DeletedOnly = report.DeletedOnly;
                            rpt.UseDeletedOnly = true;
                            break;
                        case DispVDNVerb:
                            rpt.DispVDN = report.DispVDN;
                            rpt.UseDispVDN = true;
                            break;
                        case DrillFromVerb:
                            // DRILLFROM records the name of the report being drilled from, not its
                            // DrillFrom value.
                            rpt.DrillFrom = report.ReportName;
                            rpt.UseDrillFrom = true;
                            break;
                        case EnabledOnlyVerb:
                            rpt.EnabledOnly = report.EnabledOnly;
                            rpt.UseEnabledOnly = true;
                            break;
                        case ExcludeIfUtilityWasDispatchingVerb:
                            rpt.ExcludeUtilityDispatches = report.ExcludeUtilityDispatches;
                            rpt.UseExcludeUtilityDispatches = true;
                            break;
                        case IncludeVerb:
                            rpt.Include = report.Include;
                            rpt.UseInclude = true;
                            break;
                        case IncludeLANSARADispatchesOnlyVerb:
                            rpt.IncludeLANSARADispatches = report.IncludeLANSARADispatches;
                            rpt.UseIncludeLANSARADispatches = true;
                            break;
                        case IntervalVerb:
                            rpt.Interval = report.Interval;
                            rpt.UseInterval = true;
                            break;
                        case KeywordVerb:
                            rpt.Keyword = report.Keyword;
                            rpt.UseKeyword = true;
                            break;
                        case LevelVerb:
                            rpt.Level = report.Level;
                            rpt.UseLevel = true;
                            break;
                        case MonitorTypeVerb:
                            rpt.MonitorType = report.MonitorType;
                            rpt.UseMonitorType = true;
                            break;
                        case OmitEmptyRowsVerb:
                            rpt.OmitEmpty = report.OmitEmpty;
                            rpt.UseOmitEmpty = true;
                            break;
                        case PeakOnlyVerb:
                            rpt.PeakOnly = report.PeakOnly;
                            rpt.UsePeakOnly = true;
                            break;
                        // PHONE and SEARCHPHONE share the same field.
                        case SearchPhoneVerb:
                        case PhoneVerb:
                            rpt.SearchPhone = report.SearchPhone;
                            rpt.UseSearchPhone = true;
                            break;
                        case ProdOnlyVerb:
                            rpt.ProductionOnly = report.ProductionOnly;
                            rpt.UseProductionOnly = true;
                            break;
                        case ReportNameVerb:
                            rpt.UseReportName = true;
                            break;
                        case RowDensityVerb:
                            rpt.RowDensity = report.RowDensity;
                            rpt.UseRowDensity = true;
                            break;
                        case SearchAccountVerb:
                            rpt.SearchAccount = report.SearchAccount;
                            rpt.UseSearchAccount = true;
                            break;
                        case SearchAddressVerb:
                            rpt.SearchAddress = report.SearchAddress;
                            rpt.UseSearchAddress = true;
                            break;
                        case SearchLocationVerb:
                            rpt.SearchLocation = report.SearchLocation;
                            rpt.UseSearchLocation = true;
                            break;
                        case SearchMeterVerb:
                            rpt.SearchMeter = report.SearchMeter;
                            rpt.UseSearchMeter = true;
                            break;
                        case SearchCodeVerb:
                            rpt.SearchCode = report.SearchCode;
                            rpt.UseSearchCode = true;
                            break;
                        case SearchNameVerb:
                            rpt.SearchName = report.SearchName;
                            rpt.UseSearchName = true;
                            break;
                        case SearchLoginVerb:
                            rpt.SearchLogin = report.SearchLogin;
                            rpt.UseSearchLogin = true;
                            break;
                        case SiteFilterVerb:
                            rpt.Sites = report.Sites;
                            rpt.UseSites = true;
                            break;
                        case StartTimeVerb:
                            rpt.StartTime = report.StartTime;
                            rpt.UseStartTime = true;
                            break;
                        case UtilityIDVerb:
                            rpt.UtilityID = report.UtilityID;
                            rpt.UseUtilityID = true;
                            break;
                        case UtilityTimeVerb:
                            rpt.UtilityTime = report.UtilityTime;
                            rpt.UseUtilityTime = true;
                            break;
                        case QuadFilterVerb:
                            rpt.Quadrants = report.Quadrants;
                            rpt.UseQuadrants = true;
                            break;
                    }
                }
            }
            // The next report's definition is loaded after the parameters are copied, so fields
            // such as NextReport describe the new report.
            SetReportDefinitions(rpt);
            return rpt;
        }
        /// <summary>
        /// Insert a row into the ReportLog table every time a report is run
        /// </summary>
        private void AddLogEntry(string reportName, string user)
        {
            using (DataAccess da = new DataAccess("LANSARALinkData"))
            {
                using (SqlCommand cmd = new SqlCommand("AddInteractiveReportLogEntry"))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@ReportName", reportName);
                    cmd.Parameters.AddWithValue("@SubmittedBy", user);
                    da.runNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Set the report data table and the gauges if there are any
        /// </summary>
        private void SetTable(DataTable dt, Report report = null)
        {
            if (report != null)
            {
                if (dt.Columns.Contains("Interval")) dt.Columns["Interval"].ColumnName = IntervalToHeader(report.Interval ?? string.Empty);
                ReportTitle.Text = HttpUtility.HtmlEncode(report.DisplayName + (report.UseStartTime ? ": " + report.StartTime + " to " + report.EndTime : string.Empty) +
                                                          (report.UseInclude ? ". " + report.Include.GetDescription() : string.Empty));
            }
            ReportGrid.DataSource = dt;
            ReportGrid.DataBind();
            if (ReportGrid.HeaderRow != null)
                foreach (TableCell cell in ReportGrid.HeaderRow.Cells)
                    cell.ToolTip = GetColumnDefinition(HttpUtility.HtmlDecode(cell.Text));
            // A click on a row drills down to the next report of the ladder (see the page's script).
            if (report != null && !string.IsNullOrEmpty(report.NextReport))
                foreach (GridViewRow row in ReportGrid.Rows)
                    row.Attributes["onclick"] = "drill(this)";
        }

        /// <summary>
        /// Get a data table from the connection and command provided
        /// </summary>
        private DataTable GetDataTable(SqlCommand cm, ReportConnection connection)
        {
            var dt = new DataTable();
            using (var cn = new SqlConnection(connection.GetConnectionString()))
            using (var da = new SqlDataAdapter(cm))
            {
                cm.Connection = cn;
                cm.CommandTimeout = connection.Timeout;
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Insert comment if there is one
        /// </summary>
        private void LoadCommentField(DataTable dt, Report report)
        {
            // Each comment column is inserted after its key column and takes the comment kept for the key's value.
            for (var i = 0; i < report.CommentColumn.Length && i < report.CommentColumnKey.Length; i++)
            {
                var column = report.CommentColumn[i].Trim();
                var key = report.CommentColumnKey[i].Trim();
                if (column.Length == 0 || !dt.Columns.Contains(key) || dt.Columns.Contains(column)) continue;
                dt.Columns.Add(column).SetOrdinal(dt.Columns[key].Ordinal + 1);
                using (var da = new DataAccess("LANSARALinkData"))
                using (var cmd = new SqlCommand("GetReportComments") { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@ReportName", report.ReportName);
                    cmd.Parameters.AddWithValue("@CommentColumn", column);
                    var comments = da.runSqlCommand(cmd).AsEnumerable().ToDictionary(c => c["CommentKey"].ToString(), c => c["Comment"].ToString());
                    foreach (DataRow dr in dt.Rows)
                        dr[column] = comments.TryGetValue(dr[key].ToString(), out var comment) ? comment : string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the definition for a given column in a given report
        /// </summary>
        private string GetColumnDefinition(string columnHeader)
        {
            // ColumnToolTips holds "NAME;desc;NAME;desc" with upper-cased names, as built by
            // SetColumnDefinitions. The search walks the name/description pairs from the start.
            var ch = columnHeader.ToUpper();
            var tipList = ColumnToolTips.Value;
            var tip = string.Empty;
            if (tipList.Contains(ch))
            {
                var tips = tipList.Split(';');
                for (var j = 0; j + 1 < tips.Length; j += 2)
                {
                    if (tips[j] != ch) continue;
                    tip = tips[j + 1];
                    break;
                }
            }
            return tip;
        }

        /// <summary>
        /// Get a data table with a RAMP opt-in lookup for members
        /// </summary>
        private DataTable GetOptinList(Report report)
        {
            // Without a keyword filter there is nothing to look up, and callers get null instead
            // of an empty table.
            if (!report.UseKeyword || string.IsNullOrWhiteSpace(report.Keyword))
            {
                return null;
            }
            var returnTable = new DataTable();
            returnTable.Columns.Add(new DataColumn() { ColumnName = "Utility ID" });
            returnTable.Columns.Add(new DataColumn() { ColumnName = "Opted Phone" });
            returnTable.Columns.Add(new DataColumn() { ColumnName = "Actual Opt-in Date" });
            var client = GetTextPowerClient();
            // A keyword containing "*" is read through send tags, where the tag carries the
            // utility ID. Any other keyword is read through the client list members.
            if (report.Keyword.Contains("*"))
            {
                List<TagObject> tagList = null;
                try
                {
                    tagList = GetTagList(client, report);
                }
                catch (Exception ex)
                {
                    var message = "Unable to retrieve Opt-in List from TextPower, ";
                    if (ex.Message.Contains("Keyword not found"))
                    {
                        message += report.UtilityID + " does not use this keyword";
                    }
                    else
                    {
                        message += "try again later";
                    }
                    ReportMessage.Text = message;
                }
                if (tagList != null)
                {
                    foreach (var tagObject in tagList)
                    {
                        // "0001" means all utilities. For any other utility, only tags containing
                        // its ID are kept, and this is a substring match.
                        if (report.UtilityID != "0001" && !tagObject.Tag.Contains(report.UtilityID))
                            continue;
                        if (report.UseSearchPhone && !tagObject.CellNumber.Contains(report.SearchPhone))
                            continue;
                        var dr = returnTable.NewRow();
                        dr["Utility ID"] = tagObject.Tag;
                        dr["Opted Phone"] = tagObject.CellNumber;
                        dr["Actual Opt-in Date"] = tagObject.AddDate;
                        returnTable.Rows.Add(dr);
                    }
                }
            }
            else
            {
                List<ClientListMember> clmlist = null;
                try
                {
                    clmlist = GetClientListMembers(client, report);
                }
                catch (Exception ex)
                {
                    var message = "Unable to retrieve Opt-in List from TextPower, ";
                    if (ex.Message.Contains("Keyword not found"))
                    {
                        message += report.UtilityID + " does not use this keyword";
                    }
                    else
                    {
                        message += "try again later";
                    }
                    ReportMessage.Text = message;
                }
                List<TextingPhone> outageList = null;
                if (clmlist != null)
                {
                    // Only the OUTAGE and OUTAGESTATUS keywords are cross-checked against the
                    // database phone list. For any other keyword every member is shown and
                    // labelled "LANSARA".
                    switch (report.Keyword.ToUpper())
                    {
                        case "OUTAGE":
                        case "OUTAGESTATUS":
                            outageList = GetTextingPhones(report.UtilityID, report.Keyword);
                            break;
                    }
                    foreach (var clm in clmlist)
                    {
                        if (report.UseSearchPhone && !clm.CellNumber.Contains(report.SearchPhone))
                            continue;
                        var display = true;
                        var foundUtility = "LANSARA";
                        if (outageList != null)
                        {
                            // With a phone list present, a member is shown only when its number
                            // appears in that list for the requested utility, or for any utility
                            // under "0001".
                            display = false;
                            foreach (var tp in outageList)
                            {
                                if (report.UtilityID != "0001" && tp.UtilityId != report.UtilityID)
                                    continue;
                                if (tp.Phone != clm.CellNumber)
                                    continue;
                                foundUtility = tp.UtilityId;
                                display = true;
                                break;
                            }
                        }
                        if (!display)
                            continue;
                        var dr = returnTable.NewRow();
                        dr["Utility ID"] = foundUtility;
                        dr["Opted Phone"] = clm.CellNumber;
                        dr["Actual Opt-in Date"] = clm.ActualOptInDate;
                        returnTable.Rows.Add(dr);
                    }
                }
            }
            return returnTable;
        }

        /// <summary>
        /// Open a TextPower client, based on the authentication settings stored in WebConfig.
        /// Keep the client open in Session so that we don't have to make a new connection
        /// every time a report is run
        /// </summary>
        private TextPowerWrapper GetTextPowerClient()
        {
            TextPowerWrapper client;
            // The client is kept in Session and reused for later reports in the same session. Its
            // Keyword property is also what the list caches below compare against.
            if (Session["TextPowerClient"] != null)
            {
                client = (TextPowerWrapper)Session["TextPowerClient"];
            }
            else
            {
                // Missing config values fall back to placeholder strings, so a client is still
                // built and the failure surfaces only when the service is called.
                client = new TextPowerWrapper(ConfigurationManager.AppSettings["TextPowerUserID"] ?? "<TextPowerUserID>",
                    ConfigurationManager.AppSettings["TextPowerPassword"] ?? "<TextPowerPassword>")
                {
                    Campaign = ConfigurationManager.AppSettings["TextPowerCampaign"] ?? "LANSARA Connect"
                };
                Session["TextPowerClient"] = client;
            }
            return client;
        }

        /// <summary>
        /// Get a list of members of the ramp keyword. Try to use a recently cached version from Session, if possible...
        /// </summary>
        private List<ClientListMember> GetClientListMembers(TextPowerWrapper client, Report report)
        {
            List<ClientListMember> lastList;
            // The cached list is reused only while the session client's keyword equals the
            // requested one. The tag list and the member list share client.Keyword, so a fetch of
            // one kind can leave the other kind's cache stale under the same keyword.
            if (client.Keyword == report.Keyword && Session["LastListMembers"] != null)
            {
                lastList = (List<ClientListMember>)Session["LastListMembers"];
            }
            else
            {
                // The keyword is set before fetching so the next call with the same keyword hits
                // the cache; the old list goes first, so a fetch that throws leaves none.
                Session["LastListMembers"] = null;
                client.Keyword = report.Keyword;
                lastList = client.GetClientListMembers();
                Session["LastListMembers"] = lastList;
            }
            return lastList;
        }
        /// <summary>
        /// Get a list of members of the ramp keyword. Try to use a recently cached version from Session, if possible...
        /// </summary>
        private List<TagObject> GetTagList(TextPowerWrapper client, Report report)
        {
            List<TagObject> lastList;
            if (client.Keyword == report.Keyword && Session["LastTags"] != null)
            {
                lastList = (List<TagObject>)Session["LastTags"];
            }
            else
            {
                Session["LastTags"] = null;
                client.Keyword = report.Keyword;
                lastList = client.GetSendTags();
                Session["LastTags"] = lastList;
            }
            return lastList;
        }
        /// <summary>
        /// Get a list of phone numbers that are applicable to texting for a utility and keyword combination
        /// </summary>
        /// <param name="utilityId">Utility ID</param>
        /// <param name="keyword">Keyword</param>
        /// <returns>List of phone objects</returns>
        private List<TextingPhone> GetTextingPhones(string utilityId, string keyword)
        {
            var tplist = new List<TextingPhone>();

            using (var da = new DataAccess("LANSARALinkData"))
            {
                using (SqlCommand cmd = new SqlCommand("GetTextingPhoneNumbers"))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // This call uses a 60-second command timeout.
                    cmd.CommandTimeout = 60;
                    cmd.Parameters.AddWithValue("@UtilityId", utilityId);
                    cmd.Parameters.AddWithValue("@Keyword", keyword);
                    using (var dt = da.runSqlCommand(cmd))
                    {
                        foreach (var dr in dt.AsEnumerable())
                        {
                            // A row missing either column is skipped silently rather than failing
                            // the whole list.
                            try
                            {
                                tplist.Add(new TextingPhone() { UtilityId = dr["UtilityId"].ToString(), Phone = dr["Phone"].ToString() });
                            }
                            catch { }
                        }
                    }
                }
            }
            return tplist;
        }

        //These methods look at the check boxes in the web form and return include objects based on what is checked
        private Include GetInclude(bool weekdays, bool weekends, bool days, bool nights)
        {
            var include = new Include();
            var datepart = string.Empty;
            var weekdayRange = string.Empty;
            var hourRange = string.Empty;
            // A filter is added only when exactly one side of a pair is checked. With both or
            // neither checked, that part stays empty and imposes no restriction.
            if (weekdays ^ weekends)
            {
                // These day numbers follow the same scheme as GetDay, with Sunday as 1 and
                // Saturday as 7, so weekdays are 2 to 6.
                weekdayRange = weekdays ? "2,3,4,5,6" : "1,7";
                datepart += "dw ";
            }
            if (days ^ nights)
            {
                // Day hours are 8 through 16, and night is every other hour from 0 to 23.
                hourRange = days ? "8,9,10,11,12,13,14,15,16" : "0,1,2,3,4,5,6,7,17,18,19,20,21,22,23";
                datepart += "hh ";
            }
            include.Datepart = datepart;
            // For example, weekdays plus days gives Datepart "dw hh " and Range
            // "---2,3,4,5,6-8,9,10,11,12,13,14,15,16". With nothing filtered, the Range is "----".
            include.Range = string.Format("---{0}-{1}", weekdayRange, hourRange);
            return include;
        }

        //These methods convert text strings to their equivalent number representations
        private string GetMonth(string month)
        {
            switch (month.ToLower())
            {
                case "january":
                    return "1";
                case "february":
                    return "2";
                case "march":
                    return "3";
                case "april":
                    return "4";
                case "may":
                    return "5";
                case "june":
                    return "6";
                case "july":
                    return "7";
                case "august":
                    return "8";
                case "september":
                    return "9";
                case "october":
                    return "10";
                case "november":
                    return "11";
                case "december":
                    return "12";
                default:
                    return "";
            }
        }
        private string GetDay(string day)
        {
            switch (day.ToLower())
            {
                case "sunday":
                    return "1";
                case "monday":
                    return "2";
                case "tuesday":
                    return "3";
                case "wednesday":
                    return "4";
                case "thursday":
                    return "5";
                case "friday":
                    return "6";
                case "saturday":
                    return "7";
                default:
                    return "";
            }
        }
        //Get a text string that corresponds to one of the timing intervals stored in the reportrow datatables
        //Timing intervals are parsed so that different reports can use the same underlying report generators
        //Ex. Look at calls by day for a year or look at calls by day of week
        private string IntervalToHeader(string interval)
        {
            switch (interval.ToLower())
            {
                // An interval made of two spaces means there is no grouping, so rows are listed
                // individually.
                case "  ":
                    return "Call Start / Call ID";
                case "hh":
                    return "Hour";
                case "yy":
                    return "Year";
                case "dw":
                    return "Day of Week";
                case "dm":
                    return "Day of Month";
                case "mm":
                    return "Month";
                case "ymdh":
                    return "Day and Hour";
                default:
                    return interval;
            }
        }


        //All of the following bits of code set the actual options in the HTML form on the web

        //Put a default list of utilities into an combo box on the form
        private void SetUtilitySelector(string utilityID = "0001")
        {
            SetSelector(UtilitySelector, UtilityIDVerb, utilityID);
        }

        //Put a default list of dealer codes into an combo box on the form
        private void SetDealerCodeSelector(string dealerCode = "0001")
        {
            SetSelector(DealerCodeSelector, DealerCodeVerb, dealerCode);
        }

        //Put a default list of keywords into an combo box on the form
        private void SetKeywordSelector(string utilityId = "0001")
        {
            SetSelector(KeywordSelector, KeywordVerb, utilityId);
        }

        //Put a default list of customer types into an combo box on the form
        private void SetCustomerTypeSelector()
        {
            SetSelector(CustomerTypeSelector, CustomerTypeVerb);
        }

        //Put a default list of monitor types into an combo box on the form
        private void SetMonitorTypeSelector()
        {
            SetSelector(MonitorTypeSelector, MonitorTypeVerb);
        }

        //Put a default list of VDN ranges into an combo box on the form.
        private void SetDispVDNSelector()
        {
            SetSelector(DispVDNSelector, DispVDNVerb);
        }

        //Fill a selector with a list of LANSARALinkData as seen from a utility ("0001" sees all)
        private void SetSelector(ListControl selector, string listName, string utilityId = "0001", string category = "")
        {
            using (var da = new DataAccess("LANSARALinkData"))
            using (var cmd = new SqlCommand("GetReportSelectorList") { CommandType = CommandType.StoredProcedure })
            {
                cmd.Parameters.AddWithValue("@ListName", listName);
                cmd.Parameters.AddWithValue("@UtilityID", utilityId);
                cmd.Parameters.AddWithValue("@Category", category);
                selector.DataSource = da.runSqlCommand(cmd);
                selector.DataTextField = "Text";
                selector.DataValueField = "Value";
                selector.DataBind();
            }
        }

        /// <summary>
        /// This routine sets up the tooltips for reports. 
        /// Each one is stored as a ReportName, description key-value pair
        /// and looked up when the mouse hovers over a tile on the UI
        /// </summary>
        private void SetReportDefinitions()
        {
            using (var da = new DataAccess("LANSARALinkData"))
            {
                var dt = da.runQuery("EXEC GetReportDefinitions");
                // This string starts with ";" and then prefixes each pair with ";", so it begins
                // ";;NAME;desc". SetColumnDefinitions uses no leading separator, and any reader of
                // ReportToolTips must expect the two empty leading tokens.
                var toolTips = ";";
                foreach (var dr in dt.AsEnumerable())
                {
                    // A null name in the first column throws on ToUpper.
                    toolTips += ";" + dr.Field<string>(0).ToUpper() + ";" + dr.Field<string>(1);
                }
                ReportToolTips.Value = toolTips;
            }
        }

        private void PerformOptinCheck(DataTable dt, Report report)
        {
            if (!report.UseKeyword || string.IsNullOrWhiteSpace(report.Keyword))
            {
                return;
            }

            // The check is skipped unless the result table has both the phone column and the
            // status column that the report names.
            if (!dt.Columns.Contains(report.OptinPhoneField) ||
                !dt.Columns.Contains(report.OptinStatusField)) return;

            // Turn off read only so we can edit it
            var readWriteOptinCol = dt.Columns[report.OptinStatusField];
            var readWriteAuditCol = dt.Columns.Contains(report.OptinAuditField)
                ? dt.Columns[report.OptinAuditField]
                : null;
            // The columns are made writable and unbounded because they come from a query and may
            // be read-only or sized too small for the Y/N text.
            readWriteOptinCol.ReadOnly = false;
            readWriteOptinCol.MaxLength = -1;
            if (readWriteAuditCol != null)
            {
                readWriteAuditCol.ReadOnly = false;
                readWriteAuditCol.MaxLength = -1;
            }

            var client = GetTextPowerClient();
            var textPowerError = false;

            var optinList = new List<TextingPhone>();
            #region Retrieve list of opt-in phones from TextPower

            try
            {
                if (report.Keyword.Contains("*"))
                {
                    var tagList = GetTagList(client, report);
                    foreach (var tagObject in tagList)
                    {
                        optinList.Add(new TextingPhone() { Phone = tagObject.CellNumber });
                    }
                }
                else
                {
                    var clmlist = GetClientListMembers(client, report);
                    foreach (var clm in clmlist)
                    {
                        optinList.Add(new TextingPhone() { Phone = clm.CellNumber });
                    }
                }
            }
            catch
            {
                // Any failure to get the opt-in list marks every row "Unavailable" rather than
                // leaving stale values in place.
                textPowerError = true;
            }
            #endregion

            if (!textPowerError)
            {
                foreach (var dr in dt.AsEnumerable())
                {
                    // One cell may hold several numbers separated by commas. The result lists one
                    // Y or N per number, joined by "/". For example "5551,5552" gives "Y/N" when
                    // only the first is opted in. Split always returns at least one element, so
                    // the Length check never skips a row.
                    var phoneNumbers = dr[report.OptinPhoneField].ToString().Split(',');
                    if (phoneNumbers.Length == 0) continue;
                    var result = string.Empty;
                    foreach (var phoneNumber in phoneNumbers)
                    {
                        var optinResult = false;
                        foreach (var tp in optinList)
                        {
                            // Numbers must match exactly after trimming. A difference in
                            // formatting counts as not opted in.
                            if (tp.Phone != phoneNumber.Trim())
                            {
                                continue;
                            }
                            optinResult = true;
                            break;
                        }
                        result += (result.Length > 0 ? "/" : string.Empty) + (optinResult ? "Y" : "N");
                    }
                    dr[report.OptinStatusField] = result;
                    // The audit note is appended to whatever text is already there, once per row
                    // that has any number not opted in.
                    if (readWriteAuditCol != null && result.Contains("N"))
                    {
                        dr[report.OptinAuditField] = dr[report.OptinAuditField] +
                                                     Environment.NewLine + "One or more phone numbers are not opted in for texting: Delete and re-add the phone numbers that are not opted in.";
                    }
                }
            }
            else
            {
                foreach (var dr in dt.AsEnumerable())
                {
                    dr[report.OptinStatusField] = "Unavailable";
                }
            }
        }

        /// <summary>
        /// This routine sets up the tooltips for report columns
        /// Each one is stored as a Column name, description key-value pair
        /// and looked up when the mouse hovers over a tile on the UI
        /// </summary>
        private void SetColumnDefinitions()
        {
            using (var da = new DataAccess("LANSARALinkData"))
            {
                var dt = da.runQuery("EXEC GetColumnDefinitions");
                var toolTips = string.Empty;
                foreach (var dr in dt.AsEnumerable())
                {
                    if (toolTips.Length > 0)
                    {
                        toolTips += ";";
                    }
                    toolTips += dr.Field<string>(0).ToUpper() + ";" + dr.Field<string>(1);

                }
                ColumnToolTips.Value = toolTips;
            }
        }

        /// <summary>
        /// Populate the report category selections based on the list of reports that are available to the user
        /// </summary>
        private void SetReportCategories(string utilityID = "0001")
        {
            SetSelector(ReportCategories, "CATEGORY", utilityID);
        }

        /// <summary>
        /// Receives a client-side postback, querying the SQL database to get the reports,
        /// and setting them on the web.
        /// </summary>
        /// <param name="category">Report category, empty for all</param>
        /// <param name="utilityID">Currently selected utility ID</param>
        private void SetReportsData(string category = "", string utilityID = "0001")
        {
            ReportsList.Items.Clear();
            ReportsList.Items.Add(new ListItem("Select a report", string.Empty));
            SetSelector(ReportsList, ReportNameVerb, utilityID, category);
        }

        /// <summary>
        /// Get report definitions from the database
        /// </summary>
        private void SetReportDefinitions(Report report)
        {
            // A report without a name is left unchanged. The same applies when no definition row
            // comes back.
            if (string.IsNullOrWhiteSpace(report.ReportName))
            {
                return;
            }
            using (var da = new DataAccess("LANSARALinkData"))
            {
                using (SqlCommand cmd = new SqlCommand("GetReportDefinition"))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("ReportName", report.ReportName);
                    using (var dt = da.runSqlCommand(cmd))
                    {
                        if (dt == null || dt.Rows.Count == 0) return;
                        var dr = dt.Rows[0];
                        report.DisplayName = dr["DisplayName"].ToString();
                        report.ReportGenerator = dr["Generator"].ToString();
                        report.NextReport = dr["NextLevel"].ToString();
                        // int.Parse throws when MinRows is empty or not numeric.
                        report.MinRows = int.Parse(dr["MinRows"].ToString());
                        report.CommentColumn = dr["CommentColumn"].ToString().Split(';');
                        report.CommentColumnKey = dr["CommentColumnKey"].ToString().Split(';');
                        report.RequiredParameters = dr["RequiredParms"].ToString();
                        report.SetOptinFields(dr["OptinCheck"].ToString());
                        // This can be null when the named connection is not found.
                        report.Connection = GetConnection(dr["Connection"].ToString());
                    }
                }
            }
        }

        private ReportConnection GetConnection(string connection)
        {
            using (var da = new DataAccess("LANSARALinkData"))
            {
                using (SqlCommand cmd = new SqlCommand("GetConnectionString"))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Connection", connection);
                    using (var dt = da.runSqlCommand(cmd))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            var dr = dt.Rows[0];
                            var returnConnection = new ReportConnection();
                            // A DataRow indexer never returns null; missing values come back as
                            // DBNull, so these checks always pass and DBNull becomes an empty
                            // string.
                            if (dr["Server"] != null)
                            {
                                returnConnection.Server = dr["Server"].ToString();
                            }
                            if (dr["Database"] != null)
                            {
                                returnConnection.Database = dr["Database"].ToString();
                            }
                            if (dr["UserId"] != null)
                            {
                                returnConnection.UserId = dr["UserId"].ToString();
                            }
                            if (dr["Password"] != null)
                            {
                                returnConnection.Password = dr["Password"].ToString();
                            }
                            int timeout;
                            if (dr["Timeout"] != null && int.TryParse(dr["Timeout"].ToString(), out timeout))
                            {
                                returnConnection.Timeout = timeout;
                            }
                            if (dr["PersistSecurityInfo"] != null)
                            {
                                var trusted = dr["PersistSecurityInfo"].ToString();
                                // An empty value leaves Trusted unchanged. Otherwise only "1" sets
                                // it to true.
                                if (trusted.Length > 0)
                                {
                                    returnConnection.Trusted = (trusted == "1");
                                }
                            }
                            return returnConnection;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Set the default parameters for the selected report
        /// </summary>
        private void SetReportParameters(string reportName = "")
        {
            var shown = string.Empty;
            using (var da = new DataAccess("LANSARALinkData"))
            using (var cmd = new SqlCommand("GetReportParameterList") { CommandType = CommandType.StoredProcedure })
            {
                cmd.Parameters.AddWithValue("@ReportName", reportName);
                foreach (var dr in da.runSqlCommand(cmd).AsEnumerable())
                    shown += dr["Parameter"].ToString().Trim().ToUpper() + ";";
            }
            var parms = MemberOnlyShown(shown).Split(';');
            DateRangePanel.Visible = parms.Contains(DateRangeVerb);
            DealerCodePanel.Visible = parms.Contains(DealerCodeVerb);
            KeywordPanel.Visible = parms.Contains(KeywordVerb);
            CustomerTypePanel.Visible = parms.Contains(CustomerTypeVerb);
            MonitorTypePanel.Visible = parms.Contains(MonitorTypeVerb);
            DispVDNPanel.Visible = parms.Contains(DispVDNVerb);
            IntervalPanel.Visible = parms.Contains(IntervalVerb);
            IncludePanel.Visible = parms.Contains(IncludeVerb);
            PhonePanel.Visible = parms.Contains(SearchPhoneVerb) || parms.Contains(PhoneVerb);
            // The date range defaults to yesterday.
            if (string.IsNullOrEmpty(starttime.Value))
            {
                starttime.Value = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd'T'HH:mm");
                endtime.Value = DateTime.Today.ToString("yyyy-MM-dd'T'HH:mm");
            }
        }

        /// <summary>
        /// This function is used to alter the saved report parameters
        /// so that members don't see fields they don't have access to.
        /// </summary>
        private string MemberOnlyShown(string shownString)
        {
            // The string is upper-cased before matching, so the returned text is upper case as
            // well.
            var returnString = shownString.ToUpper();
            // Viewers on utility "0001" keep every verb. All other viewers have the restricted
            // verbs removed.
            if (ViewerUtilityID.Value != "0001")
            {
                if (returnString.Contains(UtilityIDVerb))
                {
                    // Only the first occurrence of each verb is removed, along with the single
                    // character that follows it (the separator), if any. For example
                    // "A;UTILITYID;B" becomes "A;B". The verb's value is not removed.
                    var index = returnString.IndexOf(UtilityIDVerb, StringComparison.Ordinal);
                    var end = Math.Min(index + UtilityIDVerb.Length + 1, returnString.Length);
                    returnString = returnString.Substring(0, index) + returnString.Substring(end);
                    
                }
                if (returnString.Contains(UtilityTimeVerb))
                {
                    var index = returnString.IndexOf(UtilityTimeVerb, StringComparison.Ordinal);
                    var end = Math.Min(index + UtilityTimeVerb.Length + 1, returnString.Length);
                    returnString = returnString.Substring(0, index) + returnString.Substring(end);

                }
                if (returnString.Contains(DealerCodeVerb))
                {
                    var index = returnString.IndexOf(DealerCodeVerb, StringComparison.Ordinal);
                    var end = Math.Min(index + DealerCodeVerb.Length + 1, returnString.Length);
                    returnString = returnString.Substring(0, index) + returnString.Substring(end);

                }
                if (returnString.Contains(ProdOnlyVerb))
                {
                    var index = returnString.IndexOf(ProdOnlyVerb, StringComparison.Ordinal);
                    var end = Math.Min(index + ProdOnlyVerb.Length + 1, returnString.Length);
                    returnString = returnString.Substring(0, index) + returnString.Substring(end);

                }
                if (returnString.Contains(ActiveUtilityVerb))
                {
                    var index = returnString.IndexOf(ActiveUtilityVerb, StringComparison.Ordinal);
                    var end = Math.Min(index + ActiveUtilityVerb.Length + 1, returnString.Length);
                    returnString = returnString.Substring(0, index) + returnString.Substring(end);

                }
                if (returnString.Contains(EnabledOnlyVerb))
                {
                    var index = returnString.IndexOf(EnabledOnlyVerb, StringComparison.Ordinal);
                    var end = Math.Min(index + EnabledOnlyVerb.Length + 1, returnString.Length);
                    returnString = returnString.Substring(0, index) + returnString.Substring(end);

                }
                if (returnString.Contains(AllUtilitiesVerb))
                {
                    var index = returnString.IndexOf(AllUtilitiesVerb, StringComparison.Ordinal);
                    var end = Math.Min(index + AllUtilitiesVerb.Length + 1, returnString.Length);
                    returnString = returnString.Substring(0, index) + returnString.Substring(end);

                }
                // CALLID is also matched inside any longer word that contains it, because this is
                // a substring search.
                if (returnString.Contains(CallIDVerb))
                {
                    var index = returnString.IndexOf(CallIDVerb, StringComparison.Ordinal);
                    var end = Math.Min(index + CallIDVerb.Length + 1, returnString.Length);
                    returnString = returnString.Substring(0, index) + returnString.Substring(end);

                }
                if (returnString.Contains(PeakOnlyVerb))
                {
                    var index = returnString.IndexOf(PeakOnlyVerb, StringComparison.Ordinal);
                    var end = Math.Min(index + PeakOnlyVerb.Length + 1, returnString.Length);
                    returnString = returnString.Substring(0, index) + returnString.Substring(end);

                }
            }
            return returnString;
        }

        /// <summary>
        /// Display report parameters that were called from this page or mark them to required fields
        /// to their defaults
        /// </summary>
        protected void SetReportsData(object sender, EventArgs e)
        {
            SetReportsData(ReportCategories.SelectedValue, UtilitySelector.SelectedValue);
            SetReportParameters();
        }

        protected void SetReportsParameters(object sender, EventArgs e)
        {
            SetReportParameters(ReportsList.SelectedValue);
        }

        /// <summary>
        /// This function allows the parameters fill in to function properly
        /// </summary>
        private int ParameterCount(string reportName)
        {
            // The count starts at 1, presumably for the name slot. DATERANGE and INCLUDE add 2
            // each, REPORTNAME adds nothing, and every other parameter adds 1. For example, rows
            // DATERANGE, KEYWORD, REPORTNAME give 1+2+1=4. A report with no parameter rows returns
            // 0, not 1.
            var count = 1;
            using (var da = new DataAccess("LANSARALinkData"))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "GetReportParameterList";
                    cmd.Parameters.AddWithValue("@ReportName", reportName);
                    using (var dt = da.runSqlCommand(cmd))
                    {
                        // An empty or missing list returns 0, which differs from the base count of
                        // 1 used when the list has rows.
                        if (dt == null || dt.Rows.Count == 0) return 0;
                        foreach (var dr in dt.AsEnumerable())
                        {
                            // Unlike the builders, this does not Trim the parameter name, so a
                            // padded name falls to the default and counts 1, even for a two-slot
                            // verb.
                            switch (dr["Parameter"].ToString().ToUpper())
                            {
                                case IncludeVerb:
                                case DateRangeVerb:
                                    count += 2;
                                    break;
                                case ReportNameVerb:
                                    //ignore
                                    break;
                                default:
                                    count++;
                                    break;
                            }
                        }
                        return count;
                    }
                }
            }
        }

        private bool ValidateRequiredParameters(Report report)
        {
            // RequiredParameters is a set of alternatives: groups are separated by ";" and are
            // OR'ed, and the items inside a group are separated by "," and are AND'ed. For example
            // "SINGLE DAY,PHONE;ACCOUNT" passes if the range is one day and a phone is given, or
            // if an account is given.
            if (string.IsNullOrWhiteSpace(report.RequiredParameters))
            {
                return true;
            }

            var fullFilled = false;
            var errors = string.Empty;
       
            foreach (var parms in report.RequiredParameters.ToUpper().Split(';'))
            {
                errors += errors.Length == 0 ? "" : " or ";
                // Stop at the first group that is satisfied. Later groups are not checked.
                if (fullFilled)
                {
                    break;
                }
                var groupParms = parms.Split(',');
                var parmsOk = true;
                var error = string.Empty;
                foreach (var parm in groupParms)
                {
                    error += error.Length == 0 ? "" : " and ";
                    switch (parm.Trim())
                    {
                        case "SINGLE HOUR":
                            error += "Date range must be for a single hour";
                            // Once an item in the group has failed, later checks are skipped, but
                            // their messages are still appended.
                            if (parmsOk) parmsOk = report.IsSingleHour();
                            break;
                        case "SINGLE DAY":
                            error += "Date range must be for a single day";
                            if (parmsOk) parmsOk = report.IsSingleDay();
                            break;
                        case "SINGLE WEEK":
                            error += "Date range must be for a single week";
                            if (parmsOk) parmsOk = report.IsSingleWeek();
                            break;
                        case "SINGLE MONTH":
                            error += "Date range must be for a single month";
                            if (parmsOk) parmsOk = report.IsSingleMonth();
                            break;
                        case "SINGLE YEAR":
                            error += "Date range must be for a single year";
                            if (parmsOk) parmsOk = report.IsSingleYear();
                            break;
                        case PhoneVerb:
                            error += "Enter a phone search value";
                            if (parmsOk) parmsOk = !string.IsNullOrWhiteSpace(report.SearchPhone);
                            break;
                        case "ACCOUNT":
                            error += "Enter an account search value";
                            if (parmsOk) parmsOk = !string.IsNullOrWhiteSpace(report.SearchAccount);
                            break;
                        case "CODE":
                            error += "Enter a code search value";
                            if (parmsOk) parmsOk = !string.IsNullOrWhiteSpace(report.SearchCode);
                            break;
                        case "DEALER CODE":
                            error += "Select a dealer code";
                            if (parmsOk) parmsOk = !string.IsNullOrWhiteSpace(report.DealerCode);
                            break;
                        case KeywordVerb:
                            error += "Must choose a keyword";
                            if (parmsOk) parmsOk = !string.IsNullOrWhiteSpace(report.Keyword);
                            break;
                        case "LOGIN":
                            error += "Enter a login search value";
                            if (parmsOk) parmsOk = !string.IsNullOrWhiteSpace(report.SearchLogin);
                            break;
                        case "LOCATION":
                            error += "Enter a location search value";
                            if (parmsOk) parmsOk = !string.IsNullOrWhiteSpace(report.SearchLocation);
                            break;
                        case "METER":
                            error += "Enter a meter search value";
                            if (parmsOk) parmsOk = !string.IsNullOrWhiteSpace(report.SearchMeter);
                            break;
                        case "NAME":
                            error += "Enter a name search value";
                            if (parmsOk) parmsOk = !string.IsNullOrWhiteSpace(report.SearchName);
                            break;
                        case "SINGLE UTILITY":
                            error += "Must choose a single utility";
                            // "0001" stands for all utilities here, so any other ID counts as a
                            // single utility.
                            if (parmsOk) parmsOk = (report.UtilityID != "0001");
                            break;
                    }
                }
                errors += error;
                // Only the last group evaluated decides the result. An unknown item name leaves
                // parmsOk true, so such a group passes.
                fullFilled = parmsOk;
            }

            if (fullFilled)
            {
                return true;
            }
            return false;
        }

        #region Parameter Builder
        private Report FillInitialReportParameters(string reportName)
        {
            return new Report(reportName);
        }
        //This pass takes saved report parameters and 
        //places it into a report for display
        private Report ParametersToReport(string parmString)
        {
            // The saved string is positional: the report name first, then one value per parameter
            // in the order GetReportParameterList returns rows. DATERANGE and INCLUDE each take
            // two slots and REPORTNAME takes none, so a string made for a differently ordered or
            // changed parameter list reads values into the wrong fields or runs past the end of
            // the array.
            var parms = parmString.Split(';');
            var report = new Report(parms[0]);

            using (var da = new DataAccess("LANSARALinkData"))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "GetReportParameterList";
                    cmd.Parameters.AddWithValue("@ReportName", parms[0]);
                    using (var dt = da.runSqlCommand(cmd))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // Slot 0 holds the report name, so parameter values start at index 1.
                            // For example "X;S;E;K" with rows DATERANGE, KEYWORD gives
                            // StartTime=S, EndTime=E and Keyword=K.
                            var i = 1;

                            foreach (var dr in dt.AsEnumerable())
                            {
                                switch (dr["Parameter"].ToString().Trim().ToUpper())
                                {
                                    case ActiveAccountVerb:
                                        report.ActiveAccount = parms[i++];
                                        report.UseActiveAccount = true;
                                        break;
                                    case ActiveUtilityVerb:
                                        report.ActiveUtility = parms[i++];
                                        report.UseActiveUtility = true;
                                        break;
                                    case AllUtilitiesVerb:
                                        report.AllUtilities = parms[i++];
                                        report.UseAllUtilities = true;
                                        break;
                                    case CallIDVerb:
                                        report.CallID = parms[i++];
                                        report.UseCallID = true;
                                        break;
                                    case CustomerTypeVerb:
                                        report.CustomerType = parms[i++];
                                        report.UseCustomerType = true;
                                        break;
                                    case DealerCodeVerb:
                                        report.DealerCode = parms[i++];
                                        report.UseDealerCode = true;
                                        break;
                                    case DateRangeVerb:
                                        report.StartTime = parms[i++];
                                        report.UseStartTime = true;
                                        report.EndTime = parms[i++];
                                        report.UseEndTime = true;
                                        break;
                                    case DeletedOnlyVerb:
                                        report.DeletedOnly = parms[i++];
                                        report.UseDeletedOnly = true;
                                        break;
                                    case DispVDNVerb:
                                        report.DispVDN = parms[i++];
                                        report.UseDispVDN = true;
                                        break;
                                    case DrillFromVerb:
                                        report.DrillFrom = parms[i++];
                                        report.UseDrillFrom = true;
                                        break;
                                    case EnabledOnlyVerb:
                                        report.EnabledOnly = parms[i++];
                                        report.UseEnabledOnly = true;
                                        break;
                                    case ExcludeIfUtilityWasDispatchingVerb:
                                        report.ExcludeUtilityDispatches = parms[i++];
                                        report.UseExcludeUtilityDispatches = true;
                                        break;
                                    case IncludeVerb:
                                        // C# evaluates arguments left to right, so the first slot
                                        // becomes the datepart and the second the range, which
                                        // matches the order ReportToParameters writes them in.
                                        report.Include = new Include(parms[i++], parms[i++]);
                                        report.UseInclude = true;
                                        break;
                                    case IncludeLANSARADispatchesOnlyVerb:
                                        report.IncludeLANSARADispatches = parms[i++];
                                        report.UseIncludeLANSARADispatches = true;
                                        break;
                                    case IntervalVerb:
                                        report.Interval = parms[i++];
                                        report.UseInterval = true;
                                        break;
                                    case KeywordVerb:
                                        report.Keyword = parms[i++];
                                        report.UseKeyword = true;
                                        break;
                                    case LevelVerb:
                                        report.Level = parms[i++];
                                        report.UseLevel = true;
                                        break;
                                    case MonitorTypeVerb:
                                        report.MonitorType = parms[i++];
                                        report.UseMonitorType = true;
                                        break;
                                    case OmitEmptyRowsVerb:
                                        report.OmitEmpty = parms[i++];
                                        report.UseOmitEmpty = true;
                                        break;
                                    case PeakOnlyVerb:
                                        report.PeakOnly = parms[i++];
                                        report.UsePeakOnly = true;
                                        break;
                                    case SearchPhoneVerb:
                                    case PhoneVerb:
                                        report.SearchPhone = parms[i++];
                                        report.UseSearchPhone = true;
                                        break;
                                    case ProdOnlyVerb:
                                        report.ProductionOnly = parms[i++];
                                        report.UseProductionOnly = true;
                                        break;
                                    // REPORTNAME consumes no slot here, and ReportToParameters
                                    // writes none for it; the two methods must stay in step.
                                    case ReportNameVerb:
                                        report.UseReportName = true;
                                        break;
                                    case RowDensityVerb:
                                        report.RowDensity = parms[i++];
                                        report.UseRowDensity = true;
                                        break;
                                    case SearchAccountVerb:
                                        report.SearchAccount = parms[i++];
                                        report.UseSearchAccount = true;
                                        break;
                                    case SearchCodeVerb:
                                        report.SearchCode = parms[i++];
                                        report.UseSearchCode = true;
                                        break;
                                    case SearchMeterVerb:
                                        report.SearchMeter = parms[i++];
                                        report.UseSearchMeter = true;
                                        break;
                                    case SearchLocationVerb:
                                        report.SearchLocation = parms[i++];
                                        report.UseSearchLocation = true;
                                        break;
                                    case SearchAddressVerb:
                                        report.SearchAddress = parms[i++];
                                        report.UseSearchAddress = true;
                                        break;
                                    case SearchNameVerb:
                                        report.SearchName = parms[i++];
                                        report.UseSearchName = true;
                                        break;
                                    case SearchLoginVerb:
                                        report.SearchLogin = parms[i++];
                                        report.UseSearchLogin = true;
                                        break;
                                    case SiteFilterVerb:
                                        report.Sites = parms[i++];
                                        report.UseSites = true;
                                        break;
                                    case StartTimeVerb:
                                        report.StartTime = parms[i++];
                                        report.UseStartTime = true;
                                        break;
                                    case UtilityIDVerb:
                                        report.UtilityID = parms[i++];
                                        report.UseUtilityID = true;
                                        break;
                                    case UtilityTimeVerb:
                                        report.UtilityTime = parms[i++];
                                        report.UseUtilityTime = true;
                                        break;
                                    case QuadFilterVerb:
                                        report.Quadrants = parms[i++];
                                        report.UseQuadrants = true;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            // This runs after the parameters are filled in, and it leaves the report unchanged
            // when no definition row exists.
            SetReportDefinitions(report);
            return report;
        }
        //This pass takes a report parameters and makes 
        //a saved call text for things like saved reports.
        private string ReportToParameters(Report report)
        {
            using (var da = new DataAccess("LANSARALinkData"))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    var returnString = report.ReportName;
                    cmd.CommandText = "GetReportParameterList";
                    cmd.Parameters.AddWithValue("@ReportName", report.ReportName);
                    using (var dt = da.runSqlCommand(cmd))
                    {
                        // When the report has no parameter rows, the string is only the report
                        // name.
                        if (dt == null || dt.Rows.Count == 0) return returnString;
                        foreach (var dr in dt.AsEnumerable())
                        {
                            switch (dr["Parameter"].ToString().Trim().ToUpper())
                            {
                                case ActiveAccountVerb:
                                    returnString += ";" + report.ActiveAccount;
                                    break;
                                case ActiveUtilityVerb:
                                    returnString += ";" + report.ActiveUtility ;
                                    break;
                                case AllUtilitiesVerb:
                                    returnString += ";" + report.AllUtilities ;
                                    break;
                                case CallIDVerb:
                                    returnString += ";" + report.CallID ;
                                    break;
                                case CustomerTypeVerb:
                                    returnString += ";" + report.CustomerType ;
                                    break;
                                case DateRangeVerb:
                                    returnString += ";" + report.StartTime ;
                                    returnString += ";" + report.EndTime;
                                    break;
                                case DealerCodeVerb:
                                    returnString += ";" + report.DealerCode ;
                                    break;
                                case DeletedOnlyVerb:
                                    returnString += ";" + report.DeletedOnly ;
                                    break;
                                case DispVDNVerb:
                                    returnString += ";" + report.DispVDN ;
                                    break;
                                case DrillFromVerb:
                                    returnString += ";" + report.DrillFrom ;
                                    break;
                                case EnabledOnlyVerb:
                                    returnString += ";" + report.EnabledOnly ;
                                    break;
                                case ExcludeIfUtilityWasDispatchingVerb:
                                    returnString += ";" + report.ExcludeUtilityDispatches ;
                                    break;
                                case IncludeVerb:
                                    // Include must be set whenever the list holds INCLUDE, or this
                                    // dereference throws.
                                    returnString += ";" + report.Include.Datepart ;
                                    returnString += ";" + report.Include.Range ;
                                    break;
                                case IncludeLANSARADispatchesOnlyVerb:
                                    returnString += ";" + report.IncludeLANSARADispatches ;
                                    break;
                                case IntervalVerb:
                                    returnString += ";" + report.Interval ;
                                    break;
                                case KeywordVerb:
                                    returnString += ";" + report.Keyword ;
                                    break;
                                case LevelVerb:
                                    returnString += ";" + report.Level ;
                                    break;
                                case MonitorTypeVerb:
                                    returnString += ";" + report.MonitorType ;
                                    break;
                                case OmitEmptyRowsVerb:
                                    returnString += ";" + report.OmitEmpty ;
                                    break;
                                case PeakOnlyVerb:
                                    returnString += ";" + report.PeakOnly ;
                                    break;
                                case SearchPhoneVerb:
                                case PhoneVerb:
                                    returnString += ";" + report.SearchPhone ;
                                    break;
                                case ProdOnlyVerb:
                                    returnString += ";" + report.ProductionOnly ;
                                    break;
                                case RowDensityVerb:
                                    returnString += ";" + report.RowDensity;
                                    break;
                                case SearchAccountVerb:
                                    returnString += ";" + report.SearchAccount;
                                    break;
                                case SearchCodeVerb:
                                    returnString += ";" + report.SearchCode;
                                    break;
                                case SearchMeterVerb:
                                    returnString += ";" + report.SearchMeter;
                                    break;
                                case SearchLocationVerb:
                                    returnString += ";" + report.SearchLocation;
                                    break;
                                case SearchAddressVerb:
                                    returnString += ";" + report.SearchAddress;
                                    break;
                                case SearchNameVerb:
                                    returnString += ";" + report.SearchName;
                                    break;
                                case SearchLoginVerb:
                                    returnString += ";" + report.SearchLogin;
                                    break;
                                case SiteFilterVerb:
                                    returnString += ";" + report.Sites;
                                    break;
                                case StartTimeVerb:
                                    returnString += ";" + report.StartTime;
                                    break;
                                case UtilityIDVerb:
                                    returnString += ";" + report.UtilityID;
                                    break;
                                case UtilityTimeVerb:
                                    returnString += ";" + report.UtilityTime;
                                    break;
                                case QuadFilterVerb:
                                    returnString += ";" + report.Quadrants ;
                                    break;
                            }
                        }
                        return returnString;
                    }
                }
            }
        }
        #endregion
    }
}
