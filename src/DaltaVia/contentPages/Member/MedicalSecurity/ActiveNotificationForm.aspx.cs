/*
 * Lets a logged-in member list their active notification requests, open one for editing or start a
 * new one, and save it through stored procedures. The page switches a MultiView between the list
 * view and the form view. SubmitFind points the list's data source at the session member's
 * UtilityId and shows the list, while AddNew and Modify fill the form and show it. The request id
 * text box carries the mode across postbacks: "0" means a new record, and any other value is the
 * row Modify loaded. Submit then inserts or updates, shows a browser alert, emails the address on
 * the form and returns to the list.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaltaVia.contentPages.Member.MedicalSecurity
{
    public class ContentPagesMemberMedicalSecurityActiveNotificationForm : System.Web.UI.Page
    {
        protected LinkButton buttonExit;
        protected MultiView MultiView;
        protected View ViewFindResults;
        protected Button buttonAddNew;
        protected Repeater Repeater2;
        protected View AddNewView;
        protected TextBox txtDealerID;
        protected Label txtCreatedDate;
        protected TextBox txtEffectiveDate;
        protected ImageButton Image1;
        protected AjaxControlToolkit.CalendarExtender calendarButtonExtender;
        protected RequiredFieldValidator RequiredFieldValidator5;
        protected RangeValidator RangeValidator1;
        protected RequiredFieldValidator Requiredfieldvalidator1;
        protected CompareValidator CompareValidator1;
        protected TextBox txtAccountNo;
        protected RequiredFieldValidator txtAccountNoRequiredfieldvalidator;
        protected RegularExpressionValidator valAccountNo;
        protected TextBox txtAccountName;
        protected RequiredFieldValidator Requiredfieldvalidator2;
        protected TextBox txtContact;
        protected TextBox txtSubmittedBy;
        protected RequiredFieldValidator Requiredfieldvalidator3;
        protected TextBox txtEmail;
        protected RequiredFieldValidator Requiredfieldvalidator4;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected TextBox txtComments;
        /// <summary>
        /// Holds the form's mode: "0" for a new request, otherwise the RequestID of the record
        /// being edited. Page_Load, AddNew and SubmitFind reset it to "0"; Modify and the insert
        /// overwrite it.
        /// </summary>
        protected TextBox txtRequestID;
        /// <summary>
        /// Modify copies this from the loaded record, but insert and update never read it back and
        /// always send ReadByRep as "0".
        /// </summary>
        protected TextBox txtReadByRep;
        protected Button btnCancel;
        protected Button btnSubmit;
        protected ValidationSummary Validationsummary1;
        /// <summary>
        /// SubmitFind sets its connection string, DealerID parameter and select text in code each
        /// time the list is shown.
        /// </summary>
        protected SqlDataSource DataSource;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request; on postbacks the view and fields keep the
            // state the event handlers leave them in.
            if (IsPostBack)
                return;

            txtRequestID.Text = "0";

            // Gives CompareValidator1 today's date as its comparison value, formatted as two-digit
            // month and day and four-digit year, and only on the first load.
            CompareValidator1.ValueToCompare = DateTime.Now.ToString("MM/dd/yyyy");

            SubmitFind();
        }

        protected void Exit(object s, EventArgs e)
        {
            Response.Redirect("~/contentpages/Member/MedicalSecurityForms.aspx#member");
        }

        /// <summary>
        /// Event-handler entry point that reloads the list, the same as Cancel.
        /// </summary>
        protected void Find(object s, EventArgs e)
        {
            SubmitFind();
        }

        private void Find()
        {
            SubmitFind();
        }

        /// <summary>
        /// Prepares a blank form for a new request. It pre-fills the dealer id, email and "Last,
        /// First" submitter name from the session member, and stamps both dates with today's short
        /// date in the server culture.
        /// </summary>
        protected void AddNew(object s, EventArgs e)
        {

            // Assumes a member is in the session; if Session["Member"] is missing, the reads of
            // member below throw a NullReferenceException.
            Classes.MemberInfo member = (Classes.MemberInfo)Session["Member"];


            txtAccountName.Text = "";
            txtAccountNo.Text = "";
            txtComments.Text = "";
            txtContact.Text = "";
            txtDealerID.Text = member.UtilityId;
            txtCreatedDate.Text = DateTime.Now.ToShortDateString();
            txtEffectiveDate.Text = DateTime.Now.ToShortDateString();
            txtEmail.Text = member.EmailAddress;
            txtSubmittedBy.Text = member.LastName + ", " + member.FirstName;
            // Resetting to "0" makes the next Submit insert rather than update, even if a record
            // was open before.
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";

            MultiView.SetActiveView(AddNewView);
        }

        /// <summary>
        /// Drops the form without saving by going back to the list; SubmitFind also resets the
        /// request id, so a later Submit inserts.
        /// </summary>
        protected void Cancel(object s, EventArgs e)
        {
            SubmitFind();
        }

        /// <summary>
        /// Points the data source at the session member's notification list and switches to the
        /// list view; it does not run the query itself.
        /// </summary>
        protected void SubmitFind()
        {
            Classes.MemberInfo member = (Classes.MemberInfo)Session["Member"];

            DataSource.ConnectionString = ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ConnectionString;
            // Clearing first means each call leaves exactly one DealerID parameter instead of
            // adding another.
            DataSource.SelectParameters.Clear();
            DataSource.SelectParameters.Add("DealerID", member.UtilityId);
            // DealerID reaches the procedure as a bound parameter, not as text pasted into the
            // command.
            DataSource.SelectCommand = @" exec GetActiveNotificationList @DealerID = @DealerID ";

            txtRequestID.Text = "0";

            MultiView.SetActiveView(ViewFindResults);
        }

        protected void Submit(object s, EventArgs e)
        {
            // Nothing happens unless every validator passes, so an invalid form stays on screen
            // with the validation summary.
            if (Page.IsValid)
            {
                // The request id decides insert versus update: "0" comes from AddNew or
                // SubmitFind, and any other value comes from Modify.
                if (txtRequestID.Text.Equals("0"))
                {
                    int resultInsert = InsertActiveNotificationForm();

                    if (resultInsert > 0)
                    {
                        Alert("addedSuccessfully", "ActiveNotification added successfully");
                        // The email must follow the insert, because InsertActiveNotificationForm
                        // has just written the new RequestID into txtRequestID for the subject and
                        // link text. SubmitFind below would reset it to "0".
                        EmailNotification();
                    }
                    else {
                        Alert("addedError", "ActiveNotification not added");
                    }
                }
                else

                {
                    int resultUpdate = UpdateActiveNotificationForm();

                    if (resultUpdate > 0)
                    {
                        Alert("UpdateSuccessfully", "ActiveNotification updated successfully");
                        EmailNotification();
                    }
                    else
                    {
                        Alert("UpdateError", "ActiveNotification not Updated");
                    }

                }
                // Runs after both branches, success or not, so the user always returns to the list
                // and the request id goes back to "0".
                SubmitFind();
            }
        }

        /// <summary>
        /// Registers a script block that pops a browser alert when the page renders. The name is
        /// the registration key, and ClientScript ignores a second block with the same type and
        /// key, so each kind of message shows at most once per response.
        /// </summary>
        private void Alert(string name, string message)
        {
            string script = "<script language=JavaScript>alert('" + message + "');</script>";
            Type cstype = GetType();
            ClientScript.RegisterClientScriptBlock(cstype, name, script);
        }


        /// <summary>
        /// Loads one request into the form for editing; the clicked button's CommandArgument
        /// carries the RequestID.
        /// </summary>
        protected void Modify(object s, EventArgs e)
        {
            Button b = (Button)s;

            DataSet activenotificationform = new DataSet();

            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());

            SqlCommand getitemCmd = new SqlCommand("GetActiveNotificationForm", conn);
            getitemCmd.CommandType = CommandType.StoredProcedure;
            getitemCmd.Parameters.AddWithValue("@RequestID", b.CommandArgument);

            SqlDataAdapter itemAdapter = new SqlDataAdapter(getitemCmd);
            // Fill opens and closes the connection itself, so conn needs no explicit Open here.
            itemAdapter.Fill(activenotificationform, "ActiveNotification");

            // Every field reads Rows[0], so the procedure must return at least one row; an empty
            // result throws IndexOutOfRangeException before the view changes.
            txtAccountName.Text = activenotificationform.Tables["ActiveNotification"].Rows[0]["txtAccountName"].ToString();
            txtAccountNo.Text = activenotificationform.Tables["ActiveNotification"].Rows[0]["txtAccountNo"].ToString();
            txtComments.Text = activenotificationform.Tables["ActiveNotification"].Rows[0]["txtComments"].ToString();
            txtContact.Text = activenotificationform.Tables["ActiveNotification"].Rows[0]["txtContact"].ToString();
            txtDealerID.Text = activenotificationform.Tables["ActiveNotification"].Rows[0]["txtDealerID"].ToString();
            txtCreatedDate.Text = activenotificationform.Tables["ActiveNotification"].Rows[0]["CreatedDate"].ToString();
            txtEffectiveDate.Text = activenotificationform.Tables["ActiveNotification"].Rows[0]["txtEffectiveDate"].ToString();
            txtEmail.Text = activenotificationform.Tables["ActiveNotification"].Rows[0]["txtEmail"].ToString();
            txtSubmittedBy.Text = activenotificationform.Tables["ActiveNotification"].Rows[0]["txtSubmittedBy"].ToString();
            // Storing the real RequestID here is what sends the next Submit down the update
            // branch.
            txtRequestID.Text = activenotificationform.Tables["ActiveNotification"].Rows[0]["RequestID"].ToString();
            txtReadByRep.Text = activenotificationform.Tables["ActiveNotification"].Rows[0]["ReadByRep"].ToString();

            MultiView.SetActiveView(AddNewView);
        }


        /// <summary>
        /// Saves the form over the record named by txtRequestID and returns the affected-row count
        /// from ExecuteNonQuery. Submit treats anything above 0 as success, so a procedure that
        /// reports no affected rows shows the error alert.
        /// </summary>
        protected int UpdateActiveNotificationForm()
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());

            SqlCommand edititemCmd = new SqlCommand("UpdateActiveNotificationForm", conn);
            edititemCmd.CommandType = CommandType.StoredProcedure;

            edititemCmd.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
            edititemCmd.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
            edititemCmd.Parameters.AddWithValue("@txtContact", txtContact.Text);
            edititemCmd.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            edititemCmd.Parameters.AddWithValue("@txtEmail", txtEmail.Text);

            // The insert sends the form's dealer field, but the update takes the dealer id from
            // the session member, so a missing session throws here.
            edititemCmd.Parameters.AddWithValue("@txtDealerID", ((Classes.MemberInfo)Session["Member"]).UtilityId);
            // Each save records the caller's IP address as the web server sees it.
            edititemCmd.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            edititemCmd.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
            edititemCmd.Parameters.AddWithValue("@txtEffectiveDate", txtEffectiveDate.Text);
            edititemCmd.Parameters.AddWithValue("@txtComments", txtComments.Text);

            // Saving always resets ReadByRep to "0", whatever value Modify loaded.
            edititemCmd.Parameters.AddWithValue("@ReadByRep", "0");

            edititemCmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);


            int result;
            // The using block disposes the connection once the command has run, even if
            // ExecuteNonQuery throws.
            using (conn)
            {
                conn.Open();
                result = edititemCmd.ExecuteNonQuery();
            }

            return result;
        }

        /// <summary>
        /// Creates a record from the form, then copies the procedure's output RequestID into
        /// txtRequestID so EmailNotification can quote it. It returns the affected-row count.
        /// </summary>
        protected int InsertActiveNotificationForm()
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());

            SqlCommand insertitemCmd = new SqlCommand("InsertActiveNotificationForm", conn);
            insertitemCmd.CommandType = CommandType.StoredProcedure;

            insertitemCmd.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
            insertitemCmd.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
            insertitemCmd.Parameters.AddWithValue("@txtContact", txtContact.Text);
            insertitemCmd.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            insertitemCmd.Parameters.AddWithValue("@txtEmail", txtEmail.Text);

            insertitemCmd.Parameters.AddWithValue("@txtDealerID", txtDealerID.Text);
            insertitemCmd.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            insertitemCmd.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
            insertitemCmd.Parameters.AddWithValue("@txtEffectiveDate", txtEffectiveDate.Text);
            insertitemCmd.Parameters.AddWithValue("@txtComments", txtComments.Text);

            insertitemCmd.Parameters.AddWithValue("@ReadByRep", "0");

            // An int output parameter with no input value, which the procedure is expected to set.
            insertitemCmd.Parameters.Add("@RequestID", SqlDbType.Int);
            insertitemCmd.Parameters["@RequestID"].Direction = ParameterDirection.Output;

            int result;
            using (conn)
            {
                conn.Open();
                result = insertitemCmd.ExecuteNonQuery();
            }

            // Output values are readable once ExecuteNonQuery returns, even with the connection
            // closed. If the procedure leaves the value NULL, it comes back as DBNull and the int
            // cast throws.
            txtRequestID.Text = ((int)insertitemCmd.Parameters["@RequestID"].Value).ToString(CultureInfo.InvariantCulture);

            return result;
        }

        /// <summary>
        /// Sends an HTML message whose subject and link text carry the current request id, e.g.
        /// "Active Notification Request #42" after an insert that returned 42. It goes to the
        /// form's email field, which AddNew pre-fills from the member.
        /// </summary>
        protected void EmailNotification()
        {
            string req = txtRequestID.Text;
            string subject = "Active Notification Request #" + req;
            string body = "<font face='TAHOMA' size='2'>" + Environment.NewLine + Environment.NewLine +
                            "<b>" + "Active Notification " + " Info" + "</b>" +
                            " was submitted via " + "<b>" + "Active Notification Form" + "</b>" +
                            "<br/>" +
                            "<br/>" + "To view details click here:  " + "<a href='https://webadmin.example/contentpages/MedicalSecurity/ActiveNotificationForm.aspx' target='_blank'>" + "Active Notification" + " Info #" + req + "</a>" +
                            "</b> " + "<b>" + "<br/><br/>" +
                            "<b>LANSARA IT</b>" + "<br/><br/>";

             Classes.Routines.SendEmail("notifications@mail.example", txtEmail.Text, subject, body);
        }
    }
}
