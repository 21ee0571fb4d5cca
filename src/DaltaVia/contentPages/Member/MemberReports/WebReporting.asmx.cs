/*
 * Serves two member report endpoints. Each reads the utility id from the ASP.NET session, queries
 * the CRCLinkSQL database through DataAccess and shapes the results for the client.
 * GetCallbackReport runs four queries on one reused SqlCommand whose three parameters stay bound
 * across all of them. It then folds the resulting tables into a CallbackReport of totals plus one
 * CallbackReportRow per matching callback call. CallMetrics reads monthly metrics and pivots them
 * into a JSON string keyed by column name, where each key holds date/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Web.SessionState;
using CRCUtilityServices;

namespace DaltaVia.contentPages.Member.MemberReports
{
    /// <summary>
    /// Allowed mode permits but does not require ASP.NET compatibility, and both methods read
    /// HttpContext.Current.Session, so they only work when the host has compatibility turned on.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class WebReporting : IWebReporting
    {
        /// <summary>
        /// Returns the value as an int when Convert can make one, otherwise hands back the original
        /// object unchanged. A fractional 2.5 becomes 2 because Convert rounds to even, a null
        /// becomes 0, and a non-numeric string such as "n/a" fails and is returned as is.
        /// </summary>
        private static object TryCastInt(object obj)
        {
            try
            {
                return Convert.ToInt32(obj);
            }
            catch (Exception)
            {
                return obj;
            }
        }

        /// <summary>
        /// Builds the callback report for the session's utility between startTime and endTime. All
        /// SQL runs first inside the using blocks, and the totals and rows are then computed from
        /// the in-memory tables after the connection is released.
        /// </summary>
        public CallbackReport GetCallbackReport(DateTime startTime, DateTime endTime)
        {

            // The session value is cast straight to string, so the session must hold a string
            // under this key.
            var utilityId = (string)HttpContext.Current.Session["UtilityId"];

            // The session id 9900 is queried as 0493 here, while CallMetrics maps the same id to a
            // different value, so each method keeps its own mapping.
            if (utilityId == "9900") { utilityId = "0493"; }


            DataTable statusCounts;
            DataTable cbCalls;
            DataTable outages;
            int overstatedPNSCount;

            using (var db = new DataAccess("CRCLinkSQL"))
            {
                using (var command = new SqlCommand())
                {

                    //First Get OverStated PNS... 
                    command.CommandType = CommandType.Text;
                    // These parameters are added once and shared by all four queries below, so
                    // only CommandText changes between the calls.
                    command.Parameters.AddWithValue("@UtilityID", utilityId);
                    command.Parameters.AddWithValue("@StartTime", startTime);
                    command.Parameters.AddWithValue("@EndTime", endTime);

                    // Non-numeric Ani values are forced to 0 so that the BIGINT conversion cannot
                    // fail. Since 0 lies in none of the four ranges, those rows are simply left
                    // out of the count.
                    command.CommandText = @"SELECT Count(*) 
                                        FROM (SELECT CASE WHEN IsNumeric(Ani)= 1 
                                                          THEN convert(BIGINT,Ani) 
				                                          ELSE 0 
			                                          END AS Ani 
	                                            FROM crc.CRC.dbo.CoopCallSummary 
                                               WHERE CallStartTime BETWEEN @StartTime AND @EndTime
		                                         AND CoopID = @UtilityId
		                                         AND TalkTime > 0 
                                                 AND Dnis NOT IN ('3023','3530')) 
                                        AS CallSummary
                                        WHERE Ani BETWEEN 6151 AND 6198
                                        OR Ani BETWEEN 5851 AND 5898
                                        OR Ani BETWEEN 5951 AND 5999
                                        OR Ani BETWEEN 6801 AND 6848";

                    overstatedPNSCount = db.runSqlCommandScalar<int>(command);

                    //Get result counts for calls requests in the date range.
                    command.CommandText = @"SELECT Status, Count(Status) AS Count
                                     FROM SpeechSoft.SpeechSoft.dbo.OutCallSchedule 
                                       AS ocs 
                                     JOIN CallbackRule 
                                       AS c 
                                       ON ocs.Mailbox = c.UtilityId
					                  AND ocs.Memo    = c.Message
                                    WHERE ocs.startdatetime BETWEEN @StartTime AND @EndTime
			                          AND ocs.Mailbox = @UtilityId
                                      AND ocs.UserDateTime >= @StartTime 
                                      AND ocs.UserDateTime <= @EndTime
                                 GROUP BY Status";

                    // Yields one row per Status with its count, limited to schedules that match a
                    // CallbackRule by mailbox and memo. This table feeds TotalCompletedCalls and
                    // TotalSubmittedCalls.
                    statusCounts = db.runSqlCommand(command);

                    //Get all outages in this date range. LocalCallTime is by customer.
                    command.CommandText = @"SELECT ServiceRepUserName, Source, LocalCallTime
	                                     FROM OutageCallView
	                                    WHERE UtilityId = @UtilityId 
		                                  AND ontime >= @StartTime 
		                                  AND ontime <= @EndTime";

                    // Rows here are selected by restoral time (ontime), not call time. They feed
                    // TotalOutages, TotalRequests and TotalNonSubmittedCalls.
                    outages = db.runSqlCommand(command);

                    //Get all "not called" calls in this date range.
                    command.CommandText = @"SELECT DISTINCT
	                                    OutageCall.ConsumerName,
	                                    Consumer.C01, 
	                                    Consumer.C02,
	                                    Consumer.C03,
	                                    OutageCall.Account,
	                                    OutageCall.Phone,
	                                    Consumer.C04,
	                                    OutageCall.LocalCallTime AS OutageTime,
	                                    dbo.ConvertTimeToSite(OutageCall.OnTime, @UtilityID) AS RestoralTime,
	                                    OutageCall.Source,
	                                    ocs.Status,
	                                    ocs.Result	                                    
                                    FROM 
	                                    OutageCallView as OutageCall  
                                    JOIN
	                                    Consumer ON OutageCall.ConsumerID = Consumer.ConsumerID
                                    JOIN
	                                    SpeechSoft.SpeechSoft.dbo.OutCallSchedule 
                                    AS ocs 
                                    ON OutageCall.UtilityId = ocs.Mailbox AND 
	                                    OutageCall.Account = 
	                                    RTRIM(LTRIM(
	                                    CASE WHEN LEN(ocs.Data) > 26 
	                                    THEN  SUBSTRING(ocs.Data, 26, LEN(ocs.Data) - 25)
	                                    ELSE ocs.Data END))
                                    WHERE OutageCall.UtilityId = @UtilityId 
                                      AND OutageCall.localcalltime >= @StartTime-7 
                                      AND OutageCall.localcalltime <= @EndTime 
                                      AND OutageCall.ontime >= @StartTime 
                                      AND OutageCall.ontime <= @EndTime 
                                      AND OutageCall.source LIKE 'CB%' 
                                      AND ocs.startdatetime BETWEEN @StartTime AND @EndTime 
                                      AND ocs.Mailbox = @UtilityId
                                      AND ocs.UserDateTime >= @StartTime 
                                      AND ocs.UserDateTime <= @EndTime ";

                    // Matches scheduled calls to outage calls by account, taken from ocs.Data past
                    // its first 25 characters when Data is longer than 26. For example, a
                    // 30-character Data yields characters 26 to 30, trimmed. The call-time window
                    // reaches seven days before @StartTime, because subtracting an integer from a
                    // datetime subtracts days.
                    cbCalls = db.runSqlCommand(command);
                }
            }

            // Starts with every total at 0 and empty rows, so an empty table leaves its totals at
            // zero.
            var report = new CallbackReport();

            //Total outages that took place in the date range
            var outagesData = outages.AsEnumerable();
            var statusCountsData = statusCounts.AsEnumerable();

            // A row whose ServiceRepUserName is null still counts, since null is not equal to
            // "IVR".
            report.TotalOutages = outagesData.Count(dr => dr.Field<string>("ServiceRepUserName") != "IVR");
            // FirstOrDefault gives 0 when no status-4 row exists. For example, rows (4, 10) and
            // (7, 3) give 10 completed and 13 submitted.
            report.TotalCompletedCalls = statusCountsData.Where(dr => dr.Field<int>("Status") == 4)
                                                            .Select(dr => dr.Field<int>("Count"))
                                                            .FirstOrDefault();
            // Sums the counts across all statuses, starting from 0, so an empty table gives 0.
            report.TotalSubmittedCalls = statusCountsData.Select(dr => dr.Field<int>("Count"))
                                                            .Aggregate(0, (current, next) => current + next);

            // Any source starting with "CB" counts, which includes both the "CBK" and "CB!"
            // sources used below.
            report.TotalRequests = outagesData.Count(dr => dr.Field<string>("Source").StartsWith("CB"));
            var yesterday = startTime.AddDays(-1);
            // Counts "CBK" outages whose call time is later than exactly one day before startTime.
            // A start at midnight therefore takes calls after the previous midnight.
            report.TotalNonSubmittedCalls = outagesData.Count(dr => (dr.Field<DateTime>("LocalCallTime") > yesterday
                                                                       && dr.Field<string>("Source").StartsWith("CBK")));

            //Overstated PNS Count, as obtained/calculated from the above SQL query for overstatedPNSCount
            report.OverStatedPNSCount = overstatedPNSCount;


            // Using data from the "Customers - IT Database" UtilityMaintenance > Consumer menu
            Dictionary<string, string> addCols = null;
            // Only this utility gets extra address and account columns. For every other id,
            // addCols stays null and each row's AdditionalColumns stays empty.
            if (utilityId == "1883")
            {
                //This object is used to populate the columns for the Dictionary within the CallbackRow object
                addCols = new Dictionary<string, string>
                              {
                                      //outputColumnName, //databaseColumnName
                                      {"Address", "C01"},
                                      {"City", "C02"},
                                      {"Zip", "C03"},
                                      {"Account", "Account"}, //uses the actual field since there is a funky relationship happening in the report building code
                                      {"Sub", "C04"},
                              };
            }

            // Only "CB!" rows become report rows, although the query returned every source
            // beginning with "CB". DISTINCT in the query has already removed rows that repeat all
            // selected columns.
            report.Rows = cbCalls.AsEnumerable()
                                 .Where(dr => dr.Field<string>("Source") == "CB!")
                                 .Select(dr => new CallbackReportRow(dr, addCols))
                                 .ToList();

            return report;
        }

        /// <summary>
        /// Returns the JSON text as a string typed as object, rather than a data contract.
        /// </summary>
        public object CallMetrics()
        {
            var utilityId = (string)HttpContext.Current.Session["UtilityId"];

            //Temporarily set utilityId to 9010 if 9900 due to database inconsistency.
            if (utilityId == "9900") { utilityId = "9010"; }

            DataTable table;
            using (var command = new SqlCommand())
            {
                command.CommandType = CommandType.Text;
                // Excluding the 'YTD' row leaves only numeric months, which the pivot below
                // converts to int when building dates.
                command.CommandText = @"SELECT A.Month
	                                      ,A.Year
	                                      ,Received
	                                      ,CsrAnswered
	                                      ,IvrAnswered
	                                      ,AustinToDunlap
	                                      ,DunlapToAustin
	                                      ,Overflow
	                                      ,Greeting
 	                                      ,Incomplete
	                                      ,AvgInitialDispatch
	                                      ,InitialDispatchNumber
	                                      ,AvgAnswerSpeed
	                                      ,ANIMatch
	                                      ,AnsweredCalls
	                                      ,DispatchAnswered
	                                      ,DispatchAvgAnswerSpeed
	                                      ,DispatchReceived
                                          ,CSRAvgAnswerSpeed
	                                      ,Lineman AS CRCAvgLinemanSpeed
	                                      ,Member  AS CRCAvgMemberSpeed
                                    FROM UtilityMetricsYTD AS A 
                                    LEFT JOIN AvgAnswerSpeed AS B 
                                    ON A.Year = B.Year 
                                    AND A.Month = B.Month
                                    WHERE UtilityID = @UtilityID
                                    AND A.Month <> 'YTD' 
                                    ORDER BY A.Year ASC, A.Month ASC";
                command.Parameters.AddWithValue("@UtilityID", utilityId);
                using (var db = new DataAccess("CRCLinkSQL"))
                {
                    table = db.runSqlCommand(command);
                }
            }

            // Creates one series per result column, including Year and Month themselves, so every
            // column becomes a key in the output.
            var seriesDict = new Dictionary<string, List<object[]>>();
            var columnList = table.Columns.Cast<DataColumn>().ToList();
            columnList.ForEach(c => seriesDict.Add(c.ColumnName, new List<object[]>()));

            // Each row adds one [date, value] pair to every column's series, with the date set to
            // the first of that row's month. For example, Month 3 with Received 120 adds [the 1st
            // of March in invariant format, 120] to "Received". The SQL ordering keeps each series
            // in time order.
            table.AsEnumerable()
                 .ToList()
                 .ForEach(dr => columnList.Select(c => new
                                                           {
                                                               Column = c.ColumnName,
                                                               Value = new object[]
                                                                           {
                                                                               new DateTime(dr.Field<int>("Year"),
                                                                                            Convert.ToInt32(dr.Field<object>("Month")),
                                                                                            1).ToString(CultureInfo.InvariantCulture),
                                                                               TryCastInt(dr.Field<object>(c.ColumnName))
                                                                           }
                                                           }).ToList().ForEach(o => seriesDict[o.Column].Add(o.Value)));

            var serializer = new JavaScriptSerializer();
            // Produces a JSON object whose keys are column names and whose values are arrays of
            // two-element arrays.
            return serializer.Serialize(seriesDict);
        }
    }

    /// <summary>
    /// Serialized result of GetCallbackReport; only members marked DataMember travel to the client.
    /// </summary>
    [DataContract]
    public class CallbackReport
    {
        /// <summary>
        /// Sets defaults for objects built in code. OverStatedPNSCount is not set here and keeps
        /// the int default of 0.
        /// </summary>
        public CallbackReport()
        {
            TotalOutages = 0;
            TotalCompletedCalls = 0;
            TotalNonCompletedCalls = 0;
            TotalNonSubmittedCalls = 0;
            TotalRequests = 0;
            TotalSubmittedCalls = 0;
            Rows = new List<CallbackReportRow>();
            // An empty array rather than null makes ColumnOrder serialize as an empty list.
            ColumnOrder = new string[0];
        }

        [DataMember]
        public List<CallbackReportRow> Rows { get; set; }

        [DataMember]
        public string[] ColumnOrder { get; set; }

        [DataMember]
        public int TotalOutages { get; set; }

        [DataMember]
        public int TotalCompletedCalls { get; set; }

        [DataMember]
        public int TotalSubmittedCalls { get; set; }

        [DataMember]
        public int TotalRequests { get; set; }

        [DataMember]
        public int TotalNonSubmittedCalls { get; set; }

        /// <summary>
        /// Filled from the scalar query that counts calls whose Ani falls in the listed ranges.
        /// </summary>
        [DataMember]
        public int OverStatedPNSCount { get; set; }

        [DataMember]
        public int TotalNonCompletedCalls { get; set; }
    }

    /// <summary>
    /// One callback call as shown in the report, built from a row of the "not called" query.
    /// </summary>
    [DataContract]
    public class CallbackReportRow
    {
        /// <summary>
        /// Maps a schedule result code to display text. For example, 7 gives "Busy", and any code
        /// without its own case, such as 5, gives "Other".
        /// </summary>
        private static string CallbackResultStatus(int result)
        {
            switch (result)
            {
                case 4:
                    return "Called";
                case 7:
                    return "Busy";
                case 8:
                    return "No Answer";
                default:
                    return "Other";
            }
        }

        /// <summary>
        /// Guarantees AdditionalColumns is never null, even when a row has no extra columns.
        /// </summary>
        public CallbackReportRow()
        {
            AdditionalColumns = new Dictionary<string, string>();
        }

        /// <summary>
        /// The row must contain ConsumerName, OutageTime, RestoralTime, Result and Phone.
        /// Field&lt;DateTime&gt; and Field&lt;int&gt; throw on a database null, so those three
        /// columns need values.
        /// </summary>
        public CallbackReportRow(DataRow dr, Dictionary<string, string> additionalColumns = null)
            : this()
        {
            var name = dr.Field<string>("ConsumerName");
            // A null, empty or whitespace name is replaced with a fixed placeholder.
            name = (string.IsNullOrWhiteSpace(name) ? "UNKOWN" : name);
            var outage = dr.Field<DateTime>("OutageTime");
            var restore = dr.Field<DateTime>("RestoralTime");
            Called = CallbackResultStatus(dr.Field<int>("Result"));
            Name = name;
            Phone = dr.Field<string>("Phone");
            // DateTime.MinValue is shown as an empty string. Other times use the invariant format,
            // so the output does not depend on the server's culture.
            OutageTime = (outage == DateTime.MinValue ? "" : outage.ToString(CultureInfo.InvariantCulture));
            RestoralTime = (restore == DateTime.MinValue ? "" : restore.ToString(CultureInfo.InvariantCulture));

            // Maps each output column name to this row's value of the database column the caller
            // names.
            if (additionalColumns != null)
            {
                foreach (var add in additionalColumns)
                {
                    // Convert.ToString turns a database null into an empty string. A database
                    // column name missing from the row makes the indexer throw.
                    AdditionalColumns.Add(add.Key, Convert.ToString(dr[add.Value]));
                }
            }
        }

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Called { get; set; }
        [DataMember]
        public string Phone { get; set; }
        [DataMember]
        public string OutageTime { get; set; }
        [DataMember]
        public string RestoralTime { get; set; }
        /// <summary>
        /// Extra per-utility values keyed by output column name. This is empty unless the caller
        /// passed a column map.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> AdditionalColumns { get; set; }
    }
}
