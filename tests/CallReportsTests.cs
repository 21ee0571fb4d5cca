/*
 * Integration tests for the member reporting web service: the callback report's totals, rows and
 * per-utility extra columns, the overstated PNS count, and the monthly call-metrics series. Each
 * test first empties its own utility's rows with Clear, because the tables are shared and earlier
 * runs leave data behind. It then seeds the database through Db.Execute and the Outage helper,
 * signs in as that utility's member, and posts JSON to the ASMX service. The expected numbers come
 * straight from the seeded rows, so a change to any seed row also changes the assertions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Xunit;

namespace LanvoTix.Tests
{
    public class CallReportsTests
    {
        /// <summary>
        /// Relative path of the ASMX service; Report and the metrics test append the method name to
        /// it.
        /// </summary>
        private const string Service = "DaltaVia/contentPages/Member/MemberReports/WebReporting.asmx/";
        /// <summary>
        /// The reporting window is the whole of June 2031, so seed times in late May or in July
        /// fall outside it.
        /// </summary>
        private const string Range = "{\"startTime\":\"2031-06-01T00:00:00\",\"endTime\":\"2031-06-30T23:59:59\"}";

        /// <summary>Clears the utility's call rows, callback rules and callback consumers.</summary>
        private static void Clear(string utility)
        {
            // Each entry supplies the table and its utility column, and the loop appends " = @p0".
            // Consumers are limited to accounts starting with CB-, the only ones Outage creates.
            foreach (var table in new[] { "CoopCallSummary WHERE CoopID", "OutCallSchedule WHERE Mailbox", "CallbackRule WHERE UtilityId", "OutageCall WHERE UtilityId", "Consumer WHERE Account LIKE 'CB-%' AND UtilityID", "UtilityMetricsYTD WHERE UtilityID" })
                Db.Execute("DELETE FROM " + table + " = @p0", utility);
        }

        /// <summary>An outage call of a new consumer of the utility, with its scheduled callback when status is given.</summary>
        private static void Outage(string utility, string account, string name, string source, string rep, string callTime, string onTime,
                                   int? status = null, int result = 0, string c01 = null)
        {
            // A fresh consumer id on every call keeps repeated runs from colliding on ConsumerId.
            var consumer = Guid.NewGuid();
            // C02 to C04 are fixed to Springfield, 00001 and Sub 4, which is where the 1883 test
            // gets its City, Zip and Sub values.
            Db.Execute("INSERT INTO Consumer (ConsumerId, UtilityID, Account, C01, C02, C03, C04) VALUES (@p0, @p1, @p2, @p3, 'Springfield', '00001', 'Sub 4')", consumer, utility, account, c01);
            Db.Execute("INSERT INTO OutageCall (UtilityId, ConsumerID, ConsumerName, Account, Phone, LocalCallTime, OnTime, Source, ServiceRepUserName) VALUES (@p0, @p1, @p2, @p3, '5550199', @p4, @p5, @p6, @p7)",
                utility, consumer, name, account, callTime, onTime, source, rep);
            // Without a status no callback is scheduled, so the outage counts only as an outage.
            // With one, Data is 25 filler characters, then the account, then two spaces, and Memo
            // matches the CallbackRule message the tests insert.
            if (status != null)
                Db.Execute("INSERT INTO OutCallSchedule (Mailbox, Memo, Data, Status, Result, StartDateTime, UserDateTime) VALUES (@p0, 'Power restored', @p1, @p2, @p3, @p4, @p4)",
                    utility, "0123456789012345678901234" + account + "  ", status, result, onTime);
        }

        private static Dictionary<string, object> Report(Browser browser)
        {
            // ASMX JSON responses wrap their result in a "d" member, which is unwrapped here.
            var answer = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(browser.PostJson(Service + "GetCallbackReport", Range));
            return (Dictionary<string, object>)answer["d"];
        }

        [Fact]
        public void CallbackReportCountsTheOutagesAndCallbacksAndListsTheCalledBackRequests()
        {
            Clear("7515");
            Db.Execute("INSERT INTO CallbackRule (UtilityId, Message) VALUES ('7515', 'Power restored')");
            // Status and result are the last two arguments: CB-1 has status 4 and result 4, while
            // CB-2 has status 4 and result 8.
            Outage("7515", "CB-1", "Ann Lee", "CB!", "IVR", "2031-06-09 20:00", "2031-06-10 01:00", 4, 4);
            Outage("7515", "CB-2", "Bo Kay", "CBK", "jdoe", "2031-06-05 10:00", "2031-06-05 12:00", 4, 8);
            Outage("7515", "CB-3", "Cy Web", "WEB", null, "2031-06-07 04:00", "2031-06-07 05:00");
            // CB-4 to CB-6 were called in May. CB-5 and CB-6 still get callbacks restored on June
            // 2, inside the range.
            Outage("7515", "CB-4", "Di Old", "CBK", "jdoe", "2031-05-30 10:00", "2031-06-01 05:00");
            Outage("7515", "CB-5", "Ed Late", "CB!", "IVR", "2031-05-20 10:00", "2031-06-02 09:00", 2, 7);
            Outage("7515", "CB-6", null, "CB!", "IVR", "2031-05-28 10:00", "2031-06-02 09:00", 3, 8);
            // Two schedule rows with no outage: CB-7 has a memo that no rule matches, and CB-8 has
            // a June start but a July user time.
            Db.Execute("INSERT INTO OutCallSchedule (Mailbox, Memo, Data, Status, Result, StartDateTime, UserDateTime) VALUES ('7515', 'Not a rule', 'CB-7', 4, 4, '2031-06-10', '2031-06-10'), ('7515', 'Power restored', 'CB-8', 4, 4, '2031-06-10', '2031-07-10')");
            var report = Report(Members.SignIn("7515"));
            // Only CB-1, CB-2 and CB-3 have a call time in June, which matches the expected 3
            // outages.
            Assert.Equal(3, report["TotalOutages"]);
            Assert.Equal(5, report["TotalRequests"]);
            Assert.Equal(1, report["TotalNonSubmittedCalls"]);
            Assert.Equal(2, report["TotalCompletedCalls"]);
            Assert.Equal(4, report["TotalSubmittedCalls"]);
            var rows = ((ArrayList)report["Rows"]).Cast<Dictionary<string, object>>().OrderBy(r => r["Name"]).ToList();
            // The null name of CB-6 comes back as "UNKOWN", spelled as the service writes it, and
            // times are formatted as MM/dd/yyyy HH:mm:ss.
            Assert.Equal(new[] { "Ann Lee|Called|5550199|06/09/2031 20:00:00|06/10/2031 01:00:00", "UNKOWN|No Answer|5550199|05/28/2031 10:00:00|06/02/2031 09:00:00" },
                rows.Select(r => string.Join("|", r["Name"], r["Called"], r["Phone"], r["OutageTime"], r["RestoralTime"])));
            // For this utility, rows carry an empty AdditionalColumns dictionary.
            Assert.Empty((Dictionary<string, object>)rows[0]["AdditionalColumns"]);
        }

        [Fact]
        public void CallbackReportOfUtility1883GivesEachRowsConsumerColumns()
        {
            Clear("1883");
            Db.Execute("INSERT INTO CallbackRule (UtilityId, Message) VALUES ('1883', 'Power restored')");
            Outage("1883", "CB-1", "Ann Lee", "CB!", "IVR", "2031-06-09 20:00", "2031-06-10 01:00", 4, 4, "12 Elm St");
            Outage("1883", "CB-2", "Bo Kay", "CB!", "IVR", "2031-06-09 21:00", "2031-06-10 01:00", 4, 7, "3 Oak Rd");
            var rows = ((ArrayList)Report(Members.SignIn("1883"))["Rows"]).Cast<Dictionary<string, object>>().OrderBy(r => r["Name"]).ToList();
            // Utility 1883 maps C01 to Address, C02 to City, C03 to Zip and C04 to Sub, and adds
            // the consumer's Account.
            Assert.Equal(new Dictionary<string, object> { ["Address"] = "12 Elm St", ["City"] = "Springfield", ["Zip"] = "00001", ["Account"] = "CB-1", ["Sub"] = "Sub 4" }, rows[0]["AdditionalColumns"]);
            Assert.Equal("3 Oak Rd", ((Dictionary<string, object>)rows[1]["AdditionalColumns"])["Address"]);
            // A second Clear removes the 1883 rows again after the test.
            Clear("1883");
        }

        [Fact]
        public void OverstatedPnsCountsTheTalkedCallsFromTheListedRanges()
        {
            Clear("7516");
            Clear("7517");
            // Seventeen ANIs in adjacent pairs, such as 6150 and 6151 or 6198 and 6199, plus a
            // non-numeric "anon". The expected 8 therefore fixes where the counted ranges begin
            // and end.
            var anis = new[] { "6150", "6151", "6198", "6199", "5850", "5851", "5898", "5899", "5950", "5951", "5999", "6000", "6800", "6801", "6848", "6849", "anon" };
            foreach (var ani in anis)
                Db.Execute("INSERT INTO CoopCallSummary (CoopID, Ani, Dnis, CallStartTime, TalkTime) VALUES ('7516', @p0, '5000', '2031-06-10', 30)", ani);
            // Each 6160 row changes one thing: zero talk time, Dnis 3023 or 3530, a July date, or
            // coop 7517. None of them may add to the count.
            Db.Execute("INSERT INTO CoopCallSummary (CoopID, Ani, Dnis, CallStartTime, TalkTime) VALUES ('7516', '6160', '5000', '2031-06-10', 0), ('7516', '6160', '3023', '2031-06-10', 30), ('7516', '6160', '3530', '2031-06-10', 30), ('7516', '6160', '5000', '2031-07-10', 30), ('7517', '6160', '5000', '2031-06-10', 30)");
            Assert.Equal(8, Report(Members.SignIn("7516"))["OverStatedPNSCount"]);
        }

        [Fact]
        public void CallMetricsGivesTheMonthlySeriesOfTheYear()
        {
            Clear("7518");
            // Clear does not cover AvgAnswerSpeed, so year 2041 is emptied here.
            Db.Execute("DELETE FROM AvgAnswerSpeed WHERE Year = 2041");
            foreach (var month in new[] { "02", "01", "YTD" })
                Db.Execute("INSERT INTO UtilityMetricsYTD VALUES ('7518', 2041, @p0, @p1, 90, 10, 1, 2, 3, 4, 5, 6.5, 7, 20.5, 8, 100, 9, 30.5, 11, 21.5)", month, month == "01" ? 100 : 200);
            Db.Execute("INSERT INTO AvgAnswerSpeed (Year, Month, Lineman, Member) VALUES (2041, '01', 12.5, 13.5), (2041, '02', 14, 15)");
            // CallMetrics returns a JSON string inside "d", so it is deserialized a second time
            // into named series of [date, value] pairs.
            string json = (string)new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(Members.SignIn("7518").PostJson(Service + "CallMetrics", "{}"))["d"];
            var series = new JavaScriptSerializer().Deserialize<Dictionary<string, ArrayList>>(json);
            Assert.Equal(21, series.Count);
            Assert.Equal(new object[] { new ArrayList { "01/01/2041 00:00:00", 100 }, new ArrayList { "02/01/2041 00:00:00", 200 } }, series["Received"].ToArray());
            Assert.Equal(new object[] { 1, 2 }, series["Month"].Cast<ArrayList>().Select(p => p[1]));
            // Half values round to even: 20.5 gives 20, 12.5 gives 12 and 13.5 gives 14, as the
            // next two assertions also show.
            Assert.Equal(new object[] { 20, 20 }, series["AvgAnswerSpeed"].Cast<ArrayList>().Select(p => p[1]));
            Assert.Equal(new object[] { 12, 14 }, series["CRCAvgLinemanSpeed"].Cast<ArrayList>().Select(p => p[1]));
            Assert.Equal(new object[] { 14, 15 }, series["CRCAvgMemberSpeed"].Cast<ArrayList>().Select(p => p[1]));
        }
    }
}
