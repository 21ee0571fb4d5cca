/*
 * Collects a help desk request from a signed-in member and sends it as an HTML e-mail. Page_Load
 * sends visitors without Session["Member"] to the login page, and on first load fills the
 * read-only labels with the time, utility and contact profile. SubmitButton checks the optional
 * alternate phone and e-mail and the required description. It stops at the first failure with an
 * alert and a red field; otherwise it builds the message from nine values and hands it to
 * SendMailToExchange, which returns "Success" or the exception text.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Mail;
using DaltaVia.Classes;

namespace DaltaVia.contentPages.Member
{
    public partial class MemberHelpDeskEmailForm : System.Web.UI.Page
    {
        /// <summary>
        /// Set only during the first load; on postbacks it stays null, and SubmitButton reads the
        /// labels instead.
        /// </summary>
        System.Data.DataRow memberInfo;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so the code below does not
            // run without a member.
            if (Session["Member"] == null)
            {
                Response.Redirect("~/contentpages/MemberLogin.aspx");
            }

            if (!Page.IsPostBack)
            {
                // [0] takes the first row, so the contact lookup must return at least one row.
                System.Data.DataSet dsMemberContact = MemberContactEdit.GetMemberContact(Convert.ToInt32(Session["MemberContactId"].ToString()));
                memberInfo = dsMemberContact.Tables[0].Select()[0];
                // Uses a month/day/four-digit-year date with 12-hour time, an hour without a
                // leading zero, and AM or PM.
                emaildate.Text = DateTime.Now.ToString("MM/dd/yyyy h:mm tt");
                // Shows the utility name, then the id in parentheses, for example "Name (42)".
                utility.Text = string.Format("{0} ({1})", Session["UtilityName"].ToString().Trim(), Session["UtilityId"]);
                profileName.Text = memberInfo["LastName"].ToString() + ", " + memberInfo["FirstName"].ToString();
                profilePhone.Text = memberInfo["Phone"].ToString();
                profileEmail.Text = memberInfo["Email"].ToString();
            }
        }

        protected void SubmitButton(object sender, EventArgs e)
        {
            // Slots: 0 time, 1 utility, 2 and 3 alternate and profile name, 4 and 5 phones, 6 and
            // 7 e-mails, 8 description. The body format refers to them by these indexes.
            string[] Contents = new string[9];
            Contents[0] = emaildate.Text;
            Contents[1] = utility.Text;
            if (!string.IsNullOrWhiteSpace(AltContactName.Text.Trim()))
                Contents[2] = AltContactName.Text.Trim();
            else
                Contents[2] = "None Specified";
            Contents[3] = profileName.Text.Trim();

            if (!string.IsNullOrWhiteSpace(AltContactPhone.Text.Trim()))
            {
                // Counts digits only: (555) 123-4567 has 10 and passes, while 123-4567 has 7 and
                // fails. The text is kept as typed.
                if (System.Text.RegularExpressions.Regex.Replace(AltContactPhone.Text.Trim(), "[^0-9]", "").Length == 10)
                    Contents[4] = AltContactPhone.Text.Trim();
                else
                {
                    string javascript = "<script language=JavaScript>alert('Must be 10 digit phone number!');</script>";
                    ClientScript.RegisterClientScriptBlock(this.GetType(), "Alert", javascript);
                    AltContactPhone.BackColor = System.Drawing.Color.Red;
                    return;
                }
            }
            else
                Contents[4] = "None Specified";
            Contents[5] = profilePhone.Text.Trim();
            // Reaching this point clears any red left by an earlier failed submit.
            AltContactPhone.BackColor = System.Drawing.Color.White;

            if (!string.IsNullOrWhiteSpace(AltContactEmail.Text.Trim()))
            {
                if (!string.IsNullOrWhiteSpace(System.Text.RegularExpressions.Regex.Replace(AltContactEmail.Text.Trim(), "[^@]", "")) && !string.IsNullOrWhiteSpace(System.Text.RegularExpressions.Regex.Replace(AltContactEmail.Text.Trim(), "[^.]", "")))
                    Contents[6] = AltContactEmail.Text.Trim();
                else
                {
                    string javascript = "<script language=JavaScript>alert('Malformed E-Mail Address!');</script>";
                    ClientScript.RegisterClientScriptBlock(this.GetType(), "Alert", javascript);
                    AltContactEmail.BackColor = System.Drawing.Color.Red;
                    return;
                }
            }
            else
                Contents[6] = "None Specified";
            Contents[7] = profileEmail.Text.Trim();
            AltContactEmail.BackColor = System.Drawing.Color.White;

            if (!string.IsNullOrWhiteSpace(ProblemDescription.Text.Trim()))
                Contents[8] = ProblemDescription.Text.Trim();
            else
            {
                string javascript = "<script language=JavaScript>alert('Please enter a description!');</script>";
                ClientScript.RegisterClientScriptBlock(this.GetType(), "Alert", javascript);
                ProblemDescription.BackColor = System.Drawing.Color.Red;
                return;
            }
            ProblemDescription.BackColor = System.Drawing.Color.White;

            // Every slot is HTML-encoded before it goes into the HTML body; the subject uses slot
            // 1 as is.
            string[] encodedContents = Array.ConvertAll(Contents, c => WebUtility.HtmlEncode(c));
            MailMessage Mail = new MailMessage
            {
                To =
                {
                    "HelpDesk@support-center.example"
                },
                From = new MailAddress("mailbox@support-center.example"),
                Subject = string.Format("Help Desk Request from {0}", Contents[1]),
                Body = string.Format("<h3>{1} Help Desk Request - {0}</h3><p><b>Name:</b> {3}<br /><b>Phone:</b> {5}<br /><b>E-Mail:</b> {7}</p><p><b>Contact Name:</b> {2}<br /><b>Contact Phone:</b> {4}<br /><b>Contact E-Mail:</b> {6}</p><p><b>Description:</b><br />{8}</p>", encodedContents)
            };

            // Any result other than "Success" is exception text, which is not shown. The user gets
            // a fixed message written into the response.
            string status = SendMailToExchange(Mail);

            if (status.Equals("Success"))
            {
                string javascript = "<script language=JavaScript>alert('E-Mail Successfully Sent!');</script>";
                ClientScript.RegisterClientScriptBlock(this.GetType(), "Information", javascript);
            }
            else
                Response.Write("E-Mail could not be sent. Please try again later.");
        }


        /// <summary>
        /// Marks the body as HTML and sends it on port 25, using the host and credentials from app
        /// settings and a fixed host when the host setting is absent. It disposes the message and
        /// the client. Every exception is caught and returned as text, so callers must compare the
        /// result with "Success".
        /// </summary>
        private static string SendMailToExchange(MailMessage mM)
        {
            try
            {
                //Ready to Send
                mM.IsBodyHtml = true;
                mM.Priority = MailPriority.Normal;
                using (mM)
                using (SmtpClient SmtpMail = new SmtpClient(ConfigurationManager.AppSettings["HelpDeskSmtpHost"] ?? "mail.support-center.example")
                {
                    Port = 25,
                    Credentials = new NetworkCredential(ConfigurationManager.AppSettings["EmailFromUser"], ConfigurationManager.AppSettings["EmailFromPassword"])
                })
                {
                    SmtpMail.Send(mM);
                }
                return "Success";
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }
    }
}
