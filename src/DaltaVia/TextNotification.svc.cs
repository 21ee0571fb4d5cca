/*
 * Service endpoint for SMS subscriptions and campaigns, run through a TextPowerWrapper client and
 * reading the signed-in utility from the ASP.NET session (Member, Utilityid, EmailAddress,
 * PNSFile). The compatibility attribute allows this, since HttpContext.Current.Session is only
 * present in ASP.NET compatibility mode. Signup checks each keyword against the active
 * TextingKeyword rows for the utility, opts the phone in and tags it with the utility id.
 * SendMessage and SendFileMessage check the session and keyword, mask the digits in the keyword
 * and record a campaign through the InsertTextingCampaign stored procedure. The file variant also
 * parses an uploaded phone,account,name file, splits it into numbers already tagged for the
 * utility and the rest, and emails the rest back as a CSV. Every public method reports its outcome
 * as a status string instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Linq;
using System.ServiceModel.Activation;
using LANSARAUtilityServices;
using DaltaVia.Classes;
using System.Data.SqlClient;
using System.Web;
using System.Configuration;
using System.Data;
using TextPower.Client;
using TextPower.DataTypes;

namespace DaltaVia
{
    // NOTE: If you change the class name "TextNotification" here, you must also update the reference to "TextNotification" in Web.config
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class TextNotification : ITextNotification
    {
        /// <summary>
        /// Returns at once and has no effect.
        /// </summary>
        public void DoWork()
        {
            return;
        }

        /// <summary>
        /// Each keyword is checked and subscribed on its own, and one status fragment is added per
        /// keyword. For example, a valid A followed by an invalid B gives " Signup Successful for A
        /// ;ERROR - Invalid keyword: B ; ".
        /// </summary>
        public string Signup(string cellphone, string[] keyWord, string utilityid)
        {
            try
            {
                // When an app setting is missing, a built-in default is used for the user,
                // password and campaign.
                var client = new TextPowerWrapper(false)
                                 {
                                     UID = ConfigurationManager.AppSettings["TextPowerUserID"] ?? "TEXTPOWER_USER_ID",
                                     PWD = ConfigurationManager.AppSettings["TextPowerPassword"] ?? "TEXTPOWER_PASSWORD",
                                     Campaign = ConfigurationManager.AppSettings["TextPowerCampaign"] ?? "LANSARA Connect"
                                 };
                var results = string.Empty; 

                foreach (var key in keyWord)
                {
                    // The keyword is checked as sent, before its digits are masked.
                    if (!isKeyWord(key, utilityid))
                    {
                        results += "ERROR - Invalid keyword: " + key + " ; ";
                        continue;
                    }
                    // Each run of digits becomes a single "*", so "PAY123" and "PAY7" are both
                    // stored under the keyword "PAY*".
                    var keytoSave = Regex.Replace(key, @"\d+", "*");
                    client.Keyword = keytoSave;
                    client.OptIn(cellphone);
                    var tags = new List<string> { utilityid };
                    // Tagging the number with the utility id is what lets SendMessage and
                    // SendFileMessage later count and match this utility's subscribers through
                    // GetSendTags.
                    client.ManageSendTags(TextPowerManage.AddTag, cellphone, tags);
                    results += " Signup Successful for " + key + " ;";
                }

                return results;
            }
            catch (Exception ex)
            {
                // Any failure, including a null keyword array, drops the results built so far and
                // returns only the exception message, so opt-ins that already succeeded are not
                // reported.
                return "ERROR - " + ex.Message;
            }
        }

        /// <summary>
        /// Records an "All" campaign for the session's utility and returns the number of tag
        /// entries for that utility as an invariant-culture string, or an "ERROR - ..." string.
        /// </summary>
        public string SendMessage(string message, string keyWord, string sendTime)
        {
            // check security first
            if (HttpContext.Current.Session["Member"] == null)
            {
                return "ERROR - Security time out.";
            }

            // make sure we have a valid keyword selected. 
            var utilityid = (string)HttpContext.Current.Session["Utilityid"];

            // Utilityid may be missing from the session; isKeyWord then searches for an empty
            // utility id.
            if (!isKeyWord(keyWord, utilityid))
            {
                return "ERROR - Invalid keyword.";
            }
            // ok send the message
            keyWord = Regex.Replace(keyWord, @"\d+", "*");
            var client = new TextPowerWrapper(false)
                             {
                                 UID = ConfigurationManager.AppSettings["TextPowerUserID"] ?? "TEXTPOWER_USER_ID",
                                 PWD = ConfigurationManager.AppSettings["TextPowerPassword"] ?? "TEXTPOWER_PASSWORD",
                                 Campaign = ConfigurationManager.AppSettings["TextPowerCampaign"] ?? "LANSARA Connect",
                                 Keyword = keyWord
                             };

            try
            {
                using (
                    var dbase =
                        new DataAccess("LANSARALinkSQL"))
                {
                    using (var cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "InsertTextingCampaign";
                        cmd.Parameters.AddWithValue("@UtilityID", utilityid);
                        cmd.Parameters.AddWithValue("@Type", "All");
                        // The campaign is stored under the masked keyword, not the one the caller
                        // sent.
                        cmd.Parameters.AddWithValue("@KeyWord", client.Keyword);
                        cmd.Parameters.AddWithValue("@Message", message);
                        // sendTime goes to the procedure as the raw string, whereas
                        // SendFileMessage parses its time first.
                        cmd.Parameters.AddWithValue("@SendDate", sendTime);
                        cmd.Parameters.AddWithValue("@User", "Members Only - " + utilityid);

                        var campaignId = dbase.runSqlCommandScalar<Guid>(cmd);

                        // An empty id counts as a failed insert; the exception thrown here is
                        // caught below and turned into the generic error.
                        if (campaignId == Guid.Empty)
                        {
                            throw new Exception();
                        }
                    }
                }

                // The count is of tag entries that GetSendTags reports for this utility, so it
                // reflects subscribers, not the work of this call.
                var totalCount =
                    client.GetSendTags().Count(tag => tag.Tag == utilityid);
                return totalCount.ToString(CultureInfo.InvariantCulture);
            }
            catch
            {
                // Database and tag-lookup failures all give the same message, so the cause is not
                // passed back.
                return "ERROR - Unable to send message.";
            }
        }

        /// <summary>
        /// type chooses the path: "Phone" emails the uploaded file without checking the keyword,
        /// "List" records only file numbers that are already subscribed, and "All" records one
        /// campaign for every subscriber of the utility.
        /// </summary>
        public string SendFileMessage(string message, string type, string keyWord, string sendTime)
        {
            if (HttpContext.Current.Session["Member"] == null)
            {
                return "ERROR - Security time out.";
            }

            var utilityId = (string)HttpContext.Current.Session["Utilityid"];
            var emailAddress = (string)HttpContext.Current.Session["EmailAddress"];
            // The type comparisons are case-sensitive, so "phone" goes through keyword validation
            // and then matches none of the branches below.
            if (!type.Equals("Phone") && !isKeyWord(keyWord, utilityId))
            {
                return "ERROR - Invalid keyword.";
            }
            // ok send the message
            keyWord = Regex.Replace(keyWord, @"\d+", "*");
            var client = new TextPowerWrapper(false)
                             {
                                 UID = ConfigurationManager.AppSettings["TextPowerUserID"] ?? "TEXTPOWER_USER_ID",
                                 PWD = ConfigurationManager.AppSettings["TextPowerPassword"] ?? "TEXTPOWER_PASSWORD",
                                 Campaign = ConfigurationManager.AppSettings["TextPowerCampaign"] ?? "LANSARA Connect",
                                 Keyword = keyWord
                             };

            try
            {
                // PNSFile must already hold the uploaded file's path; a null path makes the reader
                // or the attachment throw, which ends in the generic error.
                var filename = (string)HttpContext.Current.Session["PNSFile"];

                // The last character of the incoming time is dropped before parsing; an empty
                // string makes Substring throw, which lands in the catch.
                sendTime = sendTime.Substring(0, sendTime.Length - 1);

                // DateTime.Parse uses the server's current culture.
                DateTime cSendTime = DateTime.Parse(sendTime);
                // cSendTime is the time as entered and uSendTime is what dbo.ConvertTimeToSite
                // returns for this utility; both are written into the notification emails.
                DateTime uSendTime = ConvertTimeToSite(utilityId, cSendTime);

                // Phone requests end here: the file is emailed for manual handling and is neither
                // parsed nor deleted.
                if (type.Equals("Phone"))
                {
                    // email the file for processing
                    return EmailPNS(message, filename, utilityId, uSendTime.ToString(), cSendTime.ToString(), emailAddress);
                }

                // get tags
                List<TagObject> tagList = client.GetSendTags();

                // read in file
                var sr = new StreamReader(filename);
                var phoneList = new List<PNSRecord>();
                var returnValue = new MessageReturn();
                // The using covers the whole loop, so the reader is closed after the last line or
                // when parsing throws.
                using (sr)
                while (!sr.EndOfStream)
                {
                    var line = sr.ReadLine();

                    if (string.IsNullOrEmpty(line))
                    {
                        continue;
                    }

                    var pnsRecord = new PNSRecord();
                    // Text up to the first comma is Phone, text up to the next comma is Account,
                    // and the rest is Name, so "P,A,N1,N2" gives Name "N1,N2". Nothing is trimmed
                    // and no header row is skipped. A line with fewer than two commas makes
                    // Substring throw, and the whole call returns the generic error.
                    var pos = line.IndexOf(',');

                    pnsRecord.Phone = line.Substring(0, pos);
                    line = line.Substring(pos + 1);

                    pos = line.IndexOf(',');
                    pnsRecord.Account = line.Substring(0, pos);
                    pnsRecord.Name = line.Substring(pos + 1);

                    phoneList.Add(pnsRecord);
                }

                if (type.Equals("List"))
                {
                    returnValue = SendMessageToList(utilityId, message, phoneList, tagList, client, cSendTime);
                }
                else if (type.Equals("All"))
                {
                    returnValue = SendMessageToAll(utilityId, message, phoneList, tagList, client, cSendTime);
                }

                List<PNSRecord> pnsFiles = returnValue.PNSList;

                // save unused file into storage
                var noTextFile = "//fileserver.example/uploads/TEMP FILES/" + utilityId + "-NoText.csv";
                // email the file of numbers that could not be texted
                var emailResult = EmailFile(pnsFiles, noTextFile, "Texting System-" + utilityId, message, uSendTime.ToString(), cSendTime.ToString(), emailAddress);
                // clean up files
                File.Delete(filename);
                // The uploaded file is deleted whatever the email result; the leftover-numbers
                // file is deleted only when its email was sent.
                if (emailResult)
                {
                    File.Delete(noTextFile);
                }
                else
                {
                    // The queued count is still reported because the campaign was recorded before
                    // the email was attempted.
                    return "Texts Queued: " + returnValue.TextCount + ", ERROR - Email failed to send";
                }

                // For example, a List request with 10 file rows of which 7 are subscribed returns
                // "Texts Queued: 7, Numbers Left in File: 3".
                return "Texts Queued: " + returnValue.TextCount + ", Numbers Left in File: " + returnValue.PNSList.Count;
            }
            catch (Exception)
            {
                return "ERROR - Unable to send message.";
            }
        }

        /// <summary>
        /// Returns true when at least one active TextingKeyword row matches both the keyword and
        /// the utility id; null arguments are sent as empty strings, so neither parameter is ever
        /// null.
        /// </summary>
        private bool isKeyWord(string keyWord, string utilityid)
        {
            bool isValid = false;

            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LANSARALinkSQL"].ToString());
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;

            string cmdText = "select count(*) " +
                       " FROM [TextingKeyword] " +
                       " WHERE Active = 1 " +
                       " and Keyword = @KeyWord and UtilityId = @UtilityID";

            myCommand.Parameters.AddWithValue("@KeyWord", keyWord ?? string.Empty);
            myCommand.Parameters.AddWithValue("@UtilityID", utilityid ?? string.Empty);
            myCommand.CommandType = CommandType.Text;
            myCommand.CommandText = cmdText;
            int count;
            // Disposing the connection also covers a throwing query; the exception itself goes on
            // to the caller.
            using (myConnection)
            {
                myConnection.Open();

                // count(*) yields an int, so the cast holds.
                count = (int)myCommand.ExecuteScalar();
            }

            if (count > 0)
            {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Asks the database scalar function dbo.ConvertTimeToSite to convert the time for this
        /// utility; a NULL result can't be cast to DateTime and throws, which SendFileMessage
        /// reports as the generic error.
        /// </summary>
        private DateTime ConvertTimeToSite(string utilityid, DateTime startTime)
        {
            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LANSARALinkSQL"].ToString());
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myCommand.Parameters.AddWithValue("@UtilityID", utilityid);
            myCommand.Parameters.AddWithValue("@StartTime", startTime);
            string cmdText = "select dbo.ConvertTimeToSite(@StartTime, @UtilityID)";

            myCommand.CommandType = CommandType.Text;
            myCommand.CommandText = cmdText;
            DateTime convertedTime;
            using (myConnection)
            {
                myConnection.Open();

                convertedTime = (DateTime)myCommand.ExecuteScalar();
            }

            return convertedTime;
        }

        /// <summary>
        /// Sends the uploaded file as an attachment, with both times, the user's address and the
        /// message in the body, and returns "File sent" or "ERROR - " plus the mail routine's
        /// result.
        /// </summary>
        private string EmailPNS(string message, string fileLocation, string utilityid, string sendTime, string localeSendTime, string emailAddress)
        {
            string body = "LANSARA Time: " + sendTime + ";" + Environment.NewLine;
            body += "Utility Time: " + localeSendTime + ";" + Environment.NewLine;
            body += "EmailAddress of user :" + emailAddress + Environment.NewLine;
            body += "With message: " + message;
            // build attachment
            Attachment data = new Attachment(fileLocation);

            var subject = "PNS Request for " + utilityid;
            var results = Routines.SendEmailWithAttachment("pns@company.example", "mailbox@company.example", subject, body, data);

            // Disposing the attachment releases its stream on the file.
            data.Dispose();

            if (!results.Equals("Success"))
            {
                return "ERROR - " + results;
            }

            return "File sent";
        }

        /// <summary>
        /// Holds one parsed line of the uploaded file.
        /// </summary>
        protected class PNSRecord
        {
            public string Phone { get; set; }
            public string Account { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// TextCount is a string so it can hold "0 - ERROR" as well as a number; PNSList holds the
        /// file rows that were not texted.
        /// </summary>
        protected class MessageReturn
        {
            public List<PNSRecord> PNSList { get; set; }
            public string TextCount { get; set; }
        }

        /// <summary>
        /// Splits the file rows into those whose phone carries this utility's tag, which are
        /// recorded as campaign numbers, and the rest, which are returned for emailing.
        /// </summary>
        protected MessageReturn SendMessageToList(string utilityid, string message, List<PNSRecord> phoneList, List<TagObject> tagList, TextPowerWrapper client, DateTime sendTime)
        {
            List<PNSRecord> pnsList = new List<PNSRecord>();
            MessageReturn returnValue = new MessageReturn();

            List<PNSRecord> sentList = new List<PNSRecord>();
            foreach (PNSRecord record in phoneList)
            {
                // Phones are compared with exact string equality, so any difference in formatting,
                // such as dashes or a country prefix, counts as not subscribed.
                if (tagList.Any(member => record.Phone == member.CellNumber && member.Tag == utilityid))
                {
                    sentList.Add(record);
                }
                else
                {
                    pnsList.Add(record);
                }
            }

            // The count is set before the database work, and a failure below replaces it with "0 -
            // ERROR".
            returnValue.TextCount = sentList.Count.ToString(CultureInfo.InvariantCulture);

            if (sentList.Count > 0)
            {
                try
                {
                    using (
                    var dbase =
                        new DataAccess("LANSARALinkSQL"))
                    {
                        using (var cmd = new SqlCommand())
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.CommandText = "InsertTextingCampaign";
                            cmd.Parameters.AddWithValue("@UtilityID", utilityid);
                            cmd.Parameters.AddWithValue("@Type", "List");
                            cmd.Parameters.AddWithValue("@KeyWord", client.Keyword);
                            cmd.Parameters.AddWithValue("@Message", message);
                            cmd.Parameters.AddWithValue("@SendDate", sendTime);
                            cmd.Parameters.AddWithValue("@User", "Members Only - " + utilityid);

                            var campaignId = dbase.runSqlCommandScalar<Guid>(cmd);

                            if (campaignId == Guid.Empty)
                            {
                                throw new Exception();
                            }

                            // The same command is reused for the per-number procedure: its
                            // parameters are cleared and added once with null values, and only
                            // those values change for each row.
                            cmd.Parameters.Clear();
                            cmd.CommandText = "InsertTextingCampaignNumber";
                            cmd.Parameters.AddWithValue("@UtilityID", utilityid);
                            cmd.Parameters.AddWithValue("@TextingCampaignID", campaignId);
                            cmd.Parameters.AddWithValue("@Phone", null);
                            cmd.Parameters.AddWithValue("@Account", null);
                            cmd.Parameters.AddWithValue("@Name", null);

                            foreach (PNSRecord record in sentList)
                            {
                                cmd.Parameters["@Phone"].Value = record.Phone;
                                cmd.Parameters["@Account"].Value = record.Account;
                                cmd.Parameters["@Name"].Value = record.Name;
                                // One procedure call is made per texted number, each linked to the
                                // campaign through campaignId.
                                dbase.runSqlCommand(cmd);
                            }
                        }
                    }
                }
                catch
                {
                    // The leftover list is still returned after a failure, so the unsubscribed
                    // numbers are emailed either way.
                    returnValue.TextCount = "0 - ERROR";
                }
            }
            returnValue.PNSList = pnsList;

            return returnValue;

        }

        /// <summary>
        /// Records a single "All" campaign for the whole subscriber base; no per-number rows are
        /// written.
        /// </summary>
        protected MessageReturn SendMessageToAll(string utilityid, string message, List<PNSRecord> phoneList, List<TagObject> tagList, TextPowerWrapper client, DateTime sendTime)
        {
            MessageReturn returnValue = new MessageReturn();
            // Keeps the file rows that have no tag entry pairing their phone with this utility,
            // which is the same set SendMessageToList leaves over.
            List<PNSRecord> pnsList =
                phoneList.Where(record => tagList.All(member => record.Phone != member.CellNumber || member.Tag != utilityid)).ToList();

            // This counts every tag of the utility, not the file rows: with 100 tagged numbers and
            // a 10-row file of which 4 are tagged, TextCount is "100" and PNSList has 6 rows.
            var totalCount =
                    tagList.Count(member => member.Tag == utilityid);

            returnValue.TextCount = totalCount.ToString(CultureInfo.InvariantCulture);

            // With no subscribers, no campaign row is written and TextCount stays "0".
            if (totalCount > 0)
            {
                try
                {
                    using (
                    var dbase =
                        new DataAccess("LANSARALinkSQL"))
                    {
                        using (var cmd = new SqlCommand())
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.CommandText = "InsertTextingCampaign";
                            cmd.Parameters.AddWithValue("@UtilityID", utilityid);
                            cmd.Parameters.AddWithValue("@Type", "All");
                            cmd.Parameters.AddWithValue("@KeyWord", client.Keyword);
                            cmd.Parameters.AddWithValue("@Message", message);
                            cmd.Parameters.AddWithValue("@SendDate", sendTime);
                            cmd.Parameters.AddWithValue("@User", "Members Only - " + utilityid);

                            var campaignId = dbase.runSqlCommandScalar<Guid>(cmd);

                            if (campaignId == Guid.Empty)
                            {
                                throw new Exception();
                            }
                        }
                    }
                }
                catch
                {
                    returnValue.TextCount = "0 - ERROR";
                }
            }
            returnValue.PNSList = pnsList;

            return returnValue;
        }

        /// <summary>
        /// Writes the leftover rows as "Phone,Account,Name" lines, replacing any existing filename,
        /// and mails the file as an attachment. It returns true only when the mail routine reports
        /// "Success"; an empty list still yields an empty file and an email.
        /// </summary>
        protected bool EmailFile(List<PNSRecord> pnsList, string filename, string subject, string message, string sendTime, string localeSendTime, string emailAddress)
        {
            string body = "LANSARA Time: " + sendTime + ";" + Environment.NewLine;
            body += "Utility Time: " + localeSendTime + ";" + Environment.NewLine;
            body += "EmailAddress of user :" + emailAddress + Environment.NewLine;
            body += "With message: " + message;

            // create file
            StreamWriter sw = new StreamWriter(filename);
            bool returnResults = false;

            IEnumerable<string> lines = from record in pnsList select record.Phone + "," + record.Account + "," + record.Name;
            foreach (string line in lines)
            {
                sw.WriteLine(line);
            }

            // Flushing and closing before the Attachment is built makes the whole content
            // available to it and releases the write handle.
            sw.Flush();
            sw.Close();

            // build attachment
            Attachment data = new Attachment(filename);

            var results = Routines.SendEmailWithAttachment("pns@company.example", "mailbox@company.example", subject, body, data);

            if (results.Equals("Success"))
            {
                returnResults = true;
            }

            data.Dispose();

            return returnResults;
        }

    }
}
