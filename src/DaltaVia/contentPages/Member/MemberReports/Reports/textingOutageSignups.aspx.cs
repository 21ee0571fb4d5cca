/*
 * Audits outage texting sign-ups for the current utility by joining two sources: the members of
 * the Outage list from the texting service and the registration rows from a stored procedure. For
 * each row it marks every number in the comma-separated Phone List as opted in or not, and appends
 * an "O" problem code when any did not. All columns are then rendered as an HTML table. Any
 * failure along the way appears in the red error label, with the table emptied.
 */
using LANSARAUtilityServices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using TextPower.DataTypes;

namespace DaltaVia.contentPages.Member.MemberReports.Reports
{
    using WebReporting = DaltaVia.contentPages.Member.MemberReport.WebReporting;
    public class TextingOutageSignupsReport : System.Web.UI.Page
    {
        protected Button RunRpt;
        protected UpdatePanel reports;
        protected Label ReportError;
        protected Repeater ReportRepeater;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void RunRptClick(object sender, EventArgs e)
        {
            try
            {
                ReportError.Visible = false;

                string utilityID = Convert.ToString(Session["UtilityId"]);

                var txtModule = new TextPower.Client.TextPowerWrapper(false)
                {
                    BasicServicesEndpoint = "https://secure.textpower.com/TPIServices/BasicMessageServices.asmx",
                    AdvancedServicesEndpoint = "https://secure.textpower.com/TPIServices/AdvancedMessageServicesV3.asmx",
                    UID = "YOUR_TEXTPOWER_UID",
                    PWD = "YOUR_TEXTPOWER_PASSWORD",
                    Campaign = "LANSARA Connect",
                    Keyword = "Outage"
                };

                // Fetched once before the loop, so every row is checked against the same in-memory
                // list.
                List<ClientListMember> members = txtModule.GetClientListMembers();

                DataTable results;
                using (var dataAcessor = new DataAccess("LANSARALinkSQL"))
                {
                    using (var sqlcommand = new SqlCommand
                    {
                        CommandType = CommandType.StoredProcedure,
                        CommandText = "OutageTextingRegistrationAudit"
                    })
                    {
                        sqlcommand.Parameters.AddWithValue("@UtilityID", utilityID);
                        results = dataAcessor.runSqlCommand(sqlcommand);

                        // The loop below writes into these columns, so they are made writable and
                        // given room. At 30 characters, Opted In fits up to 15 numbers in Y/N form
                        // (2n-1 characters); a longer value makes the assignment throw and ends in
                        // the catch.
                        results.Columns["Opted In"].ReadOnly = false;
                        results.Columns["Opted In"].MaxLength = 30;
                        results.Columns["Problem Codes"].ReadOnly = false;
                        results.Columns["Problem Codes"].MaxLength = 20;
                    }
                }


                foreach (DataRow item in results.AsEnumerable())
                {
                    // A DBNull in Problem Codes or Phone List makes these casts throw, which the
                    // catch turns into the error label.
                    string problemCodes = (string)item["Problem Codes"];
                    // Rows still registering are left as the procedure returned them.
                    if (problemCodes == "In Progress?")
                    {
                        //Registration is currently in progress for this card
                    }
                    else
                    {
                        string optInYN = string.Empty;
                        string phoneList = (string)item["Phone List"];
                        if (!string.IsNullOrWhiteSpace(phoneList))
                        {
                            string[] phoneNumbers = phoneList.Split(',');
                            // Builds one letter per number, joined by "/". For "5551234, 5559876"
                            // where only the first is on the list, the result is "Y/N".
                            for (int i = 0; i < phoneNumbers.Length; i++)
                            {
                                string phone = phoneNumbers[i];
                                //add a divider
                                if (!string.IsNullOrWhiteSpace(optInYN))
                                {
                                    optInYN += "/";
                                }
                                // Matches when a member's CellNumber contains the trimmed number,
                                // so a stored number with a prefix still matches the bare one. An
                                // entry that trims to empty matches any member.
                                if (members.Exists(tag => tag.CellNumber.Contains(phone.Trim())))
                                {
                                    optInYN += "Y";
                                }
                                else
                                {
                                    optInYN += "N";
                                }
                            }
                            // Only set when the list had numbers; otherwise Opted In keeps the
                            // procedure's value.
                            item["Opted In"] = optInYN;
                        }


                        // Appends "O" after the existing codes with their end trimmed and a ", "
                        // divider: "A " becomes "A, O", and an empty value becomes "O". With the
                        // 20-character limit, the trimmed existing codes can be at most 17
                        // characters.
                        if (!string.IsNullOrWhiteSpace(optInYN) && optInYN.Contains("N"))
                        {
                            //There were numbers that did not opt in

                            if (!string.IsNullOrWhiteSpace(problemCodes))
                            {
                                //Add a divider
                                problemCodes = problemCodes.TrimEnd() + ", ";
                            }
                            problemCodes += "O";
                            //Mark this as a O problem code to show that some didn't opt in yet
                            item["Problem Codes"] = problemCodes;
                        }

                    }
                }


                ReportRepeater.DataSource = results;
                int x = 0;
                // One td cell format per column in table order, including the two columns
                // rewritten above.
                WebReporting.ExpressionFormat[] _expressions = new WebReporting.ExpressionFormat[results.Columns.Count];

                foreach (DataColumn Column in results.Columns)
                {
                    _expressions[x] = new WebReporting.ExpressionFormat(Column.ColumnName, "<td>{0}</td>");
                    x++;
                }
                ReportRepeater.HeaderTemplate = new WebReporting.LANSARATableTemplate
                    (ListItemType.Header, _expressions, "GridView1");
                ReportRepeater.ItemTemplate = new WebReporting.LANSARATableTemplate
                    (ListItemType.Item, _expressions, "GridView1");
                ReportRepeater.AlternatingItemTemplate = new WebReporting.LANSARATableTemplate
                    (ListItemType.AlternatingItem, _expressions, "GridView1");
                ReportRepeater.FooterTemplate = new WebReporting.LANSARATableTemplate
                    (ListItemType.Footer, _expressions, "GridView1");
                ReportRepeater.DataBind();
            }
            catch (Exception ex)
            {
                // Shows the message in red and binds a null source, so no rows from an earlier run
                // remain on screen.
                ReportError.Text = "Error in getting report: " + ex.Message;
                ReportError.ForeColor = Color.Red;
                ReportError.Visible = true;
                ReportRepeater.DataSource = null;
                ReportRepeater.DataBind();
            }
        }
    }
}
