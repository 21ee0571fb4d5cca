/*
 * Holds the parameter set for one report run, plus small helpers around it. Report pairs each
 * filter value, mostly kept as a string, with a Use flag; the constructors set a value and raise
 * its flag together. The date helpers parse StartTime and EndTime on every call to classify the
 * span. Include carries dateparts and hyphen-separated ranges, which AddDatePart extends and
 * GetDescription renders. RowData flattens an eight-slot header/cell array into lowercase
 * properties, TextingPhone pairs a utility with a phone, and ReportConnection builds a SQL Server
 * connection string from its parts.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Security.Cryptography;

namespace DaltaVia.contentPages.Member
{
    /// <summary>
    /// A mutable bag of report parameters with no validation of its own: a flag can be true while
    /// its value is null, and nothing here checks times, IDs or ranges before they are stored.
    /// </summary>
    class Report
    {
        # region Properties
        // -------------------------------------------------
        // Properties and "Use" properties
        // -------------------------------------------------
        // ReportName
        internal string ReportName { get; set; }    // ReportName
        /// <summary>
        /// Each parameter comes as a value plus a separate Use flag, so setting a value alone
        /// leaves its flag false unless a constructor or caller raises it.
        /// </summary>
        internal bool UseReportName { get; set; }   // UseReportName

        // utilityID
        internal string UtilityID { get; set; }    // utilityID
        internal bool UseUtilityID { get; set; }   // UtilityID

        // StartTime AND EndTime
        internal string StartTime { get; set; }    // StartTime
        internal bool UseStartTime { get; set; }   // UseStartTime

        internal string EndTime { get; set; }      // EndTime
        internal bool UseEndTime { get; set; }     // UseEndTime
        
        // AllUtilities
        internal string AllUtilities { get; set; }  // AllUtilities
        internal bool UseAllUtilities { get; set; } // UseAllUtilities

        // OmitEmpty
        internal string OmitEmpty { get; set; }     // OmitEmpty      
        internal bool UseOmitEmpty { get; set; }    // UseOmitEmpty

        // RowDensity (Weekly)
        internal string RowDensity { get; set; }     // RowDensity      
        internal bool UseRowDensity { get; set; }    // UseRowDensity

        // Interval (5 minute vs. Hourly)
        internal string Interval { get; set; }      // Interval
        internal bool UseInterval { get; set; }     // UseInterval

        // Include (Datepart ALWAYS 4LEN / no comma between Hr-Day-Mo-Yr)
        internal Include Include { get; set; }      // Include
        /// <summary>
        /// Include is the only parameter held as an object; no constructor here creates one, so it
        /// stays null until assigned, and AddDatePart needs it set.
        /// </summary>
        internal bool UseInclude { get; set; }      // UseInclude

        // ProductionOnly
        internal string ProductionOnly { get; set; } // ProductionOnly
        internal bool UseProductionOnly { get; set; }// UseProductionOnly

        // ActiveAccount
        internal string ActiveAccount { get; set; }  // ActiveAccount
        internal bool UseActiveAccount { get; set; } // UseActiveAccount

        // ActiveUtility
        internal string ActiveUtility { get; set; }  // ActiveUtility
        internal bool UseActiveUtility { get; set; } // UseActiveUtility

        // PeakOnly
        internal string PeakOnly { get; set; }       // PeakOnly
        internal bool UsePeakOnly { get; set; }      // UsePeakOnly

        // EnabledOnly
        internal string EnabledOnly { get; set; }    // EnabledOnly
        internal bool UseEnabledOnly { get; set; }    // EnabledOnly


        internal string Sites { get; set; }    // Sites
        internal bool UseSites { get; set; }    // UseSites

        internal string Quadrants { get; set; }    // Quadrants
        internal bool UseQuadrants { get; set; }    // UseQuadrants

        // DeletedOnly
        internal string DeletedOnly { get; set; }    // DeletedOnly
        internal bool UseDeletedOnly { get; set; }    // DeletedOnly

        // utilityTime
        internal string UtilityTime { get; set; }    // UtilityTime
        internal bool UseUtilityTime { get; set; }   // UtilityTime

        // CallID
        internal string CallID { get; set; }    // CallID
        internal bool UseCallID { get; set; }   // UseCallID

        // Level
        internal string Level { get; set; }    // Level
        internal bool UseLevel { get; set; }   // UseLevel

        // IncludeLANSARADispatches
        internal string IncludeLANSARADispatches { get; set; }    // LANSARADispatches
        internal bool UseIncludeLANSARADispatches { get; set; }   // UseLANSARADispatches

        // ExcludeUtilityDispatches
        internal string ExcludeUtilityDispatches { get; set; }    // UtilityDispatches
        internal bool UseExcludeUtilityDispatches { get; set; }   // UseUtilityDispatches

        // DealerCode
        internal string DealerCode { get; set; }    // DealerCode
        internal bool UseDealerCode { get; set; }   // UseDealerCode

        // MonitorType
        internal string MonitorType { get; set; }   // MonitorType
        internal bool UseMonitorType { get; set; }  // UseMonitorType

        // CustomerType
        internal string CustomerType { get; set; }  // CustomerType
        internal bool UseCustomerType { get; set; } // UseCustomerType

        internal string DispVDN { get; set; }  // DispVDN
        internal bool UseDispVDN { get; set; } // UseDispVDN

        internal string DrillFrom { get; set; }  // DrillFrom
        internal bool UseDrillFrom { get; set; } // UseDrillFrom

		# region Binary Search
		// Keyword
		internal string Keyword { get; set; }    // Keyword
		internal bool UseKeyword { get; set; }   // UseKeyword

		// SearchAddress
		internal string SearchAddress { get; set; }  // SearchAddress
		internal bool UseSearchAddress { get; set; } // UseSearchAddress

		// SearchAccount
		internal string SearchAccount { get; set; }  // SearchAccount
		internal bool UseSearchAccount { get; set; } // UseSearchAccount

		// SearchCode
		internal string SearchCode { get; set; }     // SearchCode
		internal bool UseSearchCode { get; set; }    // UseSearchCode

		// SearchLocation
		internal string SearchLocation { get; set; } // SearchLocation
		internal bool UseSearchLocation { get; set; }// UseSearchLocation

		// SearchLogin
		internal string SearchLogin { get; set; }    // SearchLogin
		internal bool UseSearchLogin { get; set; }   // UseSearchLogin

		// SearchMeter
		internal string SearchMeter { get; set; }    // SearchMeter
		internal bool UseSearchMeter { get; set; }   // UseSearchMeter

		// SearchName
		internal string SearchName { get; set; }   // SearchName
		internal bool UseSearchName { get; set; }  // UseSearchName

		// SearchPhone
		internal string SearchPhone { get; set; }    // SearchPhone
		internal bool UseSearchPhone { get; set; }   // UseSearchPhone
		#endregion

		# region Hold for the release of a report
		// Attributes consumed by the report container, but are not Report properties.
		internal string DisplayName { get; set; }  // DisplayName

		// Column names (held as a 1 dimensional string array).
		internal string[] CommentColumn { get; set; }

		// Column keys (held as a 1 dimensional string array).
		internal string[] CommentColumnKey { get; set; }

		// not in database, hard-coded based on reporttype
		internal int MinRows { get; set; }        // MinRows

		// next report, after callid selected.
		internal string NextReport { get; set; }  // NextReport

		// generator, otherwise consumed by the report container
		internal string ReportGenerator { get; set; }

		// required parameters, comma delimited, sent to report container for validation
		internal string RequiredParameters { get; set; }

		/// <summary>
		/// The opt-in settings are filled by SetOptinFields, either parsed from a colon-delimited
		/// string or copied from another report; when parsed, UseOptinCheck is true only if both
		/// phone and status names are non-blank.
		/// </summary>
		internal bool UseOptinCheck { get; set; } // UseOptinCheck
		internal string OptinPhoneField { get; set; }   // OptinPhoneField
		internal string OptinStatusField { get; set; }  // OptinStatusField
		internal string OptinAuditField { get; set; }   // optinAuditField
		# endregion

		// connection
		internal ReportConnection Connection { get; set; }

		#endregion
		#region Constructors and Utility Methods
		// -------------------------------------------------
		// Constructors
		// -------------------------------------------------

		//  Constructor - report only
		internal Report(string report)
        {
            // Only the name is set; every Use flag keeps its default of false.
            ReportName = report; 
        }

        //  Constructor - 5
        internal Report(string report, string utilityID, string startTime, string endTime, string searchPhone)
        { 
            // Each value set here also raises its Use flag, so the report starts with utility,
            // both time bounds and phone search active, and all other flags false.
            ReportName = report;
            UtilityID = utilityID; 
            UseUtilityID = true;
            StartTime = startTime; 
            UseStartTime = true; 
            EndTime = endTime; 
            UseEndTime = true;
            SearchPhone = searchPhone; 
            UseSearchPhone = true;
        }

        //  Constructor for incoming calledIn selection
        internal Report(string report, string utilityID, string start, string callID)
        {
            // This report starts with utility, start time and call ID active but no EndTime, so
            // StartPlusOne's fallback returns null if the start does not parse.
            ReportName = report;
            UtilityID = utilityID;
            UseUtilityID = true;
            StartTime = start;
            UseStartTime = true;
            CallID = callID;
            UseCallID = true;
        }

        /// <summary>
        /// A substring test, so a part already present anywhere in Datepart is not added twice; a
        /// new part is appended with a trailing space, e.g. "yy " plus "mm" gives "yy mm ". Include
        /// and its Datepart must both be non-null.
        /// </summary>
        internal void AddDatePart(string datePart)
        {
            // this method adds a datepart characters if they are not in the Include.dateparts
            if (!Include.Datepart.Contains(datePart))
            {
                this.Include.Datepart = Include.Datepart + datePart + " ";
            }
        }

        /// <summary>
        /// Parses StartTime with the current culture and returns it one hour later, formatted with
        /// the invariant culture, e.g. a 10:00 start yields 11:00 the same day; an unparseable
        /// start returns EndTime unchanged.
        /// </summary>
        internal string StartPlusOne()
        {
            // use if start = end and want to retrieve from start to start + 1 hour.
            if (DateTime.TryParse(StartTime, out DateTime startTime))
            {
                startTime = startTime.AddHours(1);
                return startTime.ToString(CultureInfo.InvariantCulture);
            }
            else
                return EndTime;
        }

        /// <summary>
        /// True when both times parse and the end is at most one hour after the start, so 10:00 to
        /// 11:00 counts; if either value fails to parse the result is false.
        /// </summary>
        internal bool IsSingleHour()
        {
            if (DateTime.TryParse(StartTime, out DateTime startDateTime) && DateTime.TryParse(EndTime, out DateTime endDateTime))
            {
                TimeSpan diff = endDateTime - startDateTime;
                if (diff.TotalHours <= 1)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Subtracting 499 ms moves an end that falls exactly on midnight back into the previous
        /// day. A span of 00:00 to 00:00 the next day is exactly 1 day and the adjusted day numbers
        /// match, so it counts; an end at midnight two days later fails the 1-day limit.
        /// </summary>
        internal bool IsSingleDay()
        {
            if (DateTime.TryParse(StartTime, out DateTime startDateTime) && DateTime.TryParse(EndTime, out DateTime endDateTime))
            {
                TimeSpan diff = endDateTime - startDateTime;
                if (startDateTime.Day == (endDateTime.AddMilliseconds(-499)).Day && diff.TotalDays <= 1)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Counts any span of at most seven days whose adjusted end date is not before the start
        /// date, so this is a rolling seven-day window, not a calendar week; 00:00 to 00:00 seven
        /// days later is 7.0 days and passes.
        /// </summary>
        internal bool IsSingleWeek()
        {
            if (DateTime.TryParse(StartTime, out DateTime startDateTime) && DateTime.TryParse(EndTime, out DateTime endDateTime))
            {
                TimeSpan diff = endDateTime - startDateTime;
                if (startDateTime.Date <= (endDateTime.AddMilliseconds(-499)).Date && diff.TotalDays <= 7)
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Only the month number is compared, but under the 31-day limit two dates with the same
        /// month number must fall in the same calendar month; the 499 ms shift lets an end at
        /// midnight on the first of the next month still count.
        /// </summary>
        internal bool IsSingleMonth()
        {
            if (DateTime.TryParse(StartTime, out DateTime startDateTime) && DateTime.TryParse(EndTime, out DateTime endDateTime))
            {
                TimeSpan diff = endDateTime - startDateTime;
                if (startDateTime.Month == (endDateTime.AddMilliseconds(-499)).Month && diff.TotalDays <= 31)
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Only the year is compared after the 499 ms shift, with no length limit, so an end at
        /// midnight on the first day of the following year still counts as the same year.
        /// </summary>
        internal bool IsSingleYear()
        {
            if (DateTime.TryParse(StartTime, out DateTime startDateTime) && DateTime.TryParse(EndTime, out DateTime endDateTime))
            {
                if (startDateTime.Year == (endDateTime.AddMilliseconds(-499)).Year)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Company-wide is decided solely by the literal utility ID "0001".
        /// </summary>
        internal bool IsCompanyWide()
        {
            return (UtilityID == "0001");
        }

        /// <summary>
        /// Aggregated means the company-wide ID with AllUtilities exactly "0"; any other
        /// AllUtilities value, including null, gives false.
        /// </summary>
        internal bool IsAggregated()
        {
            return (UtilityID == "0001" && AllUtilities == "0");
        }

        /// <summary>
        /// Splits on colons into phone, status and an optional audit column name, e.g.
        /// "Phone:Status" leaves the audit name empty. With fewer than two parts nothing changes,
        /// so earlier values and the flag remain; a null input throws on Split.
        /// </summary>
        internal void SetOptinFields(string optinCheckValue)
        {
            var fields = optinCheckValue.Split(':');   // ie fields[]= PhoneNumber, Optin Value
            if (fields.Length > 1)
            {
                OptinPhoneField = fields[0].Trim();
                OptinStatusField = fields[1].Trim();
                UseOptinCheck = (!string.IsNullOrWhiteSpace(OptinPhoneField) && !string.IsNullOrWhiteSpace(OptinStatusField)) ? true : false;
                // Without an audit column the name is empty: a null column name cannot be looked up.
                OptinAuditField = fields.Length > 2 ? fields[2].Trim() : string.Empty;
            }
        }
        /// <summary>
        /// Copies all four opt-in settings from another report as they stand, so the flag follows
        /// the source and is not recomputed; a null report throws.
        /// </summary>
        internal void SetOptinFields(Report report)
        {
            UseOptinCheck = report.UseOptinCheck;
            OptinPhoneField = report.OptinPhoneField;
            OptinStatusField = report.OptinStatusField;
            OptinAuditField = report.OptinAuditField;
        }

        /// <summary>
        /// Rebuilds the colon-delimited form that SetOptinFields reads, always with three parts, so
        /// an empty audit name leaves a trailing colon; passing the result back in restores the
        /// same trimmed names.
        /// </summary>
        internal string GetOptinValue()
        {
            return OptinPhoneField + ":" + OptinStatusField + ":" + OptinAuditField;
        }
        #endregion
    }

    /// <summary>
    /// Range is read as five hyphen-separated parts for year, month, day of month, day of week and
    /// hour. Datepart holds two-letter codes that choose which of those parts GetDescription
    /// prints.
    /// </summary>
    class Include
    {
        #region Constructors and Class Objects
        // -------------------------------------------------
        // Constructors
        // -------------------------------------------------
        internal string Datepart { get; set; }      // Datepart
        internal string Range { get; set; }        // Range

        //  Constructor 2
        internal Include(string datepart, string range)
        {
            Datepart = datepart;    // Datepart
            Range = range;          // day of month;day of week;hour                
        }

        /// <summary>
        /// The default range "----" splits into five empty parts, so every index GetDescription
        /// reads exists even before real ranges are set.
        /// </summary>
        public Include()
        {
            Datepart = "";
            Range = "----";
        }

        /// <summary>
        /// Each code found in Datepart appends its part of Range; e.g. Datepart "mm hh " with Range
        /// "-3--1-22" gives "Includes: Month(s) - 3; Hour(s) - 22; ". Codes are matched as
        /// substrings, and a Range with too few parts for a matched code throws.
        /// </summary>
        public string GetDescription()
        {
            string description = "Includes: ";
            var parts = Range.Split('-');
            if (Datepart.Contains("yy"))
            {
                description += "Year(s) - " + parts[0] + "; ";
            }
            if (Datepart.Contains("mm"))
            {
                description += "Month(s) - " + parts[1] + "; ";
            }
            if (Datepart.Contains("dm"))
            {
                description += "Day(s) of Month - " + parts[2] + "; ";
            }
            if (Datepart.Contains("dw"))
            {
                description += "Day(s) of Week - " + parts[3] + "; ";
            }
            if (Datepart.Contains("hh"))
            {
                description += "Hour(s) - " + parts[4] + "; ";
            }

            // No code matched, so the text names everything rather than ending after the prefix.
            if (description == "Includes: ")
            {
                description += "All Days and Times. ";
            }

            return description;
        }
        #endregion
    }

    /// <summary>
    /// A plain holder with no logic; both properties start as null.
    /// </summary>
    class TextingPhone
    {
        #region Constructors and Class Objects
        // model used to capture texting report phone numbers and utilities.
        public string UtilityId { get; set; }
        public string Phone { get; set; }

        public TextingPhone()
        {
        }
        #endregion
    }

    /*
     * 
     *    RowData class provides access to the DataRow without peppering our report code with try/catch and "if it's nothing then X;"
     * 
     */
    class RowData
    {
        internal string Header0 { get; set; }      // Column 0 Header
        internal string Header1 { get; set; }      // Column 1 Header
        internal string Header2 { get; set; }      // Column 2 Header
        internal string Header3 { get; set; }      // Column 3 Header
        internal string Cell0 { get; set; }      // Column 0 Cell Data
        internal string Cell1 { get; set; }      // Column 1 Cell Data
        internal string Cell2 { get; set; }      // Column 2 Cell Data
        internal string Cell3 { get; set; }      // Column 3 Cell Data

        /// <summary>
        /// Expects at least eight entries, alternating header and cell for columns 0 to 3, and a
        /// shorter array throws. Null entries become empty strings and everything is lowercased
        /// with the current culture, so comparisons against these values need lowercase text.
        /// </summary>
        public RowData(string[] rowInfo)
        {
            Header0 = (rowInfo[0] ?? string.Empty).ToLower();
            Cell0 = (rowInfo[1] ?? string.Empty).ToLower();
            Header1 = (rowInfo[2] ?? string.Empty).ToLower();
            Cell1 = (rowInfo[3] ?? string.Empty).ToLower();
            Header2 = (rowInfo[4] ?? string.Empty).ToLower();
            Cell2 = (rowInfo[5] ?? string.Empty).ToLower();
            Header3 = (rowInfo[6] ?? string.Empty).ToLower();
            Cell3 = (rowInfo[7] ?? string.Empty).ToLower();
        }
    }


    /// <summary>
    /// Connection settings that GetConnectionString joins into a single SQL Server connection
    /// string.
    /// </summary>
    class ReportConnection
    {
        public string Server { get; set; }      // server
        public string Database { get; set; }    // database
        public string UserId { get; set; }      // userId
        public string Password { get; set; }    // password
        public int Timeout { get; set; }        // timeout (in seconds)
        public bool Trusted { get; set; }       // trusted ()

        public string GetConnectionString()
        {
            // Values are inserted as they stand; Trusted becomes the Persist Security Info
            // setting, Timeout in seconds becomes Connection Timeout, and booleans print as True
            // or False.
            return $@"Server={Server};Uid={UserId};Pwd={Password};Database={Database};Persist Security Info={Trusted};Connection Timeout={Timeout}";
        }
    }
}
