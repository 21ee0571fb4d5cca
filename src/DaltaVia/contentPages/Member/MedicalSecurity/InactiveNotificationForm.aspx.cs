/*
 * Keeps one member's inactive notifications on a single page that switches between a list of the
 * member's notifications and an edit form. Page_Load, Cancel, Find and every Submit end in
 * SubmitFind, which binds the list to the session member's dealer id. AddNew and Modify fill the
 * form and switch to it. The text in txtRequestID carries the mode across postbacks: "0" makes
 * Submit insert, and any other value makes it update that id. Every path casts Session["Member"]
 * to MemberInfo, so the session must hold one.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DaltaVia.Classes;

namespace DaltaVia.contentPages.Member.MedicalSecurity
{
    public partial class InactiveNotificationForm : System.Web.UI.Page
    {
        /// <summary>
        /// Setup runs only on the first request, because postbacks keep control values and the
        /// active view themselves.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (IsPostBack) return;

            txtRequestID.Text = "0";
            // The date CompareValidator1 compares against is today's, as MM/dd/yyyy, and it is
            // refreshed only on a first load.
            CompareValidator1.ValueToCompare = DateTime.Now.ToString("MM/dd/yyyy");
            SubmitFind();
        }

        protected void Exit(object s, EventArgs e)
        {
            Response.Redirect("~/contentpages/Member/MedicalSecurityForms.aspx#member");
        }

        protected void Find(object s, EventArgs e)
        {
            SubmitFind();
        }

        private void Find()
        {
            SubmitFind();
        }
        /// <summary>
        /// Clears the form and prefills the submitter as "last name, first name", along with the
        /// email and dealer id from the session member. Both dates are set to today in the server's
        /// short date format.
        /// </summary>
        protected void AddNew(object s, EventArgs e)
        {

            MemberInfo M = (MemberInfo)Session["Member"];

            txtAccountName.Text = "";
            txtAccountNo.Text = "";
            txtSubmittedBy.Text = M.LastName + ", " + M.FirstName;
            txtEmail.Text = M.EmailAddress;
            txtDealerID.Text = M.UtilityId;
            txtCreatedDate.Text = System.DateTime.Now.ToShortDateString();
            txtEffectiveDate.Text = System.DateTime.Now.ToShortDateString();
            txtContact.Text = "";
            txtComments.Text = "";
            // The "0" id makes the next Submit insert rather than overwrite a row loaded earlier
            // by Modify.
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";
            
            MultiView.SetActiveView(AddNewView);
        }

        protected void Cancel(object s, EventArgs e)
        {
            SubmitFind();
        }

        /// <summary>
        /// Rebinds the list to GetInactiveNotificationList for the session member's dealer id, with
        /// a null id sent as an empty string. Clearing the parameters first prevents a duplicate
        /// DealerID. Resetting the id returns the form to insert mode.
        /// </summary>
        protected void SubmitFind()
        {

            MemberInfo M = (MemberInfo)Session["Member"];
            DataSource.SelectParameters.Clear();
            DataSource.SelectParameters.Add("DealerID", M.UtilityId ?? "");
            DataSource.SelectCommand = " exec GetInactiveNotificationList @DealerID = @DealerID ";
            txtRequestID.Text = "0";

            MultiView.SetActiveView(ViewFindResults);
        }
        /// <summary>
        /// Acts only when the validators pass. More than zero affected rows counts as a success,
        /// which shows an alert and sends an email; a failure only shows an alert. The list is
        /// shown afterwards either way.
        /// </summary>
        protected void Submit(object s, EventArgs e)
        {
            if (Page.IsValid)
            {
                if (txtRequestID.Text.Equals("0"))
                {
                    // The insert stores the new id in txtRequestID before EmailNotification reads
                    // it.
                    if (InsertInactiveNotificationForm() > 0)
                    {
                        Alert("addedSuccessfully", "InactiveNotification added successfully");
                        EmailNotification();
                    }
                    else
                    {
                        Alert("addedError", "InactiveNotification not added");
                    }
                }
                else
                {
                    if (UpdateInactiveNotificationForm() > 0)
                    {
                        Alert("UpdateSuccessfully", "InactiveNotification updated successfully");
                        EmailNotification();
                    }
                    else
                    {
                        Alert("UpdateError", "InactiveNotification not Updated");
                    }
                }
                SubmitFind();
            }
        }

        /// <summary>
        /// Shows message in a browser alert. The name is the registration key, so a repeated key in
        /// one request is not added again.
        /// </summary>
        private void Alert(string name, string message)
        {
            string alertstring = "<script language=JavaScript>alert('" + message + "');</script>";
            ClientScript.RegisterClientScriptBlock(GetType(), name, alertstring);
        }

        /// <summary>
        /// The edit button's CommandArgument is the request id passed to
        /// GetInactiveNotificationForm. The result must contain at least one row, and Fill opens
        /// and closes the connection itself.
        /// </summary>
        protected void Modify(object s, EventArgs e)
        {
            Button button = (Button)s;

            DataSet RequestDS = new DataSet();

            System.Data.SqlClient.SqlConnection SqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            System.Data.SqlClient.SqlCommand SqlSelectCmd = new System.Data.SqlClient.SqlCommand("GetInactiveNotificationForm", SqlConnection1);
            SqlSelectCmd.CommandType = CommandType.StoredProcedure;
            SqlSelectCmd.Parameters.AddWithValue("@RequestID", button.CommandArgument);
            System.Data.SqlClient.SqlDataAdapter SqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter(SqlSelectCmd);

            SqlDataAdapter1.Fill(RequestDS, "InactiveNotification");

            txtAccountName.Text = RequestDS.Tables["InactiveNotification"].Rows[0]["txtAccountName"].ToString();
            txtAccountNo.Text = RequestDS.Tables["InactiveNotification"].Rows[0]["txtAccountNo"].ToString();
            txtSubmittedBy.Text = RequestDS.Tables["InactiveNotification"].Rows[0]["txtSubmittedBy"].ToString();
            txtEmail.Text = RequestDS.Tables["InactiveNotification"].Rows[0]["txtEmail"].ToString();
            txtDealerID.Text = RequestDS.Tables["InactiveNotification"].Rows[0]["txtDealerID"].ToString();
            txtCreatedDate.Text = RequestDS.Tables["InactiveNotification"].Rows[0]["CreatedDate"].ToString();
            txtEffectiveDate.Text = RequestDS.Tables["InactiveNotification"].Rows[0]["txtEffectiveDate"].ToString();
            txtContact.Text = RequestDS.Tables["InactiveNotification"].Rows[0]["txtContact"].ToString();
            txtComments.Text = RequestDS.Tables["InactiveNotification"].Rows[0]["txtComments"].ToString();
            // The stored RequestID switches the form to update mode for the next Submit.
            txtRequestID.Text = RequestDS.Tables["InactiveNotification"].Rows[0]["RequestID"].ToString();
            txtReadByRep.Text = RequestDS.Tables["InactiveNotification"].Rows[0]["ReadByRep"].ToString();

            MultiView.SetActiveView(AddNewView);
        }

        /// <summary>
        /// Writes the form to UpdateInactiveNotificationForm, keyed by txtRequestID, and returns
        /// ExecuteNonQuery's affected row count. That count is -1 if the procedure sets NOCOUNT on.
        /// The dealer id comes from the session member, not txtDealerID, and ReadByRep is always
        /// sent as "0".
        /// </summary>
        protected int UpdateInactiveNotificationForm()
        {

                System.Data.SqlClient.SqlConnection SqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
                System.Data.SqlClient.SqlCommand SqlCommand1 = new System.Data.SqlClient.SqlCommand("UpdateInactiveNotificationForm", SqlConnection1);

                SqlCommand1.CommandType = CommandType.StoredProcedure;
                SqlCommand1.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
                SqlCommand1.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
                SqlCommand1.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
                SqlCommand1.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
                SqlCommand1.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
                SqlCommand1.Parameters.AddWithValue("@txtDealerID", ((MemberInfo)Session["Member"]).UtilityId);
                SqlCommand1.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
                SqlCommand1.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
                SqlCommand1.Parameters.AddWithValue("@txtEffectiveDate", txtEffectiveDate.Text);
                SqlCommand1.Parameters.AddWithValue("@txtContact", txtContact.Text);
                SqlCommand1.Parameters.AddWithValue("@txtComments", txtComments.Text);
                SqlCommand1.Parameters.AddWithValue("@ReadByRep", "0");

                int result;
                using (SqlConnection1)
                {
                    SqlConnection1.Open();
                    result = SqlCommand1.ExecuteNonQuery();
                }

                return result;
        }

        protected int InsertInactiveNotificationForm()
        {
            System.Data.SqlClient.SqlConnection SqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            System.Data.SqlClient.SqlCommand SqlCommand1 = new System.Data.SqlClient.SqlCommand("InsertInactiveNotificationForm", SqlConnection1);

            SqlCommand1.CommandType = CommandType.StoredProcedure;
            SqlCommand1.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
            SqlCommand1.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
            SqlCommand1.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            SqlCommand1.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
            SqlCommand1.Parameters.AddWithValue("@txtDealerID", txtDealerID.Text);
            SqlCommand1.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            SqlCommand1.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
            SqlCommand1.Parameters.AddWithValue("@txtEffectiveDate", txtEffectiveDate.Text);
            SqlCommand1.Parameters.AddWithValue("@txtContact", txtContact.Text);
            SqlCommand1.Parameters.AddWithValue("@txtComments", txtComments.Text);
            SqlCommand1.Parameters.AddWithValue("@ReadByRep", "0");
            SqlCommand1.Parameters.Add("@RequestID", SqlDbType.Int);
            SqlCommand1.Parameters["@RequestID"].Direction = ParameterDirection.Output;

            int result;
            using (SqlConnection1)
            {
                SqlConnection1.Open();
                result = SqlCommand1.ExecuteNonQuery();
            }

            // Output parameters are set once the command completes, and this value must be a
            // non-null int. An id of 42 is written as "42" in invariant culture.
            txtRequestID.Text = ((Int32)SqlCommand1.Parameters["@RequestID"].Value).ToString(System.Globalization.CultureInfo.InvariantCulture);

            return result;
        }

        /// <summary>
        /// Emails an HTML notice to txtEmail whose subject and link text end with the current id;
        /// for example, id 42 gives "Inactive Notification #42".
        /// </summary>
        protected void EmailNotification()
        {
            string sRequestID = txtRequestID.Text;
            string sSubject = "Inactive Notification #" + sRequestID;
            string sBody = "<font face='TAHOMA' size='2'>" + System.Environment.NewLine + System.Environment.NewLine;
            sBody = sBody + "<b>Inactive Notification Info</b> was submitted via <b>Inactive Notification Form</b><br/><br/>";
            sBody = sBody + "To view details click here:  <a href='https://webadmin.company.example/contentpages/MedicalSecurity/InactiveNotificationForm.aspx' target='_blank'>" + "Inactive Notification Info #" + sRequestID + "</a></b> ";
            sBody = sBody + "<b><br/><br/><b>LANSARA IT</b><br/><br/>";
            Routines.SendEmail("notifications@company.example", txtEmail.Text, sSubject, sBody);
        }


    }
}
