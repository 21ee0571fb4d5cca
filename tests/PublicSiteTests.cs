/*
 * End-to-end tests drive the running public site over HTTP through Browser, seed rows with
 * Db.Execute, read sent mail through Mail, and assert on the returned HTML, JSON, RSS or redirect
 * headers. Every seeded row uses an id in one shared block, so each test can call RemoveRows in a
 * finally block whether or not its assertions passed. The seeding helpers insert parent rows
 * before child rows: the division before its news and the event type before its events. Form tests
 * first GET the page so the fields it rendered, view state included, are sent back with the post.
 * Unique tags headlines, names and titles so this run's rows and mails can be told apart from
 * older ones.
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
    /// <summary>The public web site; rows seeded here use ids 4400-4499 and are removed afterwards.</summary>
    public class PublicSiteTests
    {
        /// <summary>
        /// Every Browser here sends this User-Agent; one test instead checks that pages also answer
        /// a request that has none.
        /// </summary>
        private const string Agent = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36";
        /// <summary>
        /// The home-page test writes its landing-page files into this folder and deletes them
        /// afterwards.
        /// </summary>
        private const string LandingFolder = "/fileserver.example/uploads/MARKETING/WebLandingPage/TechAdvantage";

        /// <summary>
        /// Appends a space and the first eight hex digits of a new GUID in "N" format (32 digits,
        /// no hyphens), so "Landing" becomes "Landing" plus eight fresh characters.
        /// </summary>
        private static string Unique(string text)
        {
            return text + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// The news array is read in groups of four: id, date created, headline and member-only
        /// flag. A trailing partial group makes news[i + n] throw. The story is built in SQL as
        /// 'Story of ' plus the headline, which some tests assert. The short division name is the
        /// first two characters of division, so "Archive Division C" gives "Ar", and a name shorter
        /// than two characters makes Substring throw.
        /// </summary>
        private static void SeedNews(int divisionId, string division, params object[] news)
        {
            Db.Execute("INSERT INTO Divisions (DivisionID, DivisionNameShort, DivisionNameFull, MemberOnly) VALUES (@p0, @p1, @p2, @p3)", divisionId, division.Substring(0, 2), division, false);
            // Steps by four, so two groups such as (4402, date, "Public 4402", false, 4403, date,
            // "Members 4403", true) insert two news rows under one division.
            for (int i = 0; i < news.Length; i += 4)
                Db.Execute("INSERT INTO News (NewsID, DivisionID, DateCreated, HeadLine, Story, MemberOnly) VALUES (@p0, @p1, @p2, @p3, 'Story of ' + @p3, @p4)",
                    news[i], divisionId, news[i + 1], news[i + 2], news[i + 3]);
        }

        /// <summary>
        /// Clears the seeded id block from every table the tests touch, whatever the calling test
        /// seeded. Deleting rows that do not exist removes nothing, so every test's finally can
        /// call it.
        /// </summary>
        private static void RemoveRows()
        {
            // News goes before Divisions and Event before EventType, the reverse of the seeding
            // order.
            Db.Execute("DELETE FROM News WHERE NewsID BETWEEN 4400 AND 4499");
            Db.Execute("DELETE FROM Divisions WHERE DivisionID BETWEEN 4400 AND 4499");
            Db.Execute("DELETE FROM Event WHERE EventID BETWEEN 4400 AND 4499");
            Db.Execute("DELETE FROM EventType WHERE EventTypeID BETWEEN 4400 AND 4499");
            Db.Execute("DELETE FROM EmploymentOpp WHERE EmploymentID BETWEEN 4400 AND 4499");
            Db.Execute("DELETE FROM Newsletters WHERE NewsletterID BETWEEN 4400 AND 4499");
            Db.Execute("DELETE FROM LandingPage WHERE LandingPageID BETWEEN 4400 AND 4499");
        }

        /// <summary>
        /// Creates the shared event type 4400 only when it is missing, so several events in one
        /// test reuse it. Each event ends two hours after it starts, so a 09:00 start gives the
        /// 11:00 end that the JSON test expects. Its description is "About " plus the name and its
        /// location is always 'Main Hall'.
        /// </summary>
        private static void SeedEvent(int id, string name, DateTime start, bool allDay)
        {
            Db.Execute("INSERT INTO EventType (EventTypeID, EventTypeName) SELECT 4400, 'Meeting' WHERE NOT EXISTS (SELECT 1 FROM EventType WHERE EventTypeID = 4400)");
            Db.Execute("INSERT INTO Event (EventID, EventTypeID, EventName, EventDescription, EventLocation, EventStartTime, EventEndTime, AllDay) VALUES (@p0, 4400, @p1, 'About ' + @p1, 'Main Hall', @p2, @p3, @p4)",
                id, name, start, start.AddHours(2), allDay);
        }

        /// <summary>
        /// Loads the page, keeps every input it rendered and adds the button's name with a value,
        /// which lets the post count as a click of that button. It returns the raw response, so a
        /// caller whose browser does not follow redirects can read Location.
        /// </summary>
        private static HttpResponseMessage PostButton(Browser browser, string url, string button, string value = "x")
        {
            var fields = Browser.Inputs(browser.Get(url));
            fields[button] = value;
            return browser.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(fields) });
        }

        [Fact]
        public void StaticPagesOpen()
        {
            // Each key is a page path and each value is text the page must contain. Values
            // starting with "<h1>" pin the page heading rather than the same words in a menu.
            var pages = new Dictionary<string, string>
            {
                ["About.aspx"] = "About LANSARA", ["ApplicationForm.aspx"] = "Online Application", ["Benefits.aspx"] = "Member Benefits",
                ["Copper.aspx"] = "<h1>Copper", ["CultureArts.aspx"] = "Culture and Arts", ["Directors.aspx"] = "Board of Directors",
                ["GetHere.aspx"] = "Getting Here", ["Giving.aspx"] = "Community Giving", ["HealthWelfare.aspx"] = "Health and Welfare",
                ["History.aspx"] = "Our History", ["Join.aspx"] = "Join LANSARA", ["Management.aspx"] = "<h1>Management",
                ["Newmembersinfo.aspx"] = "New Member Information", ["PressReleases.aspx"] = "<h1>Press Releases",
                ["Services.aspx"] = "Our Services", ["YouthDevelopment.aspx"] = "<h1>Youth Development",
                ["DaltaVia/BootstrapTest.aspx"] = "Bootstrap Layout",
                ["DaltaVia/contentPages/About_LANSARA/Testimonials.aspx"] = "<h1>Testimonials",
                ["DaltaVia/contentPages/CentralStation/MedicalMonitoring.aspx"] = "<h1>Medical Monitoring",
                ["DaltaVia/contentPages/CentralStation/SecurityMonitoring.aspx"] = "<h1>Security Monitoring",
                ["DaltaVia/contentPages/CentralStation/EnvironmentalMonitoring.aspx"] = "<h1>Environmental Monitoring",
                ["DaltaVia/contentPages/Contact_Center/AdditionalServices.aspx"] = "<h1>Additional Services",
                ["DaltaVia/contentPages/Contact_Center/DispatchingServices.aspx"] = "<h1>Dispatching Services",
                ["DaltaVia/contentPages/Contact_Center/InboundCallServices.aspx"] = "<h1>Inbound Call Services",
                ["DaltaVia/contentPages/Contact_Center/Integration.aspx"] = "<h1>Integration",
                ["DaltaVia/contentPages/Contact_Center/ServiceExcellence.aspx"] = "<h1>Service Excellence",
                ["DaltaVia/contentPages/Contact_Center/SubstationProtection.aspx"] = "<h1>Substation Protection",
                ["DaltaVia/contentPages/Video2007.aspx"] = "ItsNotEasyBeingMe.wmv",
            };
            var browser = new Browser(Agent);
            foreach (var page in pages)
            {
                string html = browser.Get(page.Key);
                // Requiring __VIEWSTATE as well shows the page rendered its server form. The
                // message names the page and the missing text.
                Assert.True(html.Contains(page.Value) && html.Contains("__VIEWSTATE"), page.Key + " lacks " + page.Value);
            }
        }

        [Fact]
        public void HomeShowsMenuLandingPageEventsAndNews()
        {
            string title = Unique("Landing"), headline = Unique("Home news"), eventName = Unique("Home event");
            try
            {
                // The .txt file holds the title that the home page renders as an h2. The .html
                // file is the page that the landing link points to.
                File.WriteAllText(Path.Combine(LandingFolder, "Landing4400.txt"), title);
                File.WriteAllText(Path.Combine(LandingFolder, "Landing4400.html"), "<p>landing</p>");
                // StartTime is one day in the past, so the landing row has already started when
                // the page loads.
                Db.Execute("INSERT INTO LandingPage (LandingPageID, LandingPageName, StartTime) VALUES (4400, 'Tech', @p0)", DateTime.Now.AddDays(-1));
                SeedNews(4400, "Home Division", 4400, DateTime.Now, headline, false);
                // The event starts one day ahead, so it is still upcoming when Default.aspx is
                // read.
                SeedEvent(4400, eventName, DateTime.Now.AddDays(1), false);

                string html = new Browser(Agent).Get("Default.aspx");
                Assert.Contains("href=\"/Services.aspx\"", html);
                Assert.Contains("<h2>" + title + "</h2>", html);
                // The link points at the same file name under the public web path, not at the
                // file-server folder it was written to.
                Assert.Contains("href='https://web.coop.example/LandingPage/TechAdvantage/Landing4400.html'", html);
                Assert.Contains("/EventDetails.aspx?EventID=4400'>" + eventName + "</a>", html);
                Assert.Contains("/newsDetails.aspx?NewsID=4400'>" + headline + "</a>", html);
                Assert.Contains("/Images/LandingBanners/", html);
            }
            finally
            {
                // Runs even when an assertion fails. File.Delete does not throw for a file that
                // was never written.
                File.Delete(Path.Combine(LandingFolder, "Landing4400.txt"));
                File.Delete(Path.Combine(LandingFolder, "Landing4400.html"));
                RemoveRows();
            }
        }

        [Fact]
        public void MasterShowsBannersMenuSectionTabsAndNews()
        {
            string headline = Unique("Master news");
            try
            {
                SeedNews(4401, "Master Division", 4401, DateTime.Now, headline, false);
                string html = new Browser(Agent).Get("History.aspx");
                // On History.aspx the About menu item is marked active, and the tab list shows the
                // About section's tabs with History active.
                Assert.Contains("class=\"active dropdown disabled\"><a href=\"/About.aspx\"", html);
                Assert.Contains("<li class=\"active\"><a href='/History.aspx'>History</a></li>", html);
                Assert.Contains("<li><a href='/Directors.aspx'>Directors</a></li>", html);
                // Only the current section's tabs are listed, so the Benefits tab must be absent.
                Assert.DoesNotContain("<li><a href='/Benefits.aspx'>", html);
                Assert.Contains("<img src='/Images/Banners/", html);
                Assert.Contains("/newsDetails.aspx?NewsID=4401'>" + headline + "</a>", html);
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void SiteSearchRedirectsToTheSearchEngineFromBothMasters()
        {
            foreach (string page in new[] { "Default.aspx", "History.aspx" })
            {
                // Redirects are not followed, so the 302 and its Location header can be inspected.
                // A new browser is made for each page.
                var browser = new Browser(Agent, followRedirects: false);
                var fields = Browser.Inputs(browser.Get(page));
                fields["ctl00$SearchTextBox"] = "line crews";
                // Setting __EVENTTARGET to the button's name posts back as if that button raised
                // the event.
                fields["__EVENTTARGET"] = "ctl00$SearchButton";
                var response = browser.Send(new HttpRequestMessage(HttpMethod.Post, page) { Content = new FormUrlEncodedContent(fields) });
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                // The search text is URL-encoded into q, so the space becomes "+".
                Assert.StartsWith("http://www.google.com/custom?ie=UTF-8&oe=UTF-8&q=line+crews&", response.Headers.Location.OriginalString);
            }
        }

        [Fact]
        public void BothMastersServeARequestWithoutUserAgent()
        {
            // A plain HttpClient sends no User-Agent header. Browser.Root supplies the base
            // address, and .Result blocks until each response arrives.
            using (var client = new HttpClient { BaseAddress = new Uri(Browser.Root) })
                foreach (string page in new[] { "Default.aspx", "History.aspx" })
                    Assert.Equal(HttpStatusCode.OK, client.GetAsync(page).Result.StatusCode);
        }

        [Fact]
        public void JoinServiceAndContactUsRedirectToTheirPages()
        {
            var browser = new Browser(Agent);
            string html = browser.Get("JoinService.aspx");
            Assert.Contains("<h1>Join LANSARA</h1>", html);
            // LastUrl is the address the request finally landed on, which shows that
            // JoinService.aspx ended on Join.aspx.
            var join = new Uri(browser.LastUrl);
            Assert.Equal("/Join.aspx", join.AbsolutePath);
            // The master's relative links (Support, News archive, Member login) answer from the page the redirect lands on.
            var links = Regex.Matches(html, "href=\"([^/\"][^\"]*\\.aspx)\"");
            Assert.Equal(3, links.Count);
            foreach (Match link in links)
                browser.Get(new Uri(join, link.Groups[1].Value).ToString());
            Assert.Contains("<h1>Contact Us</h1>", browser.Get("DaltaVia/contentPages/ContactUs.aspx"));
            // ContactUs.aspx must land on Contact.aspx under contentPages.
            Assert.EndsWith("/contentPages/Contact.aspx", browser.LastUrl);
        }

        [Fact]
        public void SupportButtonsRedirectToTheDownloads()
        {
            // One non-following browser serves both posts, and each post reloads Support.aspx for
            // fresh form fields.
            var browser = new Browser(Agent, followRedirects: false);
            Assert.Equal("https://web.coop.example/uploads/Data/support/crcencrypted.exe",
                PostButton(browser, "Support.aspx", "ctl00$contBody$btnRequest").Headers.Location.OriginalString);
            Assert.Equal("https://web.coop.example/uploads/Data/support/LANSARATeamViewer.exe",
                PostButton(browser, "Support.aspx", "ctl00$contBody$btnTeamViewer").Headers.Location.OriginalString);
        }

        [Fact]
        public void SurveysShowTheLinksForTheRightPasscode()
        {
            var browser = new Browser(Agent);
            string html = browser.Get("Surveys.aspx");
            Assert.DoesNotContain("Central Station survey", html);
            // With the right passcode the page shows the survey links and a vertical divider that
            // was not there before.
            html = browser.Post(html, new Dictionary<string, string> { ["$PassCode"] = "SURVEY_PASSCODE_PLACEHOLDER", ["ctl00$contBody$btnSubmit"] = "Submit" });
            Assert.Contains("Central Station survey", html);
            Assert.Contains("class=\"divider-vertical\"", html);
        }

        [Fact]
        public void SurveysClearAWrongPasscode()
        {
            var browser = new Browser(Agent);
            string html = browser.Post(browser.Get("Surveys.aspx"), new Dictionary<string, string> { ["$PassCode"] = "guess", ["ctl00$contBody$btnSubmit"] = "Submit" });
            Assert.DoesNotContain("Central Station survey", html);
            // After a wrong passcode the page comes back with the PassCode field empty, and the
            // survey links stay hidden.
            Assert.Equal("", Browser.Inputs(html)["ctl00$contBody$PassCode"]);
        }

        [Fact]
        public void EmploymentListsCurrentExternalOpeningsByLocation()
        {
            try
            {
                // Info holds a CR LF pair, which the page must turn into "<br>", as the
                // "Nights<br>Full time" assertion shows. Date is the current time, so the opening
                // counts as current.
                Db.Execute("INSERT INTO EmploymentOpp (EmploymentID, Date, Link, Title, Location, OfferType, Info) VALUES (4400, @p0, 'https://jobs.example/4400', 'Dispatcher 4400', 'Dunlap', 'External', 'Nights' + CHAR(13) + CHAR(10) + 'Full time')", DateTime.Now);
                Db.Execute("INSERT INTO EmploymentOpp (EmploymentID, Date, Link, Title, Location, OfferType, Info) VALUES (4401, @p0, 'https://jobs.example/4401', 'Operator 4401', 'All locations', 'External', '')", DateTime.Now);
                string html = new Browser(Agent).Get("Employment.aspx");
                Assert.Contains("<h3>Dunlap</h3>", html);
                Assert.Contains("'https://jobs.example/4400'>Dispatcher 4400</a> - Dunlap", html);
                Assert.Contains("Nights<br>Full time", html);
                Assert.Contains("Operator 4401", html);
                // A location gets an h3 heading only when it has a listed opening, and no Austin
                // opening is seeded here.
                Assert.DoesNotContain("<h3>Austin</h3>", html);
                Assert.DoesNotContain("no openings", html);
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void EmploymentShowsTheNoJobsPanelWithoutCurrentExternalOpenings()
        {
            try
            {
                // One opening is Internal and the other's EndTime was yesterday, so neither is
                // listed. The no-openings panel then appears only if the database holds no other
                // current external opening.
                Db.Execute("INSERT INTO EmploymentOpp (EmploymentID, Link, Title, Location, OfferType) VALUES (4402, '', 'Internal 4402', 'Austin', 'Internal')");
                Db.Execute("INSERT INTO EmploymentOpp (EmploymentID, Link, Title, Location, OfferType, EndTime) VALUES (4403, '', 'Closed 4403', 'Abilene', 'External', @p0)", DateTime.Now.AddDays(-1));
                string html = new Browser(Agent).Get("Employment.aspx");
                Assert.Contains("There are no openings at this time.", html);
                Assert.DoesNotContain("4402", html);
                Assert.DoesNotContain("4403", html);
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void GetEventsAnswersAllEventsAsJson()
        {
            try
            {
                // One all-day event and one timed event, so both IsFullDay values appear in the
                // JSON.
                SeedEvent(4401, "Annual Meeting 4401", new DateTime(2031, 3, 2, 9, 0, 0), true);
                SeedEvent(4402, "Picnic 4402", new DateTime(2031, 6, 1, 11, 0, 0), false);
                // Posts an empty JSON object to the page method. The reply wraps the list in a "d"
                // property, which the last assertion checks.
                string json = new Browser(Agent).PostJson("events.aspx/GetEvents", "{}");
                // Dates are serialised as MM/dd/yyyy HH:mm:ss. The end time is the start plus the
                // two hours added in SeedEvent.
                Assert.Contains("{\"EventID\":4401,\"EventName\":\"Annual Meeting 4401\",\"Description\":\"About Annual Meeting 4401\",\"Location\":\"Main Hall\",\"Start\":\"03/02/2031 09:00:00\",\"End\":\"03/02/2031 11:00:00\",\"IsFullDay\":true}", json);
                Assert.Contains("{\"EventID\":4402,\"EventName\":\"Picnic 4402\"", json);
                Assert.Contains("\"IsFullDay\":false}", json);
                Assert.StartsWith("{\"d\":[", json);
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void EventDetailsShowsOneEvent()
        {
            try
            {
                SeedEvent(4403, "Open House 4403", new DateTime(2031, 5, 4, 10, 0, 0), false);
                SeedEvent(4404, "Other 4404", new DateTime(2031, 5, 5, 10, 0, 0), false);
                string html = new Browser(Agent).Get("EventDetails.aspx?EventID=4403");
                Assert.Contains("<h1>Open House 4403</h1>", html);
                // The line reads type name, start date, end date and location. Both dates fall on
                // the same day because the event lasts only two hours.
                Assert.Contains("Meeting: 05/04/2031 - 05/04/2031, Main Hall", html);
                Assert.DoesNotContain("Other 4404", html);
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void NewsListsPublicArticles()
        {
            try
            {
                // Two groups in one call seed a public article and a member-only article under one
                // division. Only the public one may be listed.
                SeedNews(4402, "News Division", 4402, new DateTime(2031, 1, 5), "Public 4402", false, 4403, new DateTime(2031, 1, 6), "Members 4403", true);
                string html = new Browser(Agent).Get("News.aspx");
                Assert.Contains("01/05/2031 <a href='/newsDetails.aspx?NewsID=4402'>Public 4402</a>", html);
                // Each listed article links to its division's archive through divID.
                Assert.Contains("NewsArchive.aspx?divID=4402'>News Division</a>", html);
                Assert.DoesNotContain("Members 4403", html);
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void NewsletterArchivesListsTheNewslettersOnTheNewsletterMaster()
        {
            try
            {
                // Type decides the list: only 'LANSARALink' rows appear on this page, and the
                // 'Member' row must not.
                Db.Execute("INSERT INTO Newsletters (NewsletterID, Title, Link, Type, NewsDate) VALUES (4400, 'Spring 4400', 'https://newsletters.example/4400.pdf', 'LANSARALink', @p0)", new DateTime(2031, 4, 1));
                Db.Execute("INSERT INTO Newsletters (NewsletterID, Title, Link, Type, NewsDate) VALUES (4401, 'Members 4401', 'https://newsletters.example/4401.pdf', 'Member', @p0)", new DateTime(2031, 4, 1));
                string html = new Browser(Agent).Get("NewsletterArchives.aspx");
                Assert.Contains("04/01/2031 <a href='https://newsletters.example/4400.pdf'>Spring 4400</a>", html);
                Assert.DoesNotContain("Members 4401", html);
                // The newsletterHeader element shows the page is rendered with the newsletter
                // master.
                Assert.Contains("id=\"ctl00_newsletterHeader\"", html);
                Assert.Contains("href=\"/News.aspx\"", html);
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void NewsArchiveGroupsEveryPublicDivisionsNewsByMonth()
        {
            try
            {
                SeedNews(4403, "Archive Division A", 4404, new DateTime(2031, 3, 5), "March A 4404", false);
                SeedNews(4404, "Archive Division B", 4405, new DateTime(2031, 2, 10), "February B 4405", false);
                string html = new Browser(Agent).Get("NewsArchive.aspx");
                // With no divID the title span holds no division name, so the text starts with a
                // space before "News Archive".
                Assert.Contains("<span id=\"ctl00_contBody_DivisionNameFull\"> News Archive</span>", html);
                // Month headings come newest first, so March must appear before February. Each
                // article must sit after its own month's heading and, for March, before the next
                // heading.
                int march = html.IndexOf("<h3>March 2031</h3>"), february = html.IndexOf("<h3>February 2031</h3>");
                Assert.True(march >= 0 && february > march);
                Assert.True(html.IndexOf("March A 4404") > march && html.IndexOf("March A 4404") < february);
                Assert.True(html.IndexOf("February B 4405") > february);
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void NewsArchiveOfADivisionNamesItAndListsOnlyItsNews()
        {
            try
            {
                SeedNews(4405, "Archive Division C", 4406, new DateTime(2031, 3, 5), "Mine 4406", false);
                SeedNews(4406, "Archive Division D", 4407, new DateTime(2031, 3, 6), "Other 4407", false);
                string html = new Browser(Agent).Get("NewsArchive.aspx?divID=4405");
                Assert.Contains(">Archive Division C News Archive</span>", html);
                // Each article is followed by its division's short name in parentheses. "Archive
                // Division C" gives "Ar" through SeedNews.
                Assert.Contains("Mine 4406</a> (Ar)", html);
                // Division D's article must not be listed with a parenthesised division after it.
                Assert.DoesNotContain("Other 4407</a> (", html);
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void NewsDetailsShowsOnePublicArticle()
        {
            try
            {
                SeedNews(4407, "Details Division", 4408, new DateTime(2031, 1, 2), "Details 4408", false, 4409, new DateTime(2031, 1, 3), "Members 4409", true);
                var browser = new Browser(Agent);
                string html = browser.Get("newsDetails.aspx?NewsID=4408");
                Assert.Contains("<h1>Details 4408</h1>", html);
                Assert.Contains("01/02/2031 - <a href='/NewsArchive.aspx?divID=4407'>Details Division</a>", html);
                Assert.Contains("<p>Story of Details 4408</p>", html);
                // Asking for the member-only article by its id must not show its headline.
                Assert.DoesNotContain("Members 4409", browser.Get("newsDetails.aspx?NewsID=4409"));
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void NewsFeedCarriesTheTenNewestPublicArticles()
        {
            try
            {
                // Eleven public articles with ids 4410 to 4420 fall on consecutive days of one
                // month, plus a later member-only article. The far-future year makes them newer
                // than any stored news.
                var news = new List<object>();
                for (int i = 0; i < 11; i++)
                    news.AddRange(new object[] { 4410 + i, new DateTime(2099, 1, 1 + i), "Feed " + (4410 + i), false });
                news.AddRange(new object[] { 4421, new DateTime(2099, 2, 1), "Members 4421", true });
                SeedNews(4408, "Feed Division", news.ToArray());
                var browser = new Browser(Agent);
                string xml = browser.Get("NewsFeed.aspx");
                Assert.Contains("<rss version=\"2.0\"><channel><title>LANSARA News Feed</title>", xml);
                // pubDate uses the RFC 1123 form in GMT. The item link is built from the article's
                // NewsID.
                Assert.Contains("<item><title>Feed 4420</title><description>Story of Feed 4420</description><link>https://www.northwind.example/contentPages/newsDetails.aspx?NewsID=4420</link><pubDate>Sun, 11 Jan 2099 00:00:00 GMT</pubDate></item>", xml);
                Assert.Contains("<title>Feed 4411</title>", xml);
                Assert.DoesNotContain("<title>Feed 4410</title>", xml);
                Assert.DoesNotContain("Members 4421", xml);
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void LansaraLinkNewsletterRedirectsToTheLatestNewslettersLink()
        {
            try
            {
                // One date lies far in the past and one far in the future, so 4403 is the latest
                // newsletter whatever other rows exist.
                Db.Execute("INSERT INTO Newsletters (NewsletterID, Title, Link, Type, NewsDate) VALUES (4402, 'First 4402', 'https://newsletters.example/4402.pdf', 'LANSARALink', @p0)", new DateTime(1990, 1, 1));
                Db.Execute("INSERT INTO Newsletters (NewsletterID, Title, Link, Type, NewsDate) VALUES (4403, 'Latest 4403', 'https://newsletters.example/4403.pdf', 'LANSARALink', @p0)", new DateTime(2990, 1, 1));
                // Without following redirects, the response's Location header must be the latest
                // newsletter's link.
                var response = new Browser(Agent, followRedirects: false).Send(new HttpRequestMessage(HttpMethod.Get, "LANSARALinkNewsletter.aspx"));
                Assert.Equal("https://newsletters.example/4403.pdf", response.Headers.Location.OriginalString);
            }
            finally { RemoveRows(); }
        }

        [Fact]
        public void ContactFormIsMailedAndResetClearsIt()
        {
            string name = Unique("Pat");
            var browser = new Browser(Agent);
            // The post sends name, company, state, email, comments and two interest checkboxes
            // ("on" means checked), with __EVENTTARGET naming the Send button.
            string html = browser.Post(browser.Get("DaltaVia/contentPages/Contact.aspx"), new Dictionary<string, string>
            {
                ["$txtName"] = name, ["$txtCompany"] = "Acme Power", ["$dropdownState"] = "TX", ["$txtEmail"] = "pat@example.com",
                ["ctl00$ContentBody$chkCentralStation"] = "on", ["ctl00$ContentBody$chkLANSARALink"] = "on",
                ["$txtComments"] = "Please call", ["__EVENTTARGET"] = "ctl00$ContentBody$btnSend",
            });
            Assert.Contains("alert('Contact information submitted successfully');", html);
            // Waits for the mail whose subject matches and whose body holds this run's unique
            // name, so an older mail cannot match.
            string mail = Mail.WaitFor("Subject: Data received from Contact Us form", "Name: " + name);
            Assert.Contains("To: info@company.example", mail);
            Assert.Contains("Company: Acme Power<br/>", mail);
            Assert.Contains("State: TX<br/>", mail);
            // The two checked interests are joined with "and" in one sentence.
            Assert.Contains("I would like more information on: Central Station and LANSARALink<br/>", mail);
            // After a successful send the form comes back with the name field cleared.
            Assert.Equal("", Browser.Inputs(html)["ctl00$ContentBody$txtName"]);

            // Posting typed values with the Reset button as event target must return both fields
            // empty.
            html = browser.Post(html, new Dictionary<string, string> { ["$txtName"] = "Typed", ["$txtCity"] = "Town", ["__EVENTTARGET"] = "ctl00$ContentBody$btnReset" });
            Assert.Equal("", Browser.Inputs(html)["ctl00$ContentBody$txtName"]);
            Assert.Equal("", Browser.Inputs(html)["ctl00$ContentBody$txtCity"]);
        }

        [Theory]
        [InlineData("?Type=cs", "phoneschedules@contactcenter.example")]
        [InlineData("", "membersupport@contactcenter.example")]
        public void HolidayFormMailsTheScheduleToItsRecipient(string query, string recipient)
        {
            string member = Unique("Holiday Coop");
            var browser = new Browser(Agent);
            string html = browser.Get("DaltaVia/contentPages/Contact_Center/CCHolidayForm.aspx" + query);
            // From September on the form covers next year: in October of year Y the page shows
            // Y+1, and in August it shows Y.
            int year = DateTime.Now.Month >= 9 ? DateTime.Now.Year + 1 : DateTime.Now.Year;
            Assert.Contains("<span id=\"Year\">" + year + "</span>", html);
            Assert.Contains("Thanksgiving Day", html);
            // ListView rows are addressed by ctlNN. Row ctl11 takes a custom holiday name and
            // date, and row ctl02 with Other and hours checked is reported as changed hours.
            html = browser.Post(html, new Dictionary<string, string>
            {
                ["MemberName"] = member, ["MemberState"] = "TX", ["AuthorizedBy"] = "Jo Boss",
                ["ListView$ctl01$All"] = "on",
                ["ListView$ctl02$Other"] = "on", ["ListView$ctl02$HoursOfOperation"] = "8am-noon",
                ["ListView$ctl11$TextHoliday"] = "Founders Day", ["ListView$ctl11$TextDate"] = "03/03/" + year, ["ListView$ctl11$All"] = "on",
                ["Submit"] = "Submit",
            });
            Assert.Contains("alert('Form has been submitted.');", html);
            // The subject carries the unique member name, so only this run's mail matches.
            string mail = Mail.WaitFor("Subject: Member " + member + " Holiday Form");
            Assert.Contains("To: " + recipient, mail);
            // The custom holiday is listed right after New Year's Day, before the changed-hours
            // section. The apostrophe is HTML-encoded as &#39;.
            Assert.Contains("New Year&#39;s Day<br/>03/03/" + year + " - Founders Day<br/><br/><b><u>Holidays with Changed Hours</u></b>", mail);
            // The hours typed for row ctl02 appear next to Martin Luther King Jr. Day in the
            // changed-hours section.
            Assert.Contains(" - Martin Luther King Jr. Day: 8am-noon<br/>", mail);
            Assert.Contains("<b>Authorized By:</b> Jo Boss<br/>", mail);
        }
    }
}
