/*
 * Drives the member call-reports page end to end: each test seeds one utility's calls in the
 * database, signs a member of that utility in, and works the page through posted forms. Open seeds
 * the calls and opens the page. Run picks a report so its parameter fields appear, then runs it.
 * Click presses the drill buttons. All of them find a control's full generated name through Name.
 * Each test uses its own utility id and phone prefix and clears that utility's rows first, so
 * tests never read each other's data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace LanvoTix.Tests
{
    public class VDNCallReportsTests
    {
        private const string Page = "DaltaVia/contentPages/Member/VDNCallReports.aspx";

        // The week from Thursday 28 March 2024 to Thursday 4 April 2024 (crossing a month's end).
        private static readonly Dictionary<string, string> Week = new Dictionary<string, string>
        {
            ["$starttime"] = "2024-03-28T00:00", ["$endtime"] = "2024-04-04T00:00"
        };

        /// <summary>Seeds calls (phone, start, answered) of a utility, signs one of its members in and opens the page.</summary>
        private static string Open(string utilityId, out Browser browser, params (string phone, string start, bool answered)[] calls)
        {
            // Clearing the utility's earlier calls makes every run see only the calls seeded here.
            Db.Execute("DELETE FROM VDNCall WHERE UtilityID = @p0", utilityId);
            // Every seeded call gets VDN 5001 and 90 talk seconds, which is why later assertions
            // look for those values in call rows.
            foreach (var call in calls)
                Db.Execute("INSERT INTO VDNCall (UtilityID, CallStart, Phone, VDN, Answered, TalkSeconds) VALUES (@p0, @p1, @p2, 5001, @p3, 90)",
                    utilityId, DateTime.Parse(call.start), call.phone, call.answered);
            // Signing in before the first Get makes the page open as that utility's member.
            browser = Members.SignIn(utilityId);
            return browser.Get(Page);
        }

        /// <summary>Picks a report (its list posts back to show the report's parameters), then runs it with the fields.</summary>
        private static string Run(Browser browser, string html, string report, Dictionary<string, string> fields)
        {
            // Selecting the report posts back, and only the returned page carries that report's
            // parameter fields and run button, so the run must post from it.
            html = browser.Click(html, "$ReportsList", new Dictionary<string, string> { ["$ReportsList"] = report });
            // Copying the fields leaves the shared Week dictionary unchanged when the run button's
            // entry is added.
            return browser.Post(html, new Dictionary<string, string>(fields) { [Name(html, "$RunRpt")] = "Run report" });
        }

        /// <summary>The full name of the page's control whose name ends so.</summary>
        private static string Name(string html, string end)
        {
            // Generated control names carry a prefix, so the match captures the whole name
            // attribute that ends in the given suffix; Regex.Escape keeps the leading $ literal.
            return Regex.Match(html, "name=\"([^\"]*" + Regex.Escape(end) + ")\"").Groups[1].Value;
        }

        /// <summary>
        /// Presses a button found by its name suffix; for a drill down, the clicked row is also
        /// posted as semicolon-separated pairs of column header and cell value.
        /// </summary>
        private static string Click(Browser browser, string html, string button, string row = null)
        {
            var post = new Dictionary<string, string> { [Name(html, button)] = "x" };
            if (row != null) post["$DrillDownFullRow"] = row;
            return browser.Post(html, post);
        }

        [Fact]
        public void MemberRunsAReportWithTooltipsAndTheRunIsLogged()
        {
            // Removing this utility's earlier log rows lets the final assertion expect exactly one
            // row.
            Db.Execute("DELETE FROM InteractiveReportLog WHERE SubmittedBy LIKE '7201 -%'");
            string html = Open("7201", out var browser, ("720101", "2024-04-01 09:10", true), ("720102", "2024-04-01 13:00", false),
                ("720101", "2024-03-29 10:00", true), ("720103", "2024-05-01 10:00", true));
            // The page's script gives each report the description that follows its name at an even place.
            var tips = WebUtility.HtmlDecode(Regex.Match(html, "id=\"ReportToolTips\"[^>]* value=\"([^\"]*)\"").Groups[1].Value).Split(';');
            // A name counts only at an even index above 1, and its tip is the next entry; for
            // entries A;B;NAME;TIP, NAME sits at index 2 and yields TIP. A missing name gives
            // index -1 and yields null.
            Func<string, string> tip = name => Array.IndexOf(tips, name) is int k && k > 1 && k % 2 == 0 ? tips[k + 1] : null;
            Assert.Equal("Calls, answered and abandoned, counted by hour, day or month: click a row for its calls", tip("CALLSBYINTERVAL"));
            Assert.Equal("The phones opted in for texting under a keyword", tip("OPTINLIST"));
            Assert.Contains("Utility 7201", html);

            // The dw selector groups the calls by day of week, as the column header asserted next
            // shows.
            html = Run(browser, html, "CallsByInterval", new Dictionary<string, string>(Week) { ["$IntervalSelector"] = "dw" });
            Assert.Contains("Calls by Interval: 2024-03-28T00:00 to 2024-04-04T00:00", html);
            Assert.Contains("<th title=\"Calls that reached the VDNs\" scope=\"col\">Calls</th>", html);
            Assert.Contains("<th scope=\"col\">Day of Week</th>", html);
            // The Friday row counts its one answered call. The Monday row has two calls, one
            // answered and one abandoned. The call seeded a month later falls outside the week and
            // is not counted.
            Assert.Contains("<td>Friday</td><td>1</td><td>1</td><td>0</td>", html);
            Assert.Contains("<td>Monday</td><td>2</td><td>1</td><td>1</td>", html);
            Assert.Contains("onclick=\"drill(this)\"", html);
            // The run is logged under the signed-in member as exactly one row.
            Assert.Equal(1, Db.Query("SELECT * FROM InteractiveReportLog WHERE ReportName = 'CallsByInterval' AND SubmittedBy = '7201 - Member, Test'").Rows.Count);
        }

        [Fact]
        public void DrillDownListsTheClickedRowsCallsAndDrillUpReturns()
        {
            Db.Execute("DELETE FROM ReportComment WHERE CommentKey = '720201'");
            // The seeded note is keyed by phone, so it should appear beside that phone in the call
            // list reached by drilling down.
            Db.Execute("INSERT INTO ReportComment (ReportName, CommentColumn, CommentKey, Comment) VALUES ('CallList', 'Note', '720201', 'Calls often')");
            string html = Open("7202", out var browser, ("720201", "2024-04-01 09:10", true), ("720202", "2024-03-29 10:00", true));
            html = Run(browser, html, "CallsByInterval", new Dictionary<string, string>(Week) { ["$IntervalSelector"] = "dw" });
            // The top-level report offers no drill up.
            Assert.DoesNotContain("Drill up", html);

            // A week across the month's end is a single week, which the call list requires.
            html = Click(browser, html, "$DrillDownButton", "Day of Week;Monday;Calls;1;Answered;1;Abandoned;0");
            Assert.Contains("Call List: 2024-03-28T00:00 to 2024-04-04T00:00. Includes: Day(s) of Week - 2;", html);
            Assert.Contains("<td>720201</td><td>Calls often</td><td>5001</td><td>Yes</td>", html);
            // The Friday call is left out because only the clicked Monday row's calls are listed.
            Assert.DoesNotContain("720202", html);

            // Drilling up returns to the interval report with the same week, with no further level
            // above it.
            html = Click(browser, html, "$DrillUpButton");
            Assert.Contains("Calls by Interval: 2024-03-28T00:00 to 2024-04-04T00:00", html);
            Assert.Contains("<td>Monday</td>", html);
            Assert.DoesNotContain("Drill up", html);
        }

        [Fact]
        public void DrillFromAYearByMonthListsThatMonthsCalls()
        {
            string html = Open("7205", out var browser, ("720501", "2024-01-15 09:10", true), ("720502", "2024-02-03 10:00", true));
            // The mm selector groups a full year by month, giving one row per month.
            html = Run(browser, html, "CallsByInterval", new Dictionary<string, string> { ["$starttime"] = "2024-01-01T00:00", ["$endtime"] = "2025-01-01T00:00", ["$IntervalSelector"] = "mm" });
            Assert.Contains("<td>January</td><td>1</td>", html);
            html = Click(browser, html, "$DrillDownButton", "Month;January;Calls;1;Answered;1;Abandoned;0");
            Assert.Contains("<td>720501</td>", html);
            // The February call is left out because only the January row was drilled into.
            Assert.DoesNotContain("720502", html);
        }

        [Fact]
        public void AReportMissingItsRequiredParametersDoesNotRun()
        {
            string html = Open("7203", out var browser, ("720301", "2024-04-01 09:10", true));
            // This range spans two calendar years and no phone is given, so the report is refused
            // instead of listing calls.
            html = Run(browser, html, "CallList", new Dictionary<string, string> { ["$starttime"] = "2023-12-20T00:00", ["$endtime"] = "2024-04-04T00:00" });
            Assert.Contains("This report requires single year or phone.", html);
            Assert.DoesNotContain("720301", html);

            // The same range runs once a phone value is given, and the partial value still lists
            // this utility's call.
            html = Run(browser, html, "CallList", new Dictionary<string, string> { ["$starttime"] = "2023-12-20T00:00", ["$endtime"] = "2024-04-04T00:00", ["$SearchPhone"] = "7203" });
            Assert.Contains("<td>720301</td>", html);
        }

        [Fact]
        public void CallListMarksThePhonesOptedInForTheKeyword()
        {
            Db.Execute("DELETE FROM TextingKeyword WHERE UtilityId = '7204'");
            Db.Execute("INSERT INTO TextingKeyword (UtilityId, Keyword) VALUES ('7204', 'Peak7204')");
            // The phone is opted in through the texting service's JSON signup before the page is
            // opened.
            var answer = new Browser().PostJson("DaltaVia/TextNotification.svc/Signup", "{\"cellphone\":\"720401\",\"keyWord\":[\"Peak7204\"],\"utilityid\":\"7204\"}");
            Assert.Contains("Signup Successful for Peak7204", answer);
            string html = Open("7204", out var browser, ("720401", "2024-04-01 09:10", true), ("720402", "2024-04-01 10:10", true));
            // The keyword selector, shown for a report that takes a keyword, offers it in the form Signup stores.
            html = browser.Click(html, "$ReportsList", new Dictionary<string, string> { ["$ReportsList"] = "CallList" });
            // The selector posts the option's value, not its label, so the value is read from the
            // returned page.
            string keyword = Regex.Match(html, "<option value=\"([^\"]*)\">Peak7204</option>").Groups[1].Value;
            string list = Run(browser, html, "CallList", new Dictionary<string, string>(Week) { ["$KeywordSelector"] = keyword });
            // The last cell marks whether the row's phone is opted in for the chosen keyword; the
            // 90 before it is the seeded talk time.
            Assert.Matches("<td>720401</td>.*<td>90</td><td>Y</td>", list);
            Assert.Matches("<td>720402</td>.*<td>90</td><td>N</td>", list);
            // The opt-in report needs only the keyword, and it lists just the signed-up phone.
            string optIns = Run(browser, html, "OptInList", new Dictionary<string, string> { ["$KeywordSelector"] = keyword });
            Assert.Contains("<td>720401</td>", optIns);
            Assert.DoesNotContain("720402", optIns);
        }

        [Fact]
        public void OptInListShowsAFailedFetchEachTimeAndNoOtherKeywordsList()
        {
            Db.Execute("DELETE FROM TextingKeyword WHERE UtilityId = '7206'");
            Db.Execute("INSERT INTO TextingKeyword (UtilityId, Keyword) VALUES ('7206', 'GoodOptIn'), ('7206', 'BadOptIn'), ('7206', 'BadTag7206')");
            new Browser().PostJson("DaltaVia/TextNotification.svc/Signup", "{\"cellphone\":\"720601\",\"keyWord\":[\"GoodOptIn\"],\"utilityid\":\"7206\"}");
            // The SMS service fails on the bad keywords' records (a keyword with digits is read through its send tags).
            string data = Path.Combine(Mail.RepositoryRoot(), "src", "App_Data");
            // Each appended record carries text where a date belongs, so reading these keywords'
            // records fails.
            File.AppendAllText(Path.Combine(data, "TextPowerOptIns.txt"), "BadOptIn\t720602\tnot a date" + Environment.NewLine);
            File.AppendAllText(Path.Combine(data, "TextPowerTags.txt"), "BadTag*\t720602\t7206\tnot a date" + Environment.NewLine);
            string html = Open("7206", out var browser);
            html = browser.Click(html, "$ReportsList", new Dictionary<string, string> { ["$ReportsList"] = "OptInList" });
            Func<string, string> value = text => Regex.Match(html, "<option value=\"([^\"]*)\">" + Regex.Escape(text) + "</option>").Groups[1].Value;
            // The good keyword still lists its phone, which shows that the failure is tied to each
            // bad keyword.
            Assert.Contains("<td>720601</td>", Run(browser, html, "OptInList", new Dictionary<string, string> { ["$KeywordSelector"] = value("GoodOptIn") }));
            // Running BadOptIn twice checks that the failure message is shown on every run, not
            // only the first.
            foreach (string bad in new[] { "BadOptIn", "BadOptIn", "BadTag7206" })
            {
                string list = Run(browser, html, "OptInList", new Dictionary<string, string> { ["$KeywordSelector"] = value(bad) });
                Assert.Contains("Unable to retrieve Opt-in List from TextPower, try again later", list);
                // A failed fetch shows no other keyword's list in its place.
                Assert.DoesNotContain("720601", list);
            }
        }
    }
}
