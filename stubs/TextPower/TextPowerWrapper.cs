// Stand-in for the TextPower SMS service client. It calls no network: opt-ins and send tags are
// kept in two tab-separated files (UTF-8, one record a line, no header) in the site's App_Data
// folder, or, outside a web site, in the folder named by the TEXTPOWER_DATA environment variable,
// else the current directory:
//   TextPowerOptIns.txt  Keyword <TAB> CellNumber <TAB> OptInDate            (client list members)
//   TextPowerTags.txt    Keyword <TAB> CellNumber <TAB> Tag <TAB> AddDate    (send tags)
// Dates are written as yyyy-MM-dd HH:mm:ss. Keywords match without regard to case.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using TextPower.DataTypes;

namespace TextPower.Client
{
    public class TextPowerWrapper
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly object FileLock = new object();

        public TextPowerWrapper(bool flag) { }

        public TextPowerWrapper(string uid, string pwd)
        {
            UID = uid;
            PWD = pwd;
        }

        public string UID { get; set; }
        public string PWD { get; set; }
        public string Campaign { get; set; }
        public string Keyword { get; set; }
        public string BasicServicesEndpoint { get; set; }
        public string AdvancedServicesEndpoint { get; set; }

        // Adds the phone to the client list of the current keyword.
        public void OptIn(string cellNumber)
        {
            if (!GetClientListMembers().Any(m => m.CellNumber == cellNumber))
                Append("TextPowerOptIns.txt", Keyword, cellNumber, DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture));
        }

        // Adds the given send tags to the phone under the current keyword.
        public void ManageSendTags(TextPowerManage action, string cellNumber, List<string> tags)
        {
            var existing = GetSendTags();
            foreach (var tag in tags.Distinct())
                if (!existing.Any(t => t.CellNumber == cellNumber && t.Tag == tag))
                    Append("TextPowerTags.txt", Keyword, cellNumber, tag, DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture));
        }

        // Send tags stored for the current keyword.
        public List<TagObject> GetSendTags()
        {
            return Read("TextPowerTags.txt", 4)
                .Select(f => new TagObject { CellNumber = f[1], Tag = f[2], AddDate = ParseDate(f[3]) }).ToList();
        }

        // Client list members stored for the current keyword.
        public List<ClientListMember> GetClientListMembers()
        {
            return Read("TextPowerOptIns.txt", 3)
                .Select(f => new ClientListMember { CellNumber = f[1], ActualOptInDate = ParseDate(f[2]) }).ToList();
        }

        private static DateTime ParseDate(string text)
        {
            return DateTime.ParseExact(text, DateFormat, CultureInfo.InvariantCulture);
        }

        private static string DataFile(string name)
        {
            var folder = HttpRuntime.AppDomainAppPath != null
                ? Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data")
                : Environment.GetEnvironmentVariable("TEXTPOWER_DATA") ?? Environment.CurrentDirectory;
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        private IEnumerable<string[]> Read(string name, int columns)
        {
            var path = DataFile(name);
            string[] lines;
            lock (FileLock)
            {
                lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            }
            return lines.Select(l => l.Split('\t'))
                .Where(f => f.Length >= columns && string.Equals(f[0], Keyword ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                .ToList();
        }

        private static void Append(string name, params string[] fields)
        {
            var line = string.Join("\t", fields.Select(f => (f ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ')));
            var path = DataFile(name);
            lock (FileLock)
            {
                File.AppendAllText(path, line + Environment.NewLine);
            }
        }
    }
}
