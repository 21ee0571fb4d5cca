/*
 * Holds shared site text and small helpers: an MD5 digest for strings, an email format check, and
 * SendEmail overloads that build a MailMessage field by field. Each overload returns a short error
 * text for the first field MailMessage rejects and otherwise hands the message to
 * SendMailToExchange. That method reads SMTP settings from the web application's configuration,
 * sends the message, and returns "Success" or the exception text, so callers test the returned
 * string instead of catching exceptions.
 */
using System;
using System.Configuration;
using System.Net.Configuration;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Configuration;

namespace DaltaVia.Classes
{
    public class Routines
    {



        /// <summary>
        /// These are public static fields, not constants, so any code can change them at run time
        /// for the whole application.
        /// </summary>
        public static string CompanyName = "LANSARA";
        public static string CompanyNameFULL = "LANSARA,Inc.";
        public static string WebSiteName = "https://portal.company.example";
        public static string DesignerCompany = "company.example";
        public static string DesignerCompanyHREF = "https://portal.company.example";
        public static string IETitle = " ::::: LANSARA,Inc. Home Page :::::";
        public static string Email = "HelpDesk@company.example";
        public static string CompanyAddress = "100 Main St";
        public static string CompanyCityStateZip = "Springfield, ST 00000";
        public static string CompanyPhone = "(555)555-0100";
        public static string CompanyPhoneTollfree = "(800)555-0199";
        public static string FromEmail = "mailbox@company.example";

        /// <summary>
        /// On .NET Framework, Encoding.Default is the system code page, so non-ASCII input can hash
        /// differently between machines; the 16-byte digest comes back as 24 Base64 characters.
        /// </summary>
        public static string StringToHash(string phrase)
        {
            string hash;
            using (HashAlgorithm hashAlgorithm = HashAlgorithm.Create("MD5"))
            {
                byte[] data = Encoding.Default.GetBytes(phrase);
                hash = Convert.ToBase64String(hashAlgorithm.ComputeHash(data));
            }
            return hash;
        }

        public static bool isValidEmail(string email)
        {
            System.Configuration.RegexStringValidator rgv = new System.Configuration.RegexStringValidator(@"^([a-zA-Z0-9_\-\.\+]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,}|[0-9]{1,3})(\]?)$");
            try
            {
                rgv.Validate(email);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns at once on the first rejected field, so later fields are never checked. To.Add
        /// takes a comma-separated list and rejects an empty or malformed one, and the Subject
        /// setter refuses text with a line break.
        /// </summary>
        public static string SendEmail(string to, string from, string subject, string body)
        {
            MailMessage myMail = new MailMessage();

            try
            {
                myMail.To.Add(to);
            }
            catch
            {
                return "Bad To field";
            }

            try
            {
                myMail.From = new MailAddress(from);
            }
            catch
            {
                return "Bad From field";
            }

            try
            {
                myMail.Subject = subject;
            }
            catch
            {
                return "Bad subject field";
            }

            try
            {
                myMail.Body = body;
            }
            catch
            {
                return "Bad body field";
            }

            return SendMailToExchange(myMail);
        }

        /// <summary>
        /// The copy address is required: an empty or null copy returns "Bad copy field" without
        /// sending.
        /// </summary>
        public static string SendEmail(string to, string from, string subject, string body, string copy)
        {
            MailMessage myMail = new MailMessage();
            
            try
            {
                myMail.To.Add(to);
            }
            catch
            {
                return "Bad To field";
            }

            try
            {
                myMail.From = new MailAddress(from);
            }
            catch
            {
                return "Bad From field";
            }

            try
            {
                myMail.Subject = subject;
            }
            catch
            {
                return "Bad subject field";
            }

            try
            {
                myMail.Body = body;
            }
            catch
            {
                return "Bad body field";
            }

            try
            {
                myMail.CC.Add(copy);
            }
            catch
            {
                return "Bad copy field";
            }

            return SendMailToExchange(myMail);
        }

        /// <summary>
        /// Both the copy and the blind-copy address must be valid, as in the five-argument
        /// overload.
        /// </summary>
        public static string SendEmail(string to, string from, string subject, string body, string copy, string blindcopy)
        {
            MailMessage myMail = new MailMessage();

            try
            {
                myMail.To.Add(to);
            }
            catch
            {
                return "Bad To field";
            }

            try
            {
                myMail.From = new MailAddress(from);
            }
            catch
            {
                return "Bad From field";
            }

            try
            {
                myMail.Subject = subject;
            }
            catch
            {
                return "Bad subject field";
            }

            try
            {
                myMail.Body = body;
            }
            catch
            {
                return "Bad body field";
            }

            try
            {
                myMail.CC.Add(copy);
            }
            catch
            {
                return "Bad copy field";
            }

            try
            {
                myMail.Bcc.Add(blindcopy);
            }
            catch
            {
                return "Bad blindcopy field";
            }

            return SendMailToExchange(myMail);
        }

        /// <summary>
        /// Attachments.Add rejects a null attachment, which returns "Bad attachment".
        /// </summary>
        public static string SendEmailWithAttachment(string to, string from, string subject, string body, Attachment attachment)
        {
            MailMessage myMail = new MailMessage();

            try
            {
                myMail.To.Add(to);
            }
            catch
            {
                return "Bad To field";
            }

            try
            {
                myMail.From = new MailAddress(from);
            }
            catch
            {
                return "Bad From field";
            }

            try
            {
                myMail.Subject = subject;
            }
            catch
            {
                return "Bad subject field";
            }

            try
            {
                myMail.Body = body;
            }
            catch
            {
                return "Bad body field";
            }

            try
            {
                myMail.Attachments.Add(attachment);
            }
            catch
            {
                return "Bad attachment";
            }

            return SendMailToExchange(myMail);
        }

        /// <summary>
        /// Needs a live HTTP request, since HttpContext.Current supplies the application path;
        /// outside one, the null context throws and the exception text is returned. The body is
        /// always marked as HTML.
        /// </summary>
        private static string SendMailToExchange(MailMessage mM)
        {
            try
            {
                System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
                MailSettingsSectionGroup settings = (MailSettingsSectionGroup)config.GetSectionGroup("system.net/mailSettings");
                mM.IsBodyHtml = true;
                mM.Priority = MailPriority.Normal;

                // Disposing the message also disposes its attachments, so an Attachment passed to
                // SendEmailWithAttachment cannot be reused after a send attempt.
                using (mM)
                using (SmtpClient smtp = new SmtpClient(settings.Smtp.Network.Host)
                {
                    Port = settings.Smtp.Network.Port,
                    Credentials = new System.Net.NetworkCredential(settings.Smtp.Network.UserName, settings.Smtp.Network.Password)
                })
                {
                    smtp.Send(mM);
                }
                return "Success";
            }
            catch (Exception e)
            {
                // Callers receive the full exception text, stack trace included, in place of
                // "Success".
                return e.ToString();
            }
        }


    }
}
