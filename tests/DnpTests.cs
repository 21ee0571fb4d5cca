/*
 * Exercises the disconnect-for-non-pay notice features end to end: the guarded page, its
 * spreadsheet export, the older postback page and the JSON service operations. Each test starts
 * from SignIn, which empties one utility code's Consumer and UtilityDataDisplay rows before
 * signing a member in. It then seeds consumers, and optionally their notices, through Consumer. It
 * drives the site through a Browser or through Call, and checks the result in the HTML, in the
 * service answer or in rows read back with Db.Query. Most tests use their own utility code, so
 * rows seeded for one test stay out of another's lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Xunit;

namespace LanvoTix.Tests
{
    public class DnpTests
    {
        /// <summary>
        /// Relative to the site root; the same constant is fetched with Get and compared against
        /// LastUrl after posts.
        /// </summary>
        private const string OldPage = "DaltaVia/contentPages/Member/CRCLinkDNPOld.aspx";
        /// <summary>
        /// Ends in a slash so an operation name can be appended directly, e.g. Service +
        /// "GetDNPList".
        /// </summary>
        private const string Service = "DaltaVia/contentPages/Member/MemberService.svc/";

        /// <summary>A member of a utility with no consumers yet, signed in.</summary>
        private static Browser SignIn(string utility)
        {
            // Discards the seeded member for tests that only need the signed-in browser.
            return SignIn(utility, out _);
        }

        private static Browser SignIn(string utility, out SeededMember member)
        {
            // The utility's consumers and its display configuration are cleared first, so lists,
            // exports and column settings hold only what the test then seeds.
            Db.Execute("DELETE FROM Consumer WHERE UtilityID = @p0", utility);
            Db.Execute("DELETE FROM UtilityDataDisplay WHERE UtilityID = @p0", utility);
            return Members.SignIn(out member, utility);
        }

        /// <summary>
        /// Every consumer gets the same phone, service address and location, which later assertions
        /// compare against; the returned id is what the service operations take as consumerID.
        /// </summary>
        private static Guid Consumer(string utility, string account, string name, string notice = null)
        {
            var id = Guid.NewGuid();
            Db.Execute("INSERT INTO Consumer (ConsumerId, UtilityID, Account, Name, Phone, ServiceAddress, Location) VALUES (@p0, @p1, @p2, @p3, '5550100', '12 Elm St', 'Pole 3')",
                id, utility, account, name);
            // Notices go in through the stored procedure with the creator name 'seed', which is
            // the value the export test expects in its last_usr column.
            if (notice != null)
                Db.Execute("EXEC InsertWebDnpBillingNotice @UtilityID = @p0, @ConsumerId = @p1, @Notice = @p2, @CreateUserName = 'seed'", utility, id, notice);
            return id;
        }

        /// <summary>
        /// Posts JSON and has the browser expect the given status. On success it returns the "d"
        /// member that wraps the service result; on an error status it returns the "Message" member
        /// of the error body. JavaScriptSerializer turns JSON arrays into ArrayList and objects
        /// into Dictionary&lt;string, object&gt;, which is why callers cast to those types.
        /// </summary>
        private static object Call(Browser browser, string operation, string json, HttpStatusCode status = HttpStatusCode.OK)
        {
            var answer = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(browser.PostJson(Service + operation, json, status));
            return status == HttpStatusCode.OK ? answer["d"] : answer["Message"];
        }

        [Fact]
        public void DnpPageIsGuardedAndLoadsTheServiceClient()
        {
            // A browser with no session is sent to the member login page instead of the DNP page.
            var visitor = new Browser();
            visitor.Get("Member_LANSARALinkDNP.aspx");
            Assert.EndsWith("/DaltaVia/contentPages/MemberLogin.aspx", visitor.LastUrl);
            // Once signed in, the page must point its client script at the service and call
            // dnpList().
            string html = SignIn("7301").Get("Member_LANSARALinkDNP.aspx");
            Assert.Contains("/DaltaVia/contentPages/Member/MemberService.svc/", html);
            Assert.Contains("dnpList()", html);
        }

        [Fact]
        public void ExportHasTheNoticeAndConsumerDetailColumns()
        {
            var browser = SignIn("7302");
            Consumer("7302", "E100", "Ada Export", "Pay by Friday");
            string xls = browser.Get("Member_LANSARALinkDNPExport.aspx");
            // Header captions are the <b> texts in document order, so the assertion also fixes the
            // column order.
            var headers = Regex.Matches(xls, "<b>(.*?)</b>").Cast<Match>().Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "Account", "Name", "Notice", "last_chg", "last_usr", "Phone", "ServiceAddress", "Location" }, headers);
            // Data cells are recognised by their exact attributes. Take(3) gives account, name and
            // notice; Skip(4) passes over last_chg, a change time not known in advance, and checks
            // the creator and the three seeded detail values.
            var cells = Regex.Matches(xls, "<td\\s+align=center bgcolor=#EDEDED>(.*?)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(new[] { "E100", "Ada Export", "Pay by Friday" }, cells.Take(3));
            Assert.Equal(new[] { "seed", "5550100", "12 Elm St", "Pole 3" }, cells.Skip(4));
        }

        [Fact]
        public void OldPageSearchesSelectsAndAddsANotice()
        {
            var browser = SignIn("7303");
            Consumer("7303", "S100", "Sam Search");
            Consumer("7303", "T200", "Tom Other");
            // The list page is loaded first and the add link clicked to reach the search form.
            string html = browser.Click(browser.Get(OldPage), "AddNewDNPLink");
            // Searching with no criterion gives the message; html still holds the form from before
            // this click, so the next search starts from the same state.
            Assert.Contains("Please enter a search criteria", browser.Click(html, "SearchBtn"));
            // "S1" matches the start of account S100 but not T200, so only one consumer is listed.
            html = browser.Click(html, "SearchBtn", new Dictionary<string, string> { ["$AccountTextBox"] = "S1" });
            Assert.Contains("Sam Search", html);
            Assert.DoesNotContain("Tom Other", html);
            html = browser.Click(html, "SelectConsumerButton");
            Assert.Contains("12 Elm St", html);
            // The add button's full control name is read from the rendered page rather than
            // written out here.
            string add = Regex.Match(html, "name=\"([^\"]*AddDNPButton)\"").Groups[1].Value;
            html = browser.Post(html, new Dictionary<string, string> { [add] = "Add DNP", ["$DNPNoticeTextBox1"] = "Shut-off on the 5th" });
            // A successful add ends on the list page, which then shows the new notice.
            Assert.EndsWith("/" + OldPage, browser.LastUrl);
            Assert.Contains("Shut-off on the 5th", html);
            // The stored notice is joined back to the consumer picked in the search.
            Assert.Equal("Sam Search", Db.Query("SELECT c.Name FROM WebDnpBillingNotice n JOIN Consumer c ON c.ConsumerId = n.ConsumerId WHERE n.UtilityID = '7303'").Rows[0][0]);
        }

        [Fact]
        public void OldPageListsAndDeletesNotices()
        {
            var browser = SignIn("7304");
            Consumer("7304", "D100", "Dora Keep", "Keep me");
            Consumer("7304", "D200", "Dan O'Drop", "Drop me");
            string html = browser.Get(OldPage);
            Assert.Contains("Keep me", html);
            // The confirmation's script holds the name's apostrophe escaped.
            string button = Regex.Match(html, "name=\"([^\"]*ButtonDelete)\"[^>]*D200 Dan O\\\\u0027Drop").Groups[1].Value;
            // An image button posts its click coordinates as name.x and name.y, so both fields are
            // sent to trigger the delete.
            html = browser.Post(html, new Dictionary<string, string> { [button + ".x"] = "1", [button + ".y"] = "1" });
            Assert.Contains("Keep me", html);
            Assert.DoesNotContain("Drop me", html);
            // Only the kept notice remains for the utility.
            Assert.Equal(1, Db.Query("SELECT * FROM WebDnpBillingNotice WHERE UtilityID = '7304'").Rows.Count);
        }

        [Fact]
        public void OldPageExportButtonOpensTheExport()
        {
            var browser = SignIn("7305");
            Consumer("7305", "X100", "Xena Excel", "Exported notice");
            // The export button leads to the export page, whose content includes the seeded
            // notice.
            string xls = browser.Click(browser.Get(OldPage), "ExportBtn");
            Assert.EndsWith("/Member_LANSARALinkDNPExport.aspx", browser.LastUrl);
            Assert.Contains("Disconnects for Non Pay", xls);
            Assert.Contains("Exported notice", xls);
        }

        [Fact]
        public void SearchMembersFindsOnlyTheUtilitysConsumers()
        {
            var browser = SignIn("7306");
            Consumer("7306", "M100", "Mia Match");
            Consumer("7306", "M200", "Max Other");
            // Same account prefix and name in another utility, to prove the search is limited to
            // the signed-in utility.
            Consumer("7300", "M100", "Mia Elsewhere");
            // Both criteria must match, the name without regard to case: M200 fails the account
            // prefix "M1", and the 7300 consumer belongs to another utility, leaving one result.
            var found = (ArrayList)Call(browser, "SearchMembers", "{\"account\":\"M1\",\"name\":\"mia\"}");
            Assert.Equal("Mia Match", ((Dictionary<string, object>)Assert.Single(found))["Name"]);
        }

        [Fact]
        public void SearchMembersWithoutCriterionAnswersTheError()
        {
            var browser = SignIn("7306");
            // An account of a single space counts as no criterion; the service answers with a
            // server error whose message is checked.
            Assert.Equal("Must have at least one non-null parameter", Call(browser, "SearchMembers", "{\"account\":\" \"}", HttpStatusCode.InternalServerError));
        }

        [Fact]
        public void GetConsumerDetailsGivesTheDefaultDetails()
        {
            var browser = SignIn("7307");
            var id = Consumer("7307", "G100", "Gus Default");
            var details = (Dictionary<string, object>)Call(browser, "GetConsumerDetails", "{\"consumerID\":\"" + id + "\"}");
            // SignIn cleared this utility's display rows, so the default detail fields are
            // returned.
            Assert.Equal(false, details["UseSpecificColumnList"]);
            Assert.Equal("12 Elm St", details["ServiceAddress"]);
            Assert.Equal("Pole 3", details["Location"]);
        }

        [Fact]
        public void GetConsumerDetailsGivesTheConfiguredColumnsInOrder()
        {
            var browser = SignIn("7308");
            var id = Consumer("7308", "C100", "Cal Columns");
            // Two WebDNP rows are inserted with Position 2 before Position 1, plus a row for
            // another display that must be ignored.
            Db.Execute("INSERT INTO UtilityDataDisplay (UtilityID, Display, DataColumn, Label, Position) VALUES ('7308', 'WebDNP', 'Location', 'Pole', 2), ('7308', 'WebDNP', 'Account', 'AccountNo', 1), ('7308', 'Other', 'Name', 'Who', 0)");
            var details = (Dictionary<string, object>)Call(browser, "GetConsumerDetails", "{\"consumerID\":\"" + id + "\"}");
            Assert.Equal(true, details["UseSpecificColumnList"]);
            var columns = (Dictionary<string, object>)details["SpecificColumnList"];
            // Keys follow Position, not insertion: AccountNo (1) then Pole (2), with values from
            // the Account and Location columns; Name stays null when the specific list is used.
            Assert.Equal(new[] { "AccountNo", "Pole" }, columns.Keys);
            Assert.Equal(new object[] { "C100", "Pole 3" }, columns.Values);
            Assert.Null(details["Name"]);
        }

        [Fact]
        public void AddDnpShowsInGetDnpList()
        {
            var browser = SignIn("7309", out var member);
            var id = Consumer("7309", "L100", "Lou List");
            // AddDNP answers true, and the notice then appears in the utility's list.
            Assert.Equal(true, Call(browser, "AddDNP", "{\"consumerID\":\"" + id + "\",\"notice\":\"Second notice\"}"));
            var notice = (Dictionary<string, object>)Assert.Single((ArrayList)Call(browser, "GetDNPList", "{}"));
            Assert.Equal(id.ToString(), notice["ID"]);
            Assert.Equal("Second notice", notice["Notice"]);
            // LastUser holds the signed-in member's contact id.
            Assert.Equal(member.ContactId.ToString(), notice["LastUser"]);
        }

        [Fact]
        public void DeleteDnpRemovesTheNotice()
        {
            var browser = SignIn("7309");
            var id = Consumer("7309", "R100", "Rita Remove", "Old notice");
            // A consumer of utility 7310 with the same account, whose notice must survive.
            var other = Consumer("7310", "R100", "Otto Other", "Other notice");
            Assert.Equal(true, Call(browser, "DeleteDnp", "{\"consumerID\":\"" + id + "\"}"));
            // After the delete the utility's list is empty.
            Assert.Empty((ArrayList)Call(browser, "GetDNPList", "{}"));
            // A consumer of another utility keeps its notice.
            Call(browser, "DeleteDnp", "{\"consumerID\":\"" + other + "\"}");
            // The other utility's notice row is still there after the delete call.
            Assert.Equal(1, Db.Query("SELECT * FROM WebDnpBillingNotice WHERE ConsumerId = @p0", other).Rows.Count);
        }
    }
}
