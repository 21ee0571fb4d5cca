/*
 * Checks the member content pages one by one, each after signing in a seeded member of its own
 * utility code. The pages covered are the help desk and service excellence mail forms with file
 * upload, metrics, newsletters, RTF information pages, marketing files, FAQs, the contact list,
 * news, static pages, terminal access and communications. Tests seed rows directly with Db, often
 * tagged with a fresh GUID fragment so they can be told apart from rows left by other runs. They
 * then fetch pages with a Browser and match the rendered HTML. Mail forms are checked through
 * Mail.WaitFor, and file tests write, read and delete files on the share the site serves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace LanvoTix.Tests
{
    public class MemberPagesTests
    {
        /// <summary>
        /// Prefix for the member content pages; pages without it are requested relative to the site
        /// root.
        /// </summary>
        private const string Member = "DaltaVia/contentPages/Member/";

        /// <summary>
        /// Posts the problem form with its submit button. Phone and email default to empty, which
        /// the form accepts, as the description-only submits below show.
        /// </summary>
        private static string Submit(Browser browser, string html, string description, string phone = "", string email = "")
        {
            return browser.Post(html, new Dictionary<string, string>
            {
                ["$ProblemDescription"] = description, ["$AltContactPhone"] = phone, ["$AltContactEmail"] = email, ["ctl00$ContentBody$submit"] = "Submit"
            });
        }

        [Fact]
        public void HelpDeskFormMailsTheRequest()
        {
            var browser = Members.SignIn("7401");
            string html = browser.Get(Member + "MemberHelpDeskEmailForm.aspx");
            // The form shows the signed-in utility's name and code, which the mail subject
            // repeats.
            Assert.Contains("Utility 7401 (7401)", html);
            // A GUID in the description lets Mail.WaitFor pick out this test's mail.
            string description = "Printer jam " + Guid.NewGuid();
            Assert.Contains("E-Mail Successfully Sent!", Submit(browser, html, description, "(555) 555-0101", "alt@test.example"));
            string mail = Mail.WaitFor(description);
            Assert.Contains("Help Desk Request from Utility 7401 (7401)", mail);
            Assert.Contains("HelpDesk@support-center.example", mail);
            Assert.Contains("(555) 555-0101", mail);
        }

        [Fact]
        public void HelpDeskFormRejectsABadPhoneABadEmailAndNoDescription()
        {
            var browser = Members.SignIn("7402");
            string html = browser.Get(Member + "MemberHelpDeskEmailForm.aspx");
            // "555-0101" holds 7 digits where 10 are required, as in "(555) 555-0101"; the address
            // has no @; and a description of one space counts as empty. Each error comes back as a
            // script alert.
            Assert.Contains("alert('Must be 10 digit phone number!')", Submit(browser, html, "x", "555-0101"));
            Assert.Contains("alert('Malformed E-Mail Address!')", Submit(browser, html, "x", "", "alt.test.example"));
            Assert.Contains("alert('Please enter a description!')", Submit(browser, html, " "));
        }

        [Fact]
        public void ServiceExcellenceInquiryListsTheUploadedFile()
        {
            var browser = Members.SignIn("7403");
            string name = "minutes" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt";
            // A multipart form with one small file under a unique name, posted straight to the
            // upload page.
            var upload = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 65, 66 }), "file", name } };
            var answer = browser.Send(new HttpRequestMessage(HttpMethod.Post, Member + "PNSManagement/fileUploadInfoPages.aspx") { Content = upload });
            Assert.True(answer.IsSuccessStatusCode);
            string html = browser.Get(Member + "MemberServiceExcellenceEmailForm.aspx");
            // The form page lists files already uploaded for the utility, including the one just
            // sent, and does not show the upload warning.
            Assert.DoesNotContain("Cannot upload files in HTTP", html);
            Assert.Contains("Files Already Uploaded to CRC", html);
            Assert.Contains(name, html);
            string description = "Inquiry " + Guid.NewGuid();
            Assert.Contains("E-Mail Successfully Sent!", Submit(browser, html, description));
            // The mail names both the inquiry and the uploaded file.
            string mail = Mail.WaitFor(description, name);
            Assert.Contains("Service Excellence Inquiry from Utility 7403 (7403)", mail);
            Assert.Contains("7403 - Utility 7403", mail);
            // The stored file name ends in a space and the uploaded name, and exactly one such
            // file must exist in the utility's folder; it must read back with the uploaded content
            // and is deleted afterwards.
            string saved = Assert.Single(Directory.GetFiles("/fileserver.example/uploads/Member Uploaded Files/7403 - Utility 7403", "* " + name));
            Assert.Equal("AB", File.ReadAllText(saved));
            File.Delete(saved);
        }

        [Fact]
        public void MetricsPageLinksTheLatestReportAndLastDecember()
        {
            var browser = Members.SignIn(out var member, "7404");
            // Adding 740000 to the member id gives a coop id unique to this member, e.g. member 12
            // gets 740012.
            int coop = member.MemberId + 740000;
            Db.Execute("UPDATE Members SET COOP_ID = @p0 WHERE MemberID = @p1", coop, member.MemberId);
            int year = DateTime.Now.Year;
            // Three reports: December of last year, then January and February of this year. The
            // page must link the newest (February) and last year's December, and omit January.
            Db.Execute("INSERT INTO MetricReports (Coop_ID, ReportMonth, ReportYear, ReportStrongName) VALUES (@p0, 12, @p1, '/m/dec.pdf'), (@p0, 1, @p2, '/m/old.pdf'), (@p0, 2, @p2, '/m/feb.pdf')", coop, year - 1, year);
            string html = browser.Get(Member + "MemberMetrics.aspx");
            Assert.Contains("<a href='https://portal.example/m/feb.pdf'>February " + year, html);
            Assert.Contains("<a href='https://portal.example/m/dec.pdf'>December " + (year - 1), html);
            Assert.DoesNotContain("old.pdf", html);
        }

        [Fact]
        public void NewslettersPageListsMemberNewsletters()
        {
            string title = "Member letter " + Guid.NewGuid();
            Db.Execute("INSERT INTO Newsletters (Title, Link, Type, NewsDate) VALUES (@p0, '/nl/member.pdf', 'Member', '2020-05-01')", title);
            string html = Members.SignIn("7405").Get(Member + "Newsletters.aspx");
            // The newsletter's date is rendered as month/day/year before a link to its file.
            Assert.Contains("05/01/2020 <a href='/nl/member.pdf'>" + title + "</a>", html);
        }

        [Fact]
        public void InformationPageShowsTheNodesRtfAsHtml()
        {
            // Both utility codes are cleared so only the three nodes below exist for them.
            Db.Execute("DELETE FROM RtfInfo WHERE UtilityId IN ('7406', '7499')");
            // The first node holds real RTF with a bold word, the second empty text, and the third
            // belongs to another utility and must not be listed.
            Db.Execute("INSERT INTO RtfInfo (UtilityId, NodeKey, TabText, RtfText, RtfPage, SubPage) VALUES ('7406', 'Billing', 'Billing Rules', @p0, 1, 0), ('7406', 'Other', 'Other Node', '', 2, 0), ('7499', 'Foreign', 'Foreign Node', '', 1, 0)",
                @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0 Pay by the {\b fifth} day.\par}");
            var browser = Members.SignIn("7406");
            string html = browser.Get(Member + "InformationPages.aspx");
            Assert.Contains(">Other Node</a>", html);
            Assert.DoesNotContain("Foreign", html);
            // The href is HTML-decoded because the page encodes it as an attribute; it is then
            // resolved against the current address.
            string link = WebUtility.HtmlDecode(Regex.Match(html, "<a href='([^']*)'>Billing Rules</a>").Groups[1].Value);
            html = browser.Get(new Uri(new Uri(browser.LastUrl), link).ToString());
            Assert.Contains("<div><b><u>Billing Rules</u></b></div>", html);
            // The RTF conversion may render bold as either b or strong, so both are accepted.
            Assert.Matches("Pay by the <(b|strong)>fifth</(b|strong)> day.", html);
            Assert.DoesNotContain("<u>Other Node</u>", html);
            Assert.DoesNotContain(@"\rtf1", html);
            // A text that is no RTF fails its own request and leaves the site running.
            Db.Execute("UPDATE RtfInfo SET RtfText = 'Pay by the fifth day.' WHERE UtilityId = '7406' AND NodeKey = 'Other'");
            // Requesting the node whose text is not RTF must answer with a server error.
            Assert.Equal(HttpStatusCode.InternalServerError, browser.Send(new HttpRequestMessage(HttpMethod.Get, Member + "InformationPages.aspx?NodeKey=Other")).StatusCode);
            // The valid node still renders after that failure.
            Assert.Contains("<div><b><u>Billing Rules</u></b></div>", browser.Get(new Uri(new Uri(browser.LastUrl), link).ToString()));
        }

        [Fact]
        public void MarketingMaterialsListsTheSharesFiles()
        {
            string name = "Ad" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string file = "/fileserver.example/uploads/MARKETING/ServiceExcellenceMarketing/Print Ads/" + name + ".pdf";
            // The file is written on the marketing share, and finally deletes it even when an
            // assertion fails.
            File.WriteAllText(file, "ad");
            try
            {
                var browser = Members.SignIn("7407");
                // Whitespace is collapsed so the pattern can match markup spread over several
                // lines.
                string html = Regex.Replace(browser.Get(Member + "MarketingMaterials.aspx"), "\\s+", " ");
                // The link's path encodes the space in the folder name as %20, and its text is the
                // file name without extension.
                string link = Regex.Match(html, "Print Ads </div><div[^>]*> <a href=([^>]*Print%20Ads/" + name + ".pdf)>" + name + "</a><br> </div>").Groups[1].Value;
                // Following the link downloads the written content.
                Assert.Equal("ad", browser.Get(new Uri(new Uri(browser.LastUrl), link).ToString()));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FaqGroupsQuestionsByTypeInSortOrder()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // Negative sort orders put these two types ahead of the others, Billing first;
            // RETURNING gives back the new ids.
            int first = Convert.ToInt32(Db.Query("INSERT INTO FaqType (FAQTypeName, FaqTypeDescription, SortOrder) VALUES (@p0, 'd', -2) RETURNING FaqTypeID", "Billing " + tag).Rows[0][0]);
            int second = Convert.ToInt32(Db.Query("INSERT INTO FaqType (FAQTypeName, FaqTypeDescription, SortOrder) VALUES (@p0, 'd', -1) RETURNING FaqTypeID", "Outages " + tag).Rows[0][0]);
            // The b question is inserted before a, yet the page must list a first, and the row
            // with Del_Flag true must not appear.
            Db.Execute("INSERT INTO FAQ (FAQTypeID, FAQuestion, FAQAnswer, Del_Flag) VALUES (@p1, @p2 || ' outage?', 'Call.', false), (@p0, @p2 || ' bill b?', 'B.', false), (@p0, @p2 || ' bill a?', '<i>A.</i>', false), (@p0, @p2 || ' deleted?', 'No.', true)", first, second, tag);
            string html = Members.SignIn("7408").Get("MemberFAQ.aspx");
            // Types come in sort order with their questions below, and the answer's HTML is
            // rendered as markup, not escaped.
            Assert.Matches("Billing " + tag + " </div>.*" + tag + " bill a\\? </div>.*<i>A.</i>.*" + tag + " bill b\\? </div>.*Outages " + tag + " </div>.*" + tag + " outage\\? </div>", Regex.Replace(html, "\\s+", " "));
            Assert.DoesNotContain(tag + " deleted?", html);
        }

        [Fact]
        public void TerminalAccessShowsOnlyTheTerminalServicesFaq()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // MIN gives DBNull when the terminal services type is missing, so it is created here;
            // otherwise the existing type is reused.
            object terminal = Db.Query("SELECT MIN(FaqTypeID) FROM FaqType WHERE FAQTypeName = 'CRC Terminal Services'").Rows[0][0];
            if (terminal is DBNull)
                terminal = Db.Query("INSERT INTO FaqType (FAQTypeName, FaqTypeDescription, SortOrder) VALUES ('CRC Terminal Services', 'Terminal', 5) RETURNING FaqTypeID").Rows[0][0];
            int other = Convert.ToInt32(Db.Query("INSERT INTO FaqType (FAQTypeName, SortOrder) VALUES (@p0, 1) RETURNING FaqTypeID", "Other " + tag).Rows[0][0]);
            Db.Execute("INSERT INTO FAQ (FAQTypeID, FAQuestion, FAQAnswer) VALUES (@p0, @p2 || ' terminal?', 'Use RDP.'), (@p1, @p2 || ' other?', 'No.')", terminal, other, tag);
            string html = Members.SignIn("7409").Get(Member + "CRCLinkTerminalAccess.aspx");
            Assert.Contains("CRC Terminal Services FAQ", html);
            Assert.Contains(tag + " terminal?", html);
            Assert.DoesNotContain(tag + " other?", html);
        }

        [Fact]
        public void MemberListShowsTheMembersLiveContacts()
        {
            var browser = Members.SignIn(out var member, "7410");
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // One contact expires in 30 days and one expired a day ago; only the live one may be
            // listed.
            foreach (var (last, expires) in new[] { ("Live" + tag, 30), ("Expired" + tag, -1) })
            {
                int id = Convert.ToInt32(Db.Query("INSERT INTO Members_Contacts (FirstName, LastName, Email, Phone, ExpirationDate) VALUES ('Ann', @p0, @p1, '555-0110', @p2) RETURNING MC_ID",
                    last, last + "@test.example", DateTime.Now.AddDays(expires)).Rows[0][0]);
                Db.Execute("INSERT INTO Members_MembersContacts (MemberID, MC_ID) VALUES (@p0, @p1)", member.MemberId, id);
            }
            string html = browser.Get("MemberList.aspx");
            // The grid's email column header and the mailto link for the live contact.
            Assert.Contains("<th title=\"\">EmailLink</th>", html);
            Assert.Contains("<td>Ann</td><td>Live" + tag + "</td><td><a href=\"mailto:Live" + tag + "@test.example\">", html);
            // The signed-in member's own contact also appears.
            Assert.Contains(member.Email, html);
            Assert.DoesNotContain("Expired" + tag, html);
        }

        [Fact]
        public void MemberNewsListsMemberOnlyArticlesAndOpensOne()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // A member-only division and a member-only story in it, so the story shows only on the
            // member news pages.
            int division = Convert.ToInt32(Db.Query("INSERT INTO Divisions (DivisionNameShort, DivisionNameFull, MemberOnly) VALUES ('M', @p0, true) RETURNING DivisionID", "Members " + tag).Rows[0][0]);
            // The story's CR LF line break must be rendered as <br>.
            int news = Convert.ToInt32(Db.Query("INSERT INTO News (DivisionID, HeadLine, Story, MemberOnly) VALUES (@p0, @p1, 'Line one' || chr(13) || chr(10) || 'line two', true) RETURNING NewsID", division, "Members only " + tag).Rows[0][0]);
            var browser = Members.SignIn("7411");
            string list = browser.Get("MemberNews.aspx");
            Assert.Contains("href=\"MemberNewsDetails.aspx?NewsID=" + news + "\">Members only " + tag + "</a>", list);
            string html = browser.Get("MemberNewsDetails.aspx?NewsID=" + news);
            Assert.Contains("<h2>Members only " + tag + "</h2>", html);
            Assert.Contains("Line one<br>line two", html);
        }

        [Fact]
        public void MemberNewsletterOpensTheLatestNewslettersLink()
        {
            // Earlier runs' newsletters outside the far-past and far-future bounds are removed, so
            // the two inserted here are the earliest and the latest.
            Db.Execute("DELETE FROM Newsletters WHERE Type = 'Member' AND (NewsDate < '1901-01-01' OR NewsDate > '2990-01-01')");
            Db.Execute("INSERT INTO Newsletters (Title, Link, Type, NewsDate) VALUES ('First', @p0, 'Member', '1900-01-01')", Browser.Root + "MemberNews.aspx?newsletter=7411");
            Db.Execute("INSERT INTO Newsletters (Title, Link, Type, NewsDate) VALUES ('Latest', @p0, 'Member', '2990-01-02')", Browser.Root + "MemberNews.aspx?newsletter=7412");
            var browser = Members.SignIn("7412");
            browser.Get("MemberNewsletter.aspx");
            // The page redirects to the link of the latest member newsletter, not the first.
            Assert.EndsWith("/MemberNews.aspx?newsletter=7412", browser.LastUrl);
        }

        [Fact]
        public void StaticMemberPagesOpen()
        {
            var browser = Members.SignIn("7413");
            // Each page address maps to a text that must appear on it.
            var pages = new Dictionary<string, string>
            {
                [Member + "InterfaceCapabilities.aspx"] = "Outage Management System",
                [Member + "ContentPagesMemberCRCLinkUserManual.aspx"] = "CRCLink User Manual",
                [Member + "Reports.aspx"] = "Texting error report",
                ["PhotoGallery.aspx"] = "Annual Meeting",
                ["Procedures.aspx"] = "Member procedures",
                ["ServiceExcellenceContacts.aspx"] = "Send a Service Excellence inquiry",
                ["UserConference.aspx"] = "annual user conference",
                ["Member_LatestForms.aspx"] = "Contact change form",
                ["Member_LANSARALinkOnline.aspx"] = "Open LANSARALink DNP",
            };
            foreach (var page in pages)
            {
                string html = browser.Get(page.Key);
                // Ending on the asked address shows the page opened without a redirect to the
                // login page.
                Assert.EndsWith(page.Key, browser.LastUrl);
                Assert.Contains(page.Value, html);
            }
        }

        [Fact]
        public void ManitouAccessSendsALocalCallerToTheInternalTerminal()
        {
            var member = Members.Seed("7414");
            // Redirects are not followed, so the Location header of the terminal redirect can be
            // read.
            var browser = new Browser("Mozilla/5.0", followRedirects: false);
            string login = browser.Get("DaltaVia/contentPages/MemberLogin.aspx");
            // Signs in by posting the login form with its full control names.
            Send(browser, login, new Dictionary<string, string>
            {
                ["ctl00$ContentBody$txtEmailAddress"] = member.Email, ["ctl00$ContentBody$txtPassword"] = member.Password, ["__EVENTTARGET"] = "ctl00$ContentBody$btnLogin"
            });
            string html = browser.Get("Member_ManitouAccess.aspx");
            var answer = Send(browser, html, new Dictionary<string, string> { ["ctl00$ContentBody$Button1"] = "Access Manitou" });
            // The button's redirect goes to the internal terminal address, with the button's name
            // and value in the query.
            Assert.Equal("https://terminal01.internal.example/rdweb/?cmdManitou=Access+Manitou", answer.Headers.Location.ToString());
        }

        /// <summary>
        /// Takes all input values from the given form via Browser.Inputs, overrides or adds the
        /// given fields, and posts them URL-encoded to the last address, returning the raw response
        /// so its status and headers can be checked.
        /// </summary>
        private static HttpResponseMessage Send(Browser browser, string html, Dictionary<string, string> fields)
        {
            var values = Browser.Inputs(html);
            foreach (var field in fields) values[field.Key] = field.Value;
            return browser.Send(new HttpRequestMessage(HttpMethod.Post, browser.LastUrl) { Content = new FormUrlEncodedContent(values) });
        }

        [Fact]
        public void CommunicationsShowsTheUtilitysMessagesAndOutages()
        {
            // Both utility codes are cleared so each table shows only the rows inserted here.
            Db.Execute("DELETE FROM Communications WHERE UtilityId IN ('7415', '7416')");
            Db.Execute("INSERT INTO Communications (UtilityId, Type, Subject, Message) VALUES ('7415', 'MESSAGE', 'Board meeting', 'Tuesday'), ('7415', 'OUTAGE', 'Feeder 12', 'Restored'), ('7416', 'MESSAGE', 'Elsewhere', 'x')");
            string html = Regex.Replace(Members.SignIn("7415").Get(Member + "Communications.aspx"), "\\s+", " ");
            // The messages table holds exactly one row: a posted time of any text, then the
            // subject and message. The outage goes to its own table, and the other utility's
            // message appears in neither.
            Assert.Matches("<table id=\"MessagesTable\"[^>]*> <thead> <tr> <th title=\"\">Posted</th><th title=\"\">Subject</th><th title=\"\">Message</th> </tr> </thead><tbody><tr><td>[^<]+</td><td>Board meeting</td><td>Tuesday</td></tr></tbody></table>", html);
            Assert.Matches("<table id=\"OutagesTable\".*<td>Feeder 12</td><td>Restored</td></tr></tbody></table>", html);
            Assert.DoesNotContain("Elsewhere", html);
        }
    }
}
