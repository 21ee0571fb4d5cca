/*
 * Shows a holiday schedule form for one year and emails the member's choices. On the first
 * request, Page_Load asks a HolidayCalculator, fed from App_Data/Holidays.xml, for that year's
 * holidays. GetLANSARAHolidayList then adds two fixed rows and five blank custom rows before
 * binding them to the ListView. On submit, BuildEmailBody walks the rendered rows, sorting the
 * checked ones into closed and changed-hours sections, and SendMailToExchange sends the HTML
 * message over SMTP. The recipient depends on the Type query value, and the outcome is either an
 * alert plus redirect or the error text written to the response.
 */
using DaltaVia.Classes;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaltaVia.contentPages.Contact_Center
{
    public partial class CCHolidayForm : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int newYear = DateTime.Now.Year;
            // Set on every request, postbacks included, so SubmitForm sees the query value. A
            // missing Type leaves the text empty.
            ScheduleType.Text = Request.QueryString["Type"];
            // Binding happens only on the first request. On postback the rows and the user's
            // entries come back from view state, which BuildEmailBody relies on.
            if (!IsPostBack)
            {
                // From September on, the form targets the next year; see GetInitialDateTime.
                DateTime DateTimeYear = GetInitialDateTime(newYear);
                Year.InnerText = DateTimeYear.Year.ToString();
                var hc = new HolidayCalculator(DateTimeYear, Server.MapPath("~/App_Data/Holidays.xml"));
     
                List<LansaraHoliday> HolidayLANSARAList = GetLANSARAHolidayList(hc);
                
                ListView.DataSource = HolidayLANSARAList;
                ListView.DataBind();
            }
        }

        protected void SubmitForm(object sender, EventArgs e)
        {
            // Only a Type of cs, in any letter case, goes to the phone-schedules address. Every
            // other value, including an empty one, goes to member support.
            using (var mailMessage = new MailMessage())
            {
                // HARD CODED
                if (ScheduleType.Text.ToLower() == "cs")
                {
                    // Phone Schedules
                    mailMessage.To.Add("phoneschedules@contactcenter.example");
                }
                else
                {
                    // Website Schedules
                    mailMessage.To.Add("membersupport@contactcenter.example");
                }

                // HARD CODED
                mailMessage.From = new MailAddress("mailbox@contactcenter.example");
                
                // The subject carries the raw member name, because it is not rendered as HTML.
                mailMessage.Subject = "Member "+ MemberName.Text +" Holiday Form";
                mailMessage.Body = BuildEmailBody() ;
                

                // SendMailToExchange returns the literal "Success" or the exception text, so
                // success is detected by string comparison.
                var emailSent = SendMailToExchange(mailMessage);
                if(emailSent.Equals("Success"))
                {
                    AlertAndRedirect("Form has been submitted.","https://linkweb.contactcenter.example/");
                }
                else
                {
                    // On failure the full exception text is HTML-encoded and written out, and the
                    // form re-renders with its entries.
                    Response.Write(HttpUtility.HtmlEncode(emailSent));
                }
            }
            
        }

        /// <summary>
        /// Forces an HTML body and normal priority, overriding whatever the caller set, then sends
        /// on port 25 through the host named in the HolidayFormSmtpHost app setting or through the
        /// fallback host. Any exception, including a refused connection, is caught and returned as
        /// text with its stack trace instead of being thrown.
        /// </summary>
        private static string SendMailToExchange(MailMessage mM)
        {
            
            try
            {
                mM.IsBodyHtml = true;
                mM.Priority = MailPriority.Normal;

                // The client is disposed as soon as the send finishes or fails.
                using (var smtpClient = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["HolidayFormSmtpHost"] ?? "exchange.contactcenter.example"))
                {
                    // HARD CODED
                    smtpClient.Port = 25;
                    smtpClient.Credentials = new NetworkCredential("", "");
                    smtpClient.Send(mM);
                    return "Success";
                }
            }
            catch(Exception ex)
            {
                return ex.ToString();
            }
        }

        /// <summary>
        /// builds the LANSARA Holiday List for the form
        /// </summary>
        /// <param name="hc">Holiday Calculator</param>
        public List<LansaraHoliday> GetLANSARAHolidayList(HolidayCalculator hc)
        {
            // Rows come in a fixed order: calculated holidays in the calculator's order, then
            // Annual Meeting, then State Holidays, then five blank custom rows. With ten
            // calculated holidays the list holds 17 rows.
            List<LansaraHoliday> LANSARAHolidayList = new List<LansaraHoliday>();
            int customHolidays = 5;

            foreach (var holiday in hc.OrderedHolidays)
            {
                // Each row gets a fresh GUID on every bind. The date is shown as month/day/year,
                // and Day is the English weekday name taken from the enum.
                LansaraHoliday ch = new LansaraHoliday
                {
                    ID =  Guid.NewGuid().ToString(),
                    Name = holiday.Name,
                    Date = holiday.ObservedBusinessDate.ToString("MM/dd/yyyy"),
                    Day =  holiday.ObservedBusinessDate.DayOfWeek.ToString()
                };

                // When the business date was moved off the real date, the name gets "(Observed) "
                // in front of it.
                if (holiday.ObservedBusinessDate != holiday.Date)
                {
                    ch.Name = "(Observed) " +  ch.Name;
                }

                LANSARAHolidayList.Add(ch);
            }
      
            // These two rows carry no Date or Day. Their Name strings must stay identical to the
            // ones BuildEmailBody compares against, or the email will show the label text with its
            // embedded line break.
            LansaraHoliday Annual = new LansaraHoliday
            {
                ID = "Annual Meeting",
                Name = "Annual Meeting Date<br />(Only if LANSARA has phones)",
                
            };
            LansaraHoliday State = new LansaraHoliday
            {
                ID = "State Holidays",
                Name = "Special State Holidays Observed<br />(only if LANSARA has phones):" ,
            };

            LANSARAHolidayList.Add(Annual);
            LANSARAHolidayList.Add(State);


            //Additional Holidays to be added
            for (int i = 0; i < customHolidays; i++){

                    // Blank rows marked IsCustom for the user to fill in; all other properties
                    // keep their defaults.
                    LansaraHoliday Custom = new LansaraHoliday
                    {
                        IsCustom = true
                    };
                    LANSARAHolidayList.Add(Custom);
            }


            return LANSARAHolidayList;
        }

        /// <summary>
        /// Builds the Email Body for the holiday form
        /// </summary>
        public string BuildEmailBody()
        {
            // Each row must contain controls with the six IDs below, since a missing one comes
            // back null and the later Text or Checked access throws. Rows checked All go to the
            // closed section. Otherwise, rows checked Other go to the changed-hours section with
            // their hours, and rows with neither box checked are left out.
            string bodyEmail = string.Empty;
            string closed = "<b><u>Holidays Closed</u></b><br/><br/>";
            string changed = "<br/><b><u>Holidays with Changed Hours</u></b><br/><br/>";

            bodyEmail = "<font face='TAHOMA' size='2'>" + Environment.NewLine + Environment.NewLine +
                "<b>Member Organization Name:</b> " + HttpUtility.HtmlEncode(MemberName.Text) + "<br/><br/>" +
                "<b>Member Organization State:</b> " + HttpUtility.HtmlEncode(MemberState.Text) + "<br/><br/>";

            

            foreach (ListViewDataItem row in ListView.Items)
            {
                CheckBox AllDay = row.FindControl("All") as CheckBox;
                CheckBox Other = row.FindControl("Other") as CheckBox;
                Label Date = row.FindControl("Date") as Label;
                Label Holiday = row.FindControl("Holiday") as Label;
                TextBox CustomDate = row.FindControl("TextDate") as TextBox;
                TextBox CustomHoliday = row.FindControl("TextHoliday") as TextBox;

                // Non-blank custom text wins over the bound label. A custom row typed as "Founders
                // Day" uses that name, while a standard row falls back to its label.
                string holidayName = !string.IsNullOrWhiteSpace(CustomHoliday.Text) ? CustomHoliday.Text : Holiday.Text;
                string holidayDate =  !string.IsNullOrWhiteSpace(CustomDate.Text) ? CustomDate.Text : Date.Text;

                // Special Handling 
                if (holidayName == "Annual Meeting Date<br />(Only if LANSARA has phones)")
                {
                    // The raw label text is compared before encoding, and the two fixed rows'
                    // names are shortened to plain text for the email.
                    holidayName = "Annual Meeting Date";
                }else if(holidayName == "Special State Holidays Observed<br />(only if LANSARA has phones):")
                {
                    holidayName = "Observed State Holiday";
                }

                // Encoding happens after the special-name match, because that match needs the raw
                // text containing <br />.
                holidayName = HttpUtility.HtmlEncode(holidayName);
                holidayDate = HttpUtility.HtmlEncode(holidayDate);

                // A row with both boxes checked counts only as closed.
                if (AllDay.Checked)
                {
                    closed = closed + holidayDate + " - " + holidayName + "<br/>";
                }
                else if (Other.Checked)
                {
                    TextBox HoursOfOperationTextBox = row.FindControl("HoursOfOperation") as TextBox;
                    
                    changed = changed + holidayDate + " - " + holidayName + ": " + HttpUtility.HtmlEncode(HoursOfOperationTextBox.Text) +  "<br/>";
                }
            }

            // Both section headings always appear, even when no row was placed under them.
            bodyEmail = bodyEmail + closed + changed;

            bodyEmail = bodyEmail + "<br/><b>Authorized By:</b> " + HttpUtility.HtmlEncode(AuthorizedBy.Text) + "<br/>";
            bodyEmail = bodyEmail + "<b>Authorization Email:</b> " + HttpUtility.HtmlEncode(AuthEmail.Text) + "<br/>";
            bodyEmail = bodyEmail + "<b>Authorization Date:</b> " + HttpUtility.HtmlEncode(AuthDate.Text) + "<br/>";
            // Uses the server's local time and its culture's date format.
            bodyEmail = bodyEmail + "<b>Submitted to LANSARA:</b> " + DateTime.Now.ToString() + "<br/>";



            return bodyEmail;
        }

        /// <summary>
        /// Shows an alert and then redirects the browser
        /// </summary>
        /// <param name="message">Alert Message</param>
        /// <param name="redirectTo">Redirect URL</param>
        public static void AlertAndRedirect(string message, string redirectTo)
        {
            // The message and URL are placed inside single-quoted JavaScript strings, with the URL
            // inserted exactly as given. The alert shows first, then the browser navigates.
            string script =
               string.Format("alert('{0}');window.location ='{1}';", message.Replace("'", "'"), redirectTo);

            // Works only when the current handler is a Page; otherwise nothing is registered. The
            // "alert" key makes any second call on the same request do nothing.
            Page page = HttpContext.Current.CurrentHandler as Page;
            if (page != null && !page.ClientScript.IsClientScriptBlockRegistered("alert"))
                page.ClientScript.RegisterClientScriptBlock(page.GetType(), "alert", script, true);
        }

        /// <summary>
        /// Calculates the starting year for the holidays. 
        /// </summary>
        /// <param name="year">Current year</param>
        public DateTime GetInitialDateTime(int year)
        {
            // Only the year comes from the argument; the cutover uses today's month. A request in
            // months 9 through 12 returns January 1 of year + 1, and one in months 1 to 8 returns
            // January 1 of year.
            var start = new DateTime(year, 1, 1);

            if(DateTime.Now.Month >= 9)
            {
                start = start.AddYears(1);
            }

            return start;
        }

        /// <summary>
        /// LANSARA HOLIDAY CLASS
        /// </summary>
        public class LansaraHoliday
        {
            /// <summary>
            /// Unique Key ID
            /// </summary>
            public string ID { get; set; }
            /// <summary>
            /// Name or Holiday
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Date of holiday
            /// </summary>
            public string Date { get; set; }
            /// <summary>
            /// Day of the week
            /// </summary>
            public string Day { get; set; }
            /// <summary>
            /// does the holiday have a custom form field
            /// </summary>
            public bool IsCustom { get; set; }
            /// <summary>
            /// all day?
            /// </summary>
            public bool AllDay { get; set; }
            /// <summary>
            /// Holiday will have a different operating status
            /// </summary>
            public bool Other { get; set; }
            /// <summary>
            /// New Operating Hours 
            /// </summary>
            public string HoursOfOp { get; set; }
        }
    }
}
