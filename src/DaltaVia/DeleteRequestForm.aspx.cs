/*
 * Lets a signed-in member list, create and edit delete requests for accounts tied to their
 * UtilityId, using a MultiView that switches between a results list and an entry form. SubmitFind
 * binds the list through a stored procedure filtered by the session member, while AddNew and
 * Modify fill the form with blank or stored values. Submit inserts when txtRequestID is "0" and
 * updates otherwise, then alerts, emails on success and returns to the list. Each handler relies
 * on the MemberInfo in Session["Member"].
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
using System.Data.SqlClient;
using AjaxControlToolkit;
using System.IO;
using System.Data.OleDb;

namespace DaltaVia
{
    namespace contentPages.Member.MedicalSecurity
    {
        public partial class ContentPagesMemberMedicalSecurityDeleteRequestForm : System.Web.UI.Page
        {
            protected void Page_Load(object sender, EventArgs e)
            {
                // Setup runs only on the first request; postbacks keep their view-state values.
                if (IsPostBack) return;
                txtRequestID.Text = "0";
                // Gives CompareValidator1 today's date as MM/dd/yyyy for its comparison value. It
                // is set only on first load and kept in view state, so a page left open past
                // midnight still compares against the earlier day.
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
            /// Blanks the form, fills the submitter name, email and dealer ID from the session
            /// member, and sets both the created and the effective date to today.
            /// </summary>
            protected void AddNew(object s, EventArgs e)
            {
                MemberInfo member = (MemberInfo)Session["Member"];
                txtAccountName.Text = "";
                txtAccountNo.Text = "";
                txtSubmittedBy.Text = member.LastName + ", " + member.FirstName;
                txtEmail.Text = member.EmailAddress;
                txtDealerID.Text = member.UtilityId;
                txtCreatedDate.Text = DateTime.Now.ToShortDateString(); ;
                txtEffectiveDate.Text = DateTime.Now.ToShortDateString(); ;
                txtContact.Text = "";
                txtComments.Text = "";
                // "0" makes the next Submit insert a new request.
                txtRequestID.Text = "0";
                txtReadByRep.Text = "0";
                MultiView.SetActiveView(AddNewView);
            }

            protected void Cancel(object s, EventArgs e)
            {
                SubmitFind();
            }
            /// <summary>
            /// Binds the list to the delete-request procedure with the member's UtilityId as a
            /// named parameter, clearing old parameters first so only one DealerID is ever sent.
            /// </summary>
            protected void SubmitFind()
            {
                MemberInfo member = (MemberInfo)Session["Member"];

                String sqlSelect = " exec GetDeleteRequestList @DealerID = @DealerID ";
                DataSource.SelectCommand = sqlSelect;
                DataSource.SelectParameters.Clear();
                DataSource.SelectParameters.Add("DealerID", member.UtilityId);


                // Drops any loaded record so a later Submit without Modify inserts.
                txtRequestID.Text = "0";
                MultiView.SetActiveView(ViewFindResults);
            }
            /// <summary>
            /// Requires valid input. It inserts or updates by txtRequestID and treats a row count
            /// above zero as success, which brings the alert and the email.
            /// </summary>
            protected void Submit(object s, EventArgs e)
            {
                if (this.Page.IsValid)
                {
                    if (txtRequestID.Text.Equals("0"))
                    {
                        if (InsertDeleteRequestForm() > 0)
                        {
                            Alert("addedSuccessfully", "DeleteRequest added successfully");
                            EmailNotification();

                        }
                        else
                        {
                            Alert("addedError", "DeleteRequest not added");
                        }
                    }
                    else
                    {
                        if (UpdateDeleteRequestForm() > 0)
                        {
                            Alert("UpdateSuccessfully", "DeleteRequest updated successfully");
                            EmailNotification();
                        }
                        else
                        {
                            Alert("UpdateError", "DeleteRequest not Updated");
                        }
                    }
                    // Returning to the list resets txtRequestID, so this must follow
                    // EmailNotification.
                    SubmitFind();
                }
            }
            /// <summary>
            /// Shows message in a browser alert on render; the type and key pair keeps the same
            /// block from being registered twice in one request.
            /// </summary>
            private void Alert(String name, String message)
            {
                String showAlert = "<script language=JavaScript>alert('" + message + "');</script>";
                ClientScript.RegisterClientScriptBlock(this.GetType(), name, showAlert);
            }

            /* 
            * MODIFY
            * Call stored procedure to GetDeleteRequestForm using parameter
            * @RequestID to retrieve DeleteRequestForm info 
            * 
            */
            protected void Modify(object s, EventArgs e)
            {
                // The request ID comes from the clicked button's CommandArgument.
                Button button = (Button)s;

                DataSet ds = new DataSet();
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
                SqlCommand sqlComm = new SqlCommand("GetDeleteRequestForm", conn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@RequestID", button.CommandArgument);

                SqlDataAdapter adapter = new SqlDataAdapter(sqlComm);
                // Fill manages the connection itself. At least one row must come back, since every
                // line below reads Rows[0].
                adapter.Fill(ds, "DeleteRequest");

                txtAccountName.Text = ds.Tables["DeleteRequest"].Rows[0]["txtAccountName"].ToString();
                txtAccountNo.Text = ds.Tables["DeleteRequest"].Rows[0]["txtAccountNo"].ToString();
                txtSubmittedBy.Text = ds.Tables["DeleteRequest"].Rows[0]["txtSubmittedBy"].ToString();
                txtEmail.Text = ds.Tables["DeleteRequest"].Rows[0]["txtEmail"].ToString();
                txtDealerID.Text = ds.Tables["DeleteRequest"].Rows[0]["txtDealerID"].ToString();
                txtCreatedDate.Text = ds.Tables["DeleteRequest"].Rows[0]["CreatedDate"].ToString();
                txtEffectiveDate.Text = ds.Tables["DeleteRequest"].Rows[0]["txtEffectiveDate"].ToString();
                txtContact.Text = ds.Tables["DeleteRequest"].Rows[0]["txtContact"].ToString();
                txtComments.Text = ds.Tables["DeleteRequest"].Rows[0]["txtComments"].ToString();
                // Keeping the stored ID here routes the next Submit to the update procedure.
                txtRequestID.Text = ds.Tables["DeleteRequest"].Rows[0]["RequestID"].ToString();
                txtReadByRep.Text = ds.Tables["DeleteRequest"].Rows[0]["ReadByRep"].ToString();

                MultiView.SetActiveView(AddNewView);
            }

            /// <summary>
            /// Writes the form to the update procedure keyed by txtRequestID, taking the dealer ID
            /// from the session and the client IP from REMOTE_ADDR, and always sending ReadByRep as
            /// "0". It returns the affected row count.
            /// </summary>
            protected int UpdateDeleteRequestForm()
            {
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
                SqlCommand sqlComm = new SqlCommand("UpdateDeleteRequestForm", conn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
                sqlComm.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
                sqlComm.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
                sqlComm.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
                sqlComm.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
                sqlComm.Parameters.AddWithValue("@txtDealerID", ((MemberInfo)Session["Member"]).UtilityId);
                sqlComm.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
                sqlComm.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
                sqlComm.Parameters.AddWithValue("@txtEffectiveDate", txtEffectiveDate.Text);
                sqlComm.Parameters.AddWithValue("@txtContact", txtContact.Text);
                sqlComm.Parameters.AddWithValue("@txtComments", txtComments.Text);
                sqlComm.Parameters.AddWithValue("@ReadByRep", "0");

                int ret;
                // Disposing through using closes the connection even if execution throws.
                using (conn)
                {
                    conn.Open();
                    ret = sqlComm.ExecuteNonQuery();
                }
                return ret;
            }

            protected int InsertDeleteRequestForm()
            {
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
                SqlCommand sqlComm = new SqlCommand("InsertDeleteRequestForm", conn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
                sqlComm.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
                sqlComm.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
                sqlComm.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
                sqlComm.Parameters.AddWithValue("@txtDealerID", txtDealerID.Text);
                sqlComm.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
                sqlComm.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
                sqlComm.Parameters.AddWithValue("@txtEffectiveDate", txtEffectiveDate.Text);
                sqlComm.Parameters.AddWithValue("@txtContact", txtContact.Text);
                sqlComm.Parameters.AddWithValue("@txtComments", txtComments.Text);
                sqlComm.Parameters.AddWithValue("@ReadByRep", "0");

                sqlComm.Parameters.Add("@RequestID", SqlDbType.Int); ;
                sqlComm.Parameters["@RequestID"].Direction = ParameterDirection.Output;

                int ret;
                using (conn)
                {
                    conn.Open();
                    ret = sqlComm.ExecuteNonQuery();
                }

                // For example, an output of 17 becomes "17" in txtRequestID, formatted with the
                // invariant culture. A DBNull output would make the cast throw.
                txtRequestID.Text = ((int)sqlComm.Parameters["@RequestID"].Value).ToString(System.Globalization.CultureInfo.InvariantCulture);

                return ret;
            }

            /// <summary>
            /// Emails a fixed central mailbox through Routines.SendEmail, using the form's email as
            /// the sender. The HTML body holds a link labelled with the request number from
            /// txtRequestID.
            /// </summary>
            protected void EmailNotification()
            {

                String emailToAddr = "";
                String emailFromAddr = ""; ;
                String emailSubject = "";
                String emailMessage = "";

                String RequestID = txtRequestID.Text;
                // With RequestID "17" the subject reads "Delete Request #17".
                emailSubject = "Delete Request #" + RequestID;
                emailMessage =
                   "<font face='TAHOMA' size='2'>" + Environment.NewLine
                  + Environment.NewLine
                  + "<b>Delete Request Info</b> was submitted via <b>Delete Request Form</b><br/><br/>"
                  + "To view details click here:  " + "<a href='https://webadmin.portal.example/contentpages/MedicalSecurity/DeleteRequestForm.aspx' target='_blank'>"
                  + "Delete Request Info #" + RequestID + "</a></b> "
                  + "<b><br/><br/><b>LANSARA IT</b><br/><br/>";

                emailToAddr = "centralstation@portal.example";
                emailFromAddr = txtEmail.Text;

                Routines.SendEmail(emailToAddr, emailFromAddr, emailSubject, emailMessage);

            }

        }
    }
}
