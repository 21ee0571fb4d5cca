using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace LanvoTix.Tests
{
    /// <summary>
    /// The site started by script/start: a browser with its own cookies, the database through the
    /// SQL Server replacement, and the mail sink's Maildir.
    /// </summary>
    public class Browser
    {
        public const string Root = "http://localhost:8080/";
        private readonly HttpClient _client;
        public string LastUrl { get; private set; }

        public Browser() : this("Mozilla/5.0 (X11; Linux x86_64)")
        {
        }

        /// <summary>
        /// A browser that names itself in User-Agent as real browsers do (the public masters read
        /// it); without followRedirects a redirect comes back to the caller to read.
        /// </summary>
        public Browser(string userAgent, bool followRedirects = true)
        {
            var handler = new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = followRedirects };
            _client = new HttpClient(handler) { BaseAddress = new Uri(Root), Timeout = TimeSpan.FromMinutes(5) };
            _client.DefaultRequestHeaders.UserAgent.ParseAdd(userAgent);
        }

        public HttpResponseMessage Send(HttpRequestMessage request)
        {
            var response = _client.SendAsync(request).Result;
            LastUrl = response.RequestMessage.RequestUri.ToString();
            return response;
        }

        /// <summary>GETs a page and returns its HTML; fails on an error status.</summary>
        public string Get(string url)
        {
            var response = Send(new HttpRequestMessage(HttpMethod.Get, url));
            return Body(response);
        }

        /// <summary>
        /// Posts the page's form back as a browser does: every input of the page (hidden fields
        /// such as __VIEWSTATE and __EVENTVALIDATION included) with its current value, then the
        /// given fields, named by their full name or by the end of it ("$Email").
        /// </summary>
        public string Post(string html, IDictionary<string, string> fields)
        {
            var values = Inputs(html);
            var names = Regex.Matches(html, "\\sname=\"([^\"]*)\"").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
            foreach (var field in fields)
            {
                string name = names.FirstOrDefault(k => k == field.Key)
                              ?? names.FirstOrDefault(k => k.EndsWith(field.Key, StringComparison.Ordinal))
                              ?? field.Key;
                values[name] = field.Value;
            }
            var action = WebUtility.HtmlDecode(Regex.Match(html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(LastUrl), action))
            {
                Content = new FormUrlEncodedContent(values)
            };
            return Body(Send(request));
        }

        /// <summary>
        /// Posts the form back as a click on the control whose name ends with id: a submit button
        /// goes with its value, any other control (link button, auto-postback list) as __EVENTTARGET.
        /// </summary>
        public string Click(string html, string id, IDictionary<string, string> fields = null)
        {
            var post = new Dictionary<string, string>(fields ?? new Dictionary<string, string>());
            string button = Regex.Matches(html, "<input[^>]*>").Cast<Match>().Select(m => m.Value).FirstOrDefault(tag =>
                tag.Contains("type=\"submit\"") && Regex.IsMatch(tag, "\\sname=\"[^\"]*" + Regex.Escape(id) + "\""));
            if (button != null)
                post[Attribute(button, "name")] = Attribute(button, "value") ?? "";
            else
                post["__EVENTTARGET"] = Regex.Match(html, "(ctl\\w*\\$[\\w$]*" + Regex.Escape(id) + ")\\b").Groups[1].Value;
            return Post(html, post);
        }

        /// <summary>Posts a JSON body (page methods, services) and returns the answer's text.</summary>
        public string PostJson(string url, string json, HttpStatusCode expected = HttpStatusCode.OK)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
            var response = Send(request);
            string text = response.Content.ReadAsStringAsync().Result;
            if (response.StatusCode != expected)
                throw new Exception(url + " answered " + (int)response.StatusCode + ": " + text);
            return text;
        }

        private static string Body(HttpResponseMessage response)
        {
            string text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
                throw new Exception(response.RequestMessage.RequestUri + " answered " + (int)response.StatusCode + ": " + text);
            return text;
        }

        /// <summary>The form's fields with the values a browser would send without a click.</summary>
        public static Dictionary<string, string> Inputs(string html)
        {
            var values = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(html, "<input[^>]*>", RegexOptions.IgnoreCase))
            {
                string tag = input.Value;
                string name = Attribute(tag, "name");
                string type = (Attribute(tag, "type") ?? "text").ToLowerInvariant();
                if (name == null || type == "submit" || type == "button" || type == "image" || type == "file") continue;
                if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(tag, "\\schecked", RegexOptions.IgnoreCase)) continue;
                values[name] = WebUtility.HtmlDecode(Attribute(tag, "value") ?? (type == "checkbox" ? "on" : ""));
            }
            foreach (Match area in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                values[WebUtility.HtmlDecode(area.Groups[1].Value)] = WebUtility.HtmlDecode(area.Groups[2].Value.TrimStart('\r', '\n'));
            foreach (Match select in Regex.Matches(html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                var options = Regex.Matches(select.Groups[2].Value, "<option([^>]*)>");
                var chosen = options.Cast<Match>().FirstOrDefault(o => o.Groups[1].Value.Contains("selected")) ?? options.Cast<Match>().FirstOrDefault();
                if (chosen != null)
                    values[WebUtility.HtmlDecode(select.Groups[1].Value)] = WebUtility.HtmlDecode(Attribute(chosen.Value, "value") ?? "");
            }
            return values;
        }

        private static string Attribute(string tag, string name)
        {
            var match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
        }
    }

    public static class Db
    {
        public const string ConnectionString = "Data Source=127.0.0.1,14330;Initial Catalog=LanvoTix;User ID=test;Password=test";

        /// <summary>Runs SQL with @p0, @p1... taking the given values; returns the rows changed.</summary>
        public static int Execute(string sql, params object[] values)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = Command(connection, sql, values))
            {
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        public static DataTable Query(string sql, params object[] values)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = Command(connection, sql, values))
            {
                var table = new DataTable();
                new SqlDataAdapter(command).Fill(table);
                return table;
            }
        }

        private static SqlCommand Command(SqlConnection connection, string sql, object[] values)
        {
            var command = new SqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return command;
        }
    }

    public static class Mail
    {
        private static readonly string Folder = Path.Combine(RepositoryRoot(), ".run", "mail", "new");

        public static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "script")))
                dir = dir.Parent;
            return dir.FullName;
        }

        /// <summary>Waits for a message the sink stored that contains every given text; returns it decoded.</summary>
        public static string WaitFor(params string[] texts)
        {
            for (int i = 0; i < 100; i++)
            {
                foreach (var file in Directory.Exists(Folder) ? Directory.GetFiles(Folder) : new string[0])
                {
                    string message = Decode(File.ReadAllText(file));
                    if (texts.All(message.Contains)) return message;
                }
                Thread.Sleep(100);
            }
            throw new Exception("No mail holds: " + string.Join(" | ", texts));
        }

        private static string Decode(string message)
        {
            // Bodies may come quoted-printable or base64; decode both so tests read plain text.
            if (message.Contains("quoted-printable"))
            {
                message = Regex.Replace(message, "=\r?\n", "");
                message = Regex.Replace(message, "=([0-9A-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
            }
            foreach (Match part in Regex.Matches(message, "base64\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)"))
            {
                try { message += Encoding.UTF8.GetString(Convert.FromBase64String(part.Groups[1].Value)); }
                catch (FormatException) { }
            }
            return message;
        }
    }
}
