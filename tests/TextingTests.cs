/*
 * End-to-end tests for texting: keywords, the send-message page, the JSON service under
 * TextNotification.svc, phone-file uploads and the texting reports. Helpers reset a utility's
 * keywords and campaigns, rewrite the tab-separated subscriber files in App_Data, call a service
 * operation and unwrap its "d" result, upload a file as multipart form data, and read a file
 * attached to a delivered mail. Each fact uses its own utility code. Facts that need subscribers
 * write them into the tags file before calling the service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Xunit;

namespace LanvoTix.Tests
{
    public class TextingTests
    {
        private const string Page = "TextingSendMessage.aspx";
        private const string Service = "DaltaVia/TextNotification.svc/";
        private const string Reports = "DaltaVia/contentPages/Member/MemberReports/Reports/";

        /// <summary>Clears the utility's texting rows and gives it the given active keywords.</summary>
        private static void Keywords(string utility, params string[] keywords)
        {
            Db.Execute("DELETE FROM TextingKeyword WHERE UtilityId = @p0", utility);
            // Campaigns are cleared too, so rows from earlier runs don't show on the page or in
            // the counts.
            Db.Execute("DELETE FROM TextingCampaign WHERE UtilityID = @p0", utility);
            foreach (var keyword in keywords)
                Db.Execute("INSERT INTO TextingKeyword (UtilityId, Keyword, Description, Active) VALUES (@p0, @p1, 'About ' + @p1, true)", utility, keyword);
        }

        private static Browser SignIn(string utility, params string[] keywords)
        {
            Keywords(utility, keywords);
            return Members.SignIn(utility);
        }

        /// <summary>Rewrites a file of the TextPower stand-in without the lines holding the field, adding the given ones.</summary>
        private static void TextPower(string file, string field, params string[] lines)
        {
            string path = Path.Combine(Mail.RepositoryRoot(), "src", "App_Data", file);
            // Lines are split on tabs, and a line is dropped when any of its columns equals field
            // exactly, such as a phone number or a utility code. The other lines are kept and the
            // given lines appended. A missing file starts out empty.
            var kept = File.Exists(path) ? File.ReadAllLines(path).Where(l => !l.Split('\t').Contains(field)).ToList() : new List<string>();
            File.WriteAllLines(path, kept.Concat(lines));
        }

        private static string Call(Browser browser, string operation, object args)
        {
            // The reply is a JSON object with the result under "d"; the cast requires the
            // operation to return a string.
            var answer = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(browser.PostJson(Service + operation, new JavaScriptSerializer().Serialize(args)));
            return (string)answer["d"];
        }

        private static HttpResponseMessage Upload(Browser browser, string contentType, string text)
        {
            var file = new StringContent(text);
            file.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            // Posts the text as form field "file" named phones.csv, with the content type the
            // caller picks, which lets a fact send a non-text type.
            var form = new MultipartFormDataContent { { file, "file", "phones.csv" } };
            return browser.Send(new HttpRequestMessage(HttpMethod.Post, "PNSManagement_FileUpload.aspx") { Content = form });
        }

        /// <summary>The named file attached to the mail with the subject and message.</summary>
        private static string Attached(string subject, string message, string file)
        {
            Mail.WaitFor(subject, message);
            // Reads the raw mail files delivered to .run/mail/new and takes the first one
            // containing the message. The message carries a GUID, so it matches only this run's
            // mail.
            string raw = Directory.GetFiles(Path.Combine(Mail.RepositoryRoot(), ".run", "mail", "new")).Select(File.ReadAllText).First(m => m.Contains(message));
            // Finds the attachment by its filename header and the blank line after it, then
            // captures Base64 characters and line breaks until the first other character. The
            // result is decoded as UTF-8.
            var part = Regex.Match(raw, "filename=\"?" + Regex.Escape(file) + "\"?\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)");
            return Encoding.UTF8.GetString(Convert.FromBase64String(part.Groups[1].Value.Trim()));
        }

        [Fact]
        public void PageListsPeakAndNotifyKeywordsAndRefreshesCampaignStatus()
        {
            var browser = SignIn("7501", "Peak1", "Notify2", "Hello");
            // An inactive keyword is added; it must not be listed.
            Db.Execute("INSERT INTO TextingKeyword (UtilityId, Keyword, Description, Active) VALUES ('7501', 'PeakOld', 'Retired', false)");
            // The campaign is stored with keyword "Peak*" and a future send date, so the page must
            // show it as Scheduled.
            Db.Execute("INSERT INTO TextingCampaign (UtilityID, Type, KeyWord, Message, SendDate) VALUES ('7501', 'All', 'Peak*', 'Peak tonight', '2031-01-01')");
            string html = browser.Get(Page);
            Assert.Contains("value=\"Peak1\"", html);
            Assert.Contains("value=\"Notify2\"", html);
            // Hello is active but must not be offered; only the Peak1 and Notify2 keywords are.
            Assert.DoesNotContain("value=\"Hello\"", html);
            Assert.DoesNotContain("PeakOld", html);
            Assert.Contains("Peak tonight</td><td>Scheduled", html);
            Db.Execute("INSERT INTO TextingCampaign (UtilityID, Type, KeyWord, Message, SendDate) VALUES ('7501', 'List', 'Notify*', 'Crews out', '2020-01-01')");
            // The RefreshStatus postback must pick up the campaign with a past date as Sent and
            // keep the keyword list.
            html = browser.Click(html, "$RefreshStatus");
            Assert.Contains("Crews out</td><td>Sent", html);
            Assert.Contains("value=\"Peak1\"", html);
        }

        [Fact]
        public void PageOfAUtilityWithoutKeywordsOffersPhoneFilesOnly()
        {
            // With only Hello as a keyword, the page must offer phone files and neither the
            // subscriber-file nor the outage section.
            string html = SignIn("7502", "Hello").Get(Page);
            Assert.Contains("Send a message to the phones of a file", html);
            Assert.DoesNotContain("Send a message to the subscribers in a file", html);
            Assert.DoesNotContain("Outage status notifications", html);
        }

        [Fact]
        public void OutageToggleSuspendsAndResumesNotifications()
        {
            var browser = SignIn("7503");
            Db.Execute("DELETE FROM UtilitySettings WHERE UtilityId = '7503'");
            Db.Execute("DELETE FROM TextingSettings WHERE UtilityId = '7503'");
            // Starts with no UtilitySettings rows and outage status notifications enabled, so the
            // toggle is shown.
            Db.Execute("INSERT INTO TextingSettings (UtilityId, EnableOutageStatusNotifications) VALUES ('7503', true)");
            Func<object> doNotSend = () => Db.Query("SELECT Value FROM UtilitySettings WHERE UtilityId = '7503' AND Type = 'OutageStatusNotifications' AND Setting = 'DoNotSend'").Rows[0][0];
            string html = browser.Get(Page);
            Assert.Contains("value=\"OFF\"", html);
            // Each click flips the button value and the stored DoNotSend value: ON with "1", then
            // OFF with "0".
            html = browser.Click(html, "$OutageNotificationsToggleButton");
            Assert.Contains("value=\"ON\"", html);
            Assert.Equal("1", doNotSend());
            // A fresh GET also shows ON, so the state survives beyond the postback.
            Assert.Contains("value=\"ON\"", browser.Get(Page));
            html = browser.Click(html, "$OutageNotificationsToggleButton");
            Assert.Contains("value=\"OFF\"", html);
            Assert.Equal("0", doNotSend());
            // Both clicks must share one UtilitySettings row rather than add a second.
            Assert.Equal(1, Db.Query("SELECT * FROM UtilitySettings WHERE UtilityId = '7503'").Rows.Count);
        }

        [Fact]
        public void UploadRefusesAFileThatIsNotText()
        {
            // A non-text content type must be refused with status 500 and the message as the
            // response body.
            var response = Upload(SignIn("7504"), "application/vnd.ms-excel", "5557504001,A1,Ann");
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Equal("Invalid File Type for Phone List - CSV,TXT only", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void SignupOptsInValidKeywordsAndRefusesOthers()
        {
            Keywords("7505", "Peak5");
            // Removes earlier tag and opt-in lines for this phone so the single-line checks below
            // hold.
            TextPower("TextPowerTags.txt", "5557505001");
            TextPower("TextPowerOptIns.txt", "5557505001");
            // Called on a new Browser with no session. Each keyword adds its own result to the
            // answer: a success for Peak5 and an error for Bogus.
            string answer = Call(new Browser(), "Signup", new { cellphone = "5557505001", keyWord = new[] { "Peak5", "Bogus" }, utilityid = "7505" });
            Assert.Equal(" Signup Successful for Peak5 ;ERROR - Invalid keyword: Bogus ; ", answer);
            string folder = Path.Combine(Mail.RepositoryRoot(), "src", "App_Data");
            // The stored tag for Peak5 is "Peak*", followed by the phone and, in the tags file,
            // the utility.
            Assert.StartsWith("Peak*\t5557505001\t7505\t", Assert.Single(File.ReadAllLines(Path.Combine(folder, "TextPowerTags.txt")), l => l.Contains("5557505001")));
            Assert.StartsWith("Peak*\t5557505001\t", Assert.Single(File.ReadAllLines(Path.Combine(folder, "TextPowerOptIns.txt")), l => l.Contains("5557505001")));
            // Keywords compare without regard to case, as SQL Server's collation does.
            Assert.Equal(" Signup Successful for peak5 ;", Call(new Browser(), "Signup", new { cellphone = "5557505002", keyWord = new[] { "peak5" }, utilityid = "7505" }));
        }

        [Fact]
        public void OptInReportListsTheUtilitysSubscribersOfTheKeyword()
        {
            var browser = Members.SignIn("7513");
            // Tags lines hold tag, phone, utility and time. The report for Peak13 must list the
            // peak* subscriber of utility 7513 only: neither the notify* subscriber nor the peak*
            // phone of another utility.
            TextPower("TextPowerTags.txt", "7513", "peak*\t5557513101\t7513\t2031-01-02 03:04:05", "notify*\t5557513102\t7513\t2031-01-01 00:00:00");
            TextPower("TextPowerTags.txt", "5557513103", "peak*\t5557513103\t7599\t2031-01-01 00:00:00");
            string html = browser.Get(Reports + "TextingNotificationOptInReport.aspx?keyWord=Peak13");
            Assert.Contains("<td>5557513101</td>", html);
            Assert.DoesNotContain("5557513102", html);
            Assert.DoesNotContain("5557513103", html);
        }

        [Fact]
        public void SendMessageQueuesACampaignForTheKeywordsSubscribers()
        {
            var browser = SignIn("7506", "Peak6");
            TextPower("TextPowerTags.txt", "7506", "peak*\t5557506001\t7506\t2031-01-01 00:00:00", "peak*\t5557506002\t7506\t2031-01-01 00:00:00", "notify*\t5557506003\t7506\t2031-01-01 00:00:00");
            // Two of the three tags are peak*, so the answer is the subscriber count "2".
            Assert.Equal("2", Call(browser, "SendMessage", new { message = "Peak at 5", keyWord = "Peak6", sendTime = "2031-02-01T17:00:00Z" }));
            var campaign = Db.Query("SELECT Type, KeyWord, Message, SendDate, CreatedBy FROM TextingCampaign WHERE UtilityID = '7506'").Rows.Cast<System.Data.DataRow>().Single();
            // The campaign must store type All, tag "Peak*", the message, the send time as 17:00
            // and the creator label built from the utility code.
            Assert.Equal(new object[] { "All", "Peak*", "Peak at 5", new DateTime(2031, 2, 1, 17, 0, 0), "Members Only - 7506" }, campaign.ItemArray);
            // Notify6 isn't an active keyword of this utility, so the call is refused and no
            // second campaign is written.
            Assert.Equal("ERROR - Invalid keyword.", Call(browser, "SendMessage", new { message = "x", keyWord = "Notify6", sendTime = "2031-02-01T17:00:00Z" }));
        }

        [Fact]
        public void SendMessagesWithoutASessionAreRefused()
        {
            var visitor = new Browser();
            // A browser with no signed-in session gets the time-out error from both send
            // operations.
            Assert.Equal("ERROR - Security time out.", Call(visitor, "SendMessage", new { message = "x", keyWord = "Peak6", sendTime = "2031-02-01T17:00:00Z" }));
            Assert.Equal("ERROR - Security time out.", Call(visitor, "SendFileMessage", new { message = "x", type = "Phone", keyWord = "", sendTime = "2031-02-01T17:00:00Z" }));
        }

        [Fact]
        public void PhoneFileIsMailedForProcessing()
        {
            var browser = SignIn("7507");
            string message = "Phone file " + Guid.NewGuid();
            // The upload must come first; a Phone campaign then mails the uploaded file unchanged
            // as "7507- PNS.csv".
            Assert.Equal(HttpStatusCode.OK, Upload(browser, "text/csv", "5557507001,A1,Ann\r\n").StatusCode);
            Assert.Equal("File sent", Call(browser, "SendFileMessage", new { message, type = "Phone", keyWord = "", sendTime = "2031-02-01T17:00:00Z" }));
            Assert.Equal("5557507001,A1,Ann\r\n", Attached("PNS Request for 7507", "With message: " + message, "7507- PNS.csv"));
        }

        [Fact]
        public void ListFileTextsTheSubscribersInItAndMailsTheRest()
        {
            var browser = SignIn("7508", "Notify8");
            // Only 5557508001 is both a subscriber and in the file; 5557508009 is a subscriber but
            // isn't in the file.
            TextPower("TextPowerTags.txt", "7508", "notify*\t5557508001\t7508\t2031-01-01 00:00:00", "notify*\t5557508009\t7508\t2031-01-01 00:00:00");
            string message = "List file " + Guid.NewGuid();
            Upload(browser, "text/csv", "5557508001,A1,Ann Lee\r\n\r\n5557508002,A2,Bob Ray\r\n");
            // A List campaign texts only the file's numbers that are subscribers: one queued and
            // one left over. The blank line in the file is not counted.
            Assert.Equal("Texts Queued: 1, Numbers Left in File: 1", Call(browser, "SendFileMessage", new { message, type = "List", keyWord = "Notify8", sendTime = "2031-02-01T17:00:00Z" }));
            var number = Db.Query("SELECT n.Phone, n.Account, n.Name, c.Type FROM TextingCampaignNumber n JOIN TextingCampaign c ON c.TextingCampaignID = n.TextingCampaignID WHERE c.UtilityID = '7508'").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(new object[] { "5557508001", "A1", "Ann Lee", "List" }, number.ItemArray);
            // The leftover number is mailed in NoText.csv with a "\n" line ending.
            Assert.Equal("5557508002,A2,Bob Ray\n", Attached("Texting System-7508", "With message: " + message, "7508-NoText.csv"));
        }

        [Fact]
        public void AllFileTextsEverySubscriber()
        {
            var browser = SignIn("7509", "Peak9");
            TextPower("TextPowerTags.txt", "7509", "peak*\t5557509001\t7509\t2031-01-01 00:00:00", "peak*\t5557509002\t7509\t2031-01-01 00:00:00", "peak*\t5557509003\t7509\t2031-01-01 00:00:00");
            Upload(browser, "text/txt", "5557509001,A1,Ann\r\n5557509004,A4,Dee\r\n");
            string message = "All file " + Guid.NewGuid();
            // An All campaign texts all three Peak subscribers, whether or not they are in the
            // file; only 5557509004, a non-subscriber, is left for the mail.
            Assert.Equal("Texts Queued: 3, Numbers Left in File: 1", Call(browser, "SendFileMessage", new { message, type = "All", keyWord = "Peak9", sendTime = "2031-02-01T17:00:00Z" }));
            Assert.Equal("All", Db.Query("SELECT Type FROM TextingCampaign WHERE UtilityID = '7509'").Rows[0][0]);
            Assert.Equal("5557509004,A4,Dee\n", Attached("Texting System-7509", "With message: " + message, "7509-NoText.csv"));
        }

        [Fact]
        public void ErrorReportListsTheKeywordsErrorsInTheRange()
        {
            var browser = SignIn("7510");
            // Three campaigns with one error each: Peak in March, another keyword in March, and
            // Peak in April. Only the first falls in both the keyword and the date range picked
            // below.
            Db.Execute("INSERT INTO TextingCampaign (TextingCampaignID, UtilityID, Type, KeyWord, Message, SendDate) VALUES ('a7510000-0000-0000-0000-000000000001', '7510', 'All', 'Peak*', 'In range', '2031-03-05'), ('a7510000-0000-0000-0000-000000000002', '7510', 'All', 'Notify*', 'Other keyword', '2031-03-05'), ('a7510000-0000-0000-0000-000000000003', '7510', 'All', 'Peak*', 'Too late', '2031-04-05')");
            Db.Execute("INSERT INTO TextingError (TextingCampaignID, Phone, Error) VALUES ('a7510000-0000-0000-0000-000000000001', '5557510001', 'Carrier rejected'), ('a7510000-0000-0000-0000-000000000002', '5557510002', 'Carrier rejected'), ('a7510000-0000-0000-0000-000000000003', '5557510003', 'Carrier rejected')");
            string html = browser.Get(Reports + "TextingErrorReport.aspx?keyWord=Peak10");
            // A run with no dates picked reads them as 1900-01-01, as SQL Server converts '', and shows no rows.
            Assert.DoesNotContain("<td>", browser.Click(html, "$RunRpt"));
            html = browser.Click(html, "$RunRpt", new Dictionary<string, string> { ["$starttime"] = "2031-03-01", ["$endtime"] = "2031-03-31" });
            Assert.Contains("<td>5557510001</td><td>Carrier rejected</td>", html);
            Assert.DoesNotContain("5557510002", html);
            Assert.DoesNotContain("5557510003", html);
        }

        [Fact]
        public void OutageSignupsMarkThePhonesNotOptedIn()
        {
            var browser = SignIn("7511");
            // Opts in phone 5557511001 for Outage; 5557511002 and 5557511003 have no opt-in line.
            TextPower("TextPowerOptIns.txt", "5557511001", "Outage\t5557511001\t2031-01-01 00:00:00");
            Db.Execute("DELETE FROM OutageTextingRegistration WHERE UtilityID = '7511'");
            Db.Execute("INSERT INTO OutageTextingRegistration (UtilityID, Account, Name, PhoneList, ProblemCodes) VALUES ('7511', 'R1', 'All In', '5557511001', ''), ('7511', 'R2', 'Half In', '5557511001, 5557511002', 'A'), ('7511', 'R3', 'Pending', '5557511003', 'In Progress?')");
            string html = browser.Click(browser.Get(Reports + "textingOutageSignups.aspx"), "$RunRpt");
            // Expected rows: R1 has its one phone opted in, giving Y and no codes. R2 has one
            // phone in and one not, giving Y/N and O after its A code. R3, with codes In
            // Progress?, shows an empty opt-in cell and its codes unchanged.
            Assert.Contains("<td>R1</td><td>All In</td><td>5557511001</td><td>Y</td><td></td>", html);
            Assert.Contains("<td>R2</td><td>Half In</td><td>5557511001, 5557511002</td><td>Y/N</td><td>A, O</td>", html);
            Assert.Contains("<td>R3</td><td>Pending</td><td>5557511003</td><td></td><td>In Progress?</td>", html);
        }

        [Fact]
        public void OutgoingReportListsTheCampaignsSentInTheRange()
        {
            var browser = SignIn("7512");
            // A List campaign in May with two numbers, and an All campaign in April with no
            // creator that falls outside the range.
            Db.Execute("INSERT INTO TextingCampaign (TextingCampaignID, UtilityID, Type, KeyWord, Message, SendDate, CreatedBy) VALUES ('a7512000-0000-0000-0000-000000000001', '7512', 'List', 'Peak*', 'Listed one', '2031-05-02 08:00', 'Members Only - 7512'), ('a7512000-0000-0000-0000-000000000002', '7512', 'All', 'Peak*', 'Before range', '2031-04-02', NULL)");
            Db.Execute("INSERT INTO TextingCampaignNumber (TextingCampaignID, UtilityID, Phone) VALUES ('a7512000-0000-0000-0000-000000000001', '7512', '5557512001'), ('a7512000-0000-0000-0000-000000000001', '7512', '5557512002')");
            string html = browser.Get("DaltaVia/contentPages/Member/PNSManagement/MemberReports/Reports/textingOutgoingReport.aspx");
            html = browser.Click(html, "$RunRpt", new Dictionary<string, string> { ["$starttime"] = "2031-05-01", ["$endtime"] = "2031-05-31" });
            // The May row shows its type, tag, message, creator and the count of its numbers, 2.
            Assert.Contains("<td>List</td><td>Peak*</td><td>Listed one</td><td>Members Only - 7512</td><td>2</td>", html);
            Assert.DoesNotContain("Before range", html);
        }
    }
}
