/*
 * Lists, creates and edits a member's medical notification requests, each with a variable-length
 * list of responders. On the first request, Page_Load sets the request id to the "0" sentinel,
 * stores a responder row count of 1 in ViewState, fills the state list and shows the results list.
 * AddNew and Modify fill the form view, and Submit either inserts or updates depending on that
 * sentinel, rewrites the responder rows and sends an email. Responder rows are dynamic controls
 * that exist only for the request that builds them. Every handler that needs them rebuilds them
 * from ViewState["ResponderRowsCount"] and reads the user's values straight from Request.Form.
 */
using AjaxControlToolkit;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace DaltaVia.contentPages.Member.MedicalSecurity
{
    public partial class ContentPagesMemberMedicalSecurityMedicalNotificationForm : System.Web.UI.Page
    {
        /// <summary>
        /// Starting responder row count, used on first load and by AddNew. Each request gets a new
        /// page instance, so the handlers reload this field from ViewState before they change it.
        /// </summary>
        private int _numResponderRows = 1;

        /// <summary>
        /// Does setup work only on the first GET. On postbacks the controls keep their posted
        /// values and the state list keeps its items from view state, so running the setup again
        /// would wipe the user's input.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // "0" is the sentinel Submit reads as "not yet saved", which sends the form to the
                // insert path instead of the update path.
                txtRequestID.Text = "0";
                // Set up for execution of compare validator for date entered vs current date.
                this.CompareValidator1.ValueToCompare = System.DateTime.Now.ToString("MM/dd/yyyy");


                // Seeds the row count that every responder-table rebuild reads. The add, delete
                // and checkbox handlers skip their rebuild when this entry is null, and
                // UpdateResponders casts it directly.
                this.ViewState["ResponderRowsCount"] = _numResponderRows;

                // Fills the state list only here. Because of the IsPostBack guard, its items must
                // survive later postbacks through view state.
                StatesDropDownListLoad();

                // Opens the page on the results list instead of the entry form.
                SubmitFind();
            }
        }


        /// <summary>
        /// Leaves the page for the forms list, dropping any unsaved input. Response.Redirect ends
        /// the current request.
        /// </summary>
        protected void Exit(Object s, EventArgs e)
        {
            Response.Redirect("~/contentpages/Member/MedicalSecurityForms.aspx#member");

        }


        /// <summary>
        /// Search button handler. Like the private overload below, it only re-runs SubmitFind.
        /// </summary>
        protected void Find(Object s, EventArgs e)
        {
            SubmitFind();
        }

        /// <summary>
        /// Parameterless overload with the same effect as the event handler.
        /// </summary>
        private void Find()
        {
            SubmitFind();
        }


        /// <summary>
        /// Resets every field for a brand-new request and pre-fills the identity fields from the
        /// session member. Session["Member"] must hold a MemberInfo; if it is null, reading
        /// UtilityId throws.
        /// </summary>
        protected void AddNew(Object s, EventArgs e)
        {
            // Populate form with defaults
            DaltaVia.Classes.MemberInfo Member = (DaltaVia.Classes.MemberInfo)Session["Member"];
            // This textbox value is what InsertMedicalNotificationForm later sends as
            // @txtDealerID.
            txtDealerID.Text = Member.UtilityId;
            // ToShortDateString follows the server's current culture, unlike the fixed MM/dd/yyyy
            // text given to the date validator in Page_Load.
            txtDate.Text = System.DateTime.Now.ToShortDateString();
            txtActiveDate.Text = System.DateTime.Now.ToShortDateString();
            txtEmail.Text = Member.EmailAddress;
            txtSubmittedBy.Text = Member.LastName + ", " + Member.FirstName;

            // A SelectedIndex of -1 clears the selection in a list control, so no radio option
            // starts out chosen.
            optUpdate.SelectedIndex = -1;
            txtAlarm.Text = "";
            txt800inUnit.Text = "";
            txtReferred.Text = "";
            // Same clearing for the membership list. Submit then sends an empty SelectedValue
            // unless the user picks one.
            txtElecMember.SelectedIndex = -1;
            txtName.Text = "";
            txtSpouseName.Text = "";
            txtAddress1.Text = "";
            txtAddress2.Text = "";
            txtCity.Text = "";
            txtCounty.Text = "";
            cboState.SelectedIndex = -1;
            txtZip.Text = "";
            txtPremisePhone.Text = "";
            txtPanelType.Text = "";
            txtPanelType.Text = "";
            // The option lists are cleared here. Their companion text boxes, such as txtAnimal,
            // are emptied on the lines that follow.
            optAnimal.SelectedIndex = -1;
            txtAnimal.Text = "";
            txtDirections.Text = "";
            optWill.SelectedIndex = -1;
            txtWill.Text = "";
            optEntry.SelectedIndex = -1;
            txtEntry.Text = "";
            optMonitoring.SelectedIndex = -1;
            txtMedLoc.Text = "";
            txtMedHist.Text = "";
            txtAmbCity.Text = "";
            txtAmbCounty.Text = "";
            txtAmbPhone.Text = "";
            txtPolCity.Text = "";
            txtPolCounty.Text = "";
            txtPolPhone.Text = "";
            txtFireCity.Text = "";
            txtFireCounty.Text = "";
            txtFirePhone.Text = "";
            // Cleared like the other lists. Modify sets it only when the stored value is not
            // empty.
            optLTTService.SelectedIndex = -1;

            // Sets the sentinel back to "0" so the next Submit inserts a new row instead of
            // updating whichever request was opened last.
            txtRequestID.Text = "0";
            // ReadByRep is always sent as "0" from this page, both on insert and on update.
            txtReadByRep.Text = "0";

            // Birth date starts as today's date in the same culture format as the other date
            // fields.
            txtBirthDate.Text = System.DateTime.Now.ToShortDateString();

            // load the responder table
            LoadResponderTable(_numResponderRows, false);

            // disable the confirmation checkbox.
            chkLegal.Checked = false;
            btnSubmit.Enabled = false;

            // Switches the MultiView to the entry form. The results view stops rendering.
            MultiView.SetActiveView(AddNewView);
        }


        /// <summary>
        /// Throws away the edits and returns to the list; nothing is written to the database.
        /// </summary>
        protected void Cancel(Object s, EventArgs e)
        {
            SubmitFind();
        }


        /// <summary>
        /// Points the list's data source at the member's requests, resets the id fields and shows
        /// the results view. The grid bound to DataSource then reads through this select when it
        /// binds.
        /// </summary>
        protected void SubmitFind()
        {

            DaltaVia.Classes.MemberInfo Member = (DaltaVia.Classes.MemberInfo)Session["Member"];

            // Clears the parameters first so repeated calls in one page life do not add a second
            // DealerID parameter.
            DataSource.SelectParameters.Clear();
            DataSource.SelectParameters.Add("DealerID", Member.UtilityId);
            // Runs the stored procedure through command text. @DealerID is bound from the
            // SelectParameters entry added above, not pasted into the string.
            DataSource.SelectCommand = " exec GetMedicalNotificationList @DealerID = @DealerID ";

            // Resetting here means that after any save or cancel, a later Submit starts as an
            // insert again.
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";
            
            MultiView.SetActiveView(ViewFindResults);
        }


        // Submit e-MRO
        protected void Submit(Object s, EventArgs e)
        {
            // Page.IsValid includes OnServerValidation, which is false while chkLegal is
            // unchecked. No save happens without that confirmation, even if the button was enabled
            // on the client.
            if (Page.IsValid)
            {

                // Only AddNew, SubmitFind and Page_Load set "0". Modify puts the stored RequestID
                // here, which selects the update path.
                if (txtRequestID.Text.Equals("0"))
                {
                    // Success means ExecuteNonQuery reported more than zero rows. That count comes
                    // from whatever the procedure reports, so a reported -1 or 0 takes the error
                    // branch even if data was written.
                    if (InsertMedicalNotificationForm() > 0)
                    {
                        Alert("addedSuccessfully", "MedicalNotification added successfully");
                        // Sent after the insert, which has already written the new id into
                        // txtRequestID. The email therefore shows the real request number, for
                        // example "#57" rather than "#0".
                        EmailNotification();
                    }
                    else
                    {
                        Alert("addedError", "MedicalNotification not added");
                    }
                }
                else
                {
                    // Update path. Its responder rows are rewritten only when the main row update
                    // reports affected rows.
                    if (UpdateMedicalNotificationForm() > 0)
                    {
                        Alert("UpdateSuccessfully", "MedicalNotification updated successfully");
                        EmailNotification();
                    }
                    else
                    {
                        Alert("UpdateError", "MedicalNotification not Updated");
                    }
                }

                // Runs whether the save succeeded or failed. It returns to the list and resets the
                // id to "0", so a failed edit is not kept open.
                SubmitFind();
            }
        }

        // Sends JavaScript alerts to client output window
        private void Alert(string name, string message)
        {
            string script = "<script language=JavaScript>alert('" + message + "');</script>";
            ClientScript.RegisterClientScriptBlock(GetType(), name, script);
        }

        /// <summary>
        /// Opens one saved request for editing. The clicked button's CommandArgument carries its
        /// RequestID, which GetMedicalNotificationForm uses to return the row. The row's columns
        /// are copied into the controls, and the responders are then rebuilt from the database. If
        /// the procedure returns no row, Rows[0] throws.
        /// </summary>
        protected void Modify(Object s, EventArgs e)
        {
            Button b = (Button)s;

            //make dataset
            DataSet ds = new DataSet();

            //make connection

            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());

            //make command
            SqlCommand sqlarm = new SqlCommand("GetMedicalNotificationForm", conn);
            // SqlDataAdapter.Fill opens the closed connection itself and closes it again
            // afterwards, so this method never calls Open.
            sqlarm.CommandType = CommandType.StoredProcedure;
            // The CommandArgument string is passed as is. AddWithValue therefore sends it as a
            // string parameter.
            sqlarm.Parameters.AddWithValue("@RequestID", b.CommandArgument); ;

            //make adapter
            SqlDataAdapter custom_adapter = new SqlDataAdapter(sqlarm);

            //fill dataset
            custom_adapter.Fill(ds, "MedicalNotification");

            // fill the controls
            txtComments.Text = ds.Tables["MedicalNotification"].Rows[0]["txtComments"].ToString();
            // The dealer id comes from the stored row here. An update later takes @txtDealerID
            // from the session member instead of this box.
            txtDealerID.Text = ds.Tables["MedicalNotification"].Rows[0]["txtDealerID"].ToString();
            txtDate.Text = ds.Tables["MedicalNotification"].Rows[0]["txtDate"].ToString();
            txtEmail.Text = ds.Tables["MedicalNotification"].Rows[0]["txtEmail"].ToString();
            txtSubmittedBy.Text = ds.Tables["MedicalNotification"].Rows[0]["txtSubmittedBy"].ToString();

            // Assigning a SelectedValue that is not among the list's items throws. Unlike the
            // guarded option lists below, this one assumes the stored value is always a valid
            // option.
            optUpdate.SelectedValue = ds.Tables["MedicalNotification"].Rows[0]["optUpdate"].ToString();
            txtActiveDate.Text = ds.Tables["MedicalNotification"].Rows[0]["txtActiveDate"].ToString();
            txtAlarm.Text = ds.Tables["MedicalNotification"].Rows[0]["txtAlarm"].ToString();
            txt800inUnit.Text = ds.Tables["MedicalNotification"].Rows[0]["txt800inUnit"].ToString();
            txtReferred.Text = ds.Tables["MedicalNotification"].Rows[0]["txtReferred"].ToString();
            // The empty-string check leaves the list unselected when the column is blank or NULL.
            // An empty value would not match any item and would throw on assignment.
            if (ds.Tables["MedicalNotification"].Rows[0]["txtElecMember"].ToString() != "")
            {
                txtElecMember.SelectedValue = ds.Tables["MedicalNotification"].Rows[0]["txtElecMember"].ToString();
            }
            txtName.Text = ds.Tables["MedicalNotification"].Rows[0]["txtName"].ToString();
            txtSpouseName.Text = ds.Tables["MedicalNotification"].Rows[0]["txtSpouseName"].ToString();
            txtAddress1.Text = ds.Tables["MedicalNotification"].Rows[0]["txtAddress1"].ToString();
            txtAddress2.Text = ds.Tables["MedicalNotification"].Rows[0]["txtAddress2"].ToString();
            txtBirthDate.Text = ds.Tables["MedicalNotification"].Rows[0]["txtBirthDate"].ToString();
            txtCity.Text = ds.Tables["MedicalNotification"].Rows[0]["txtCity"].ToString();
            txtCounty.Text = ds.Tables["MedicalNotification"].Rows[0]["txtCounty"].ToString();
            // The state must be one of the items loaded by StatesDropDownListLoad on the first
            // request, or this assignment throws.
            cboState.SelectedValue = ds.Tables["MedicalNotification"].Rows[0]["cboState"].ToString();
            txtZip.Text = ds.Tables["MedicalNotification"].Rows[0]["txtZip"].ToString();
            txtPremisePhone.Text = ds.Tables["MedicalNotification"].Rows[0]["txtPremisePhone"].ToString();
            txtPanelType.Text = ds.Tables["MedicalNotification"].Rows[0]["txtPanelType"].ToString();
            txtPanelType.Text = ds.Tables["MedicalNotification"].Rows[0]["txtPanelType"].ToString();
            // Same guard as txtElecMember: a blank stored choice leaves the radio list with no
            // selection.
            if (ds.Tables["MedicalNotification"].Rows[0]["optAnimal"].ToString() != "")
            {
                optAnimal.SelectedValue = ds.Tables["MedicalNotification"].Rows[0]["optAnimal"].ToString();
            }
            txtAnimal.Text = ds.Tables["MedicalNotification"].Rows[0]["txtAnimal"].ToString();
            txtDirections.Text = ds.Tables["MedicalNotification"].Rows[0]["txtDirections"].ToString();
            // Guarded for blank values in the same way.
            if (ds.Tables["MedicalNotification"].Rows[0]["optWill"].ToString() != "")
            {
                optWill.SelectedValue = ds.Tables["MedicalNotification"].Rows[0]["optWill"].ToString();
            }
            txtWill.Text = ds.Tables["MedicalNotification"].Rows[0]["txtWill"].ToString();
            if (ds.Tables["MedicalNotification"].Rows[0]["optEntry"].ToString() != "")
            {
                optEntry.SelectedValue = ds.Tables["MedicalNotification"].Rows[0]["optEntry"].ToString();
            }
            txtEntry.Text = ds.Tables["MedicalNotification"].Rows[0]["txtEntry"].ToString();
            // Guarded for blank values in the same way.
            if (ds.Tables["MedicalNotification"].Rows[0]["optMonitoring"].ToString() != "")
            {
                optMonitoring.SelectedValue = ds.Tables["MedicalNotification"].Rows[0]["optMonitoring"].ToString();
            }
            txtMedLoc.Text = ds.Tables["MedicalNotification"].Rows[0]["txtMedLoc"].ToString();
            txtMedHist.Text = ds.Tables["MedicalNotification"].Rows[0]["txtMedHist"].ToString();
            txtAmbCity.Text = ds.Tables["MedicalNotification"].Rows[0]["txtAmbCity"].ToString();
            txtAmbCounty.Text = ds.Tables["MedicalNotification"].Rows[0]["txtAmbCounty"].ToString();
            txtAmbPhone.Text = ds.Tables["MedicalNotification"].Rows[0]["txtAmbPhone"].ToString();
            txtPolCity.Text = ds.Tables["MedicalNotification"].Rows[0]["txtPolCity"].ToString();
            txtPolCounty.Text = ds.Tables["MedicalNotification"].Rows[0]["txtPolCounty"].ToString();
            txtPolPhone.Text = ds.Tables["MedicalNotification"].Rows[0]["txtPolPhone"].ToString();
            txtFireCity.Text = ds.Tables["MedicalNotification"].Rows[0]["txtFireCity"].ToString();
            txtFireCounty.Text = ds.Tables["MedicalNotification"].Rows[0]["txtFireCounty"].ToString();
            txtFirePhone.Text = ds.Tables["MedicalNotification"].Rows[0]["txtFirePhone"].ToString();

            // disable the confirmation checkbox.
            chkLegal.Checked = false;
            btnSubmit.Enabled = false;

            // Guarded for blank values in the same way as the other option lists.
            if (ds.Tables["MedicalNotification"].Rows[0]["optLTTService"].ToString() != "")
            {
                optLTTService.SelectedValue = ds.Tables["MedicalNotification"].Rows[0]["optLTTService"].ToString();
            }
     
            // A non-"0" id makes Submit choose UpdateMedicalNotificationForm. It is also the key
            // for the responder reload on the next line.
            txtRequestID.Text = ds.Tables["MedicalNotification"].Rows[0]["RequestID"].ToString();
            // Whatever the stored row held, an update from this page sends ReadByRep as "0".
            txtReadByRep.Text = "0";

            // load the responder table
            LoadResponderData();

            // Shows the entry form, now filled with the stored request.
            MultiView.SetActiveView(AddNewView);
        }

        // Update Medical Notification Form

        protected int UpdateMedicalNotificationForm()
        {

            //make connection

            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());

            //make command

            SqlCommand sqlarm = new SqlCommand("UpdateMedicalNotificationForm", conn);
            sqlarm.CommandType = CommandType.StoredProcedure;
            sqlarm.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            sqlarm.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
            // The dealer id comes from the session member rather than from txtDealerID, so it does
            // not depend on what the form posted.
            sqlarm.Parameters.AddWithValue("@txtDealerID", ((DaltaVia.Classes.MemberInfo)Session["Member"]).UtilityId);
            // REMOTE_ADDR is the address of the client connection as seen by the server.
            sqlarm.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            sqlarm.Parameters.AddWithValue("@txtDate", txtDate.Text);
            sqlarm.Parameters.AddWithValue("@txtComments", txtComments.Text);
            // Always "0" here, because Modify resets it before showing the form.
            sqlarm.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);
            // The string from the textbox identifies the row to update. It cannot be "0" on this
            // path, because Submit checks that first.
            sqlarm.Parameters.AddWithValue("@RequestID", txtRequestID.Text);

            sqlarm.Parameters.AddWithValue("@optUpdate", optUpdate.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtActiveDate", txtActiveDate.Text);
            sqlarm.Parameters.AddWithValue("@txtAlarm", txtAlarm.Text);
            sqlarm.Parameters.AddWithValue("@txt800inUnit", txt800inUnit.Text);
            sqlarm.Parameters.AddWithValue("@txtReferred", txtReferred.Text);
            sqlarm.Parameters.AddWithValue("@txtElecMember", txtElecMember.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtName", txtName.Text);
            sqlarm.Parameters.AddWithValue("@txtSpouseName", txtSpouseName.Text);
            sqlarm.Parameters.AddWithValue("@txtAddress1", txtAddress1.Text);
            sqlarm.Parameters.AddWithValue("@txtAddress2", txtAddress2.Text);
            sqlarm.Parameters.AddWithValue("@txtCity", txtCity.Text);
            sqlarm.Parameters.AddWithValue("@txtCounty", txtCounty.Text);
            sqlarm.Parameters.AddWithValue("@cboState", cboState.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtZip", txtZip.Text);
            sqlarm.Parameters.AddWithValue("@txtPremisePhone", txtPremisePhone.Text);
            sqlarm.Parameters.AddWithValue("@txtPanelType", txtPanelType.Text);
            sqlarm.Parameters.AddWithValue("@txtBirthDate", txtBirthDate.Text);
            sqlarm.Parameters.AddWithValue("@optAnimal", optAnimal.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtAnimal", txtAnimal.Text);
            sqlarm.Parameters.AddWithValue("@txtDirections", txtDirections.Text);
            sqlarm.Parameters.AddWithValue("@optWill", optWill.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtWill", txtWill.Text);
            sqlarm.Parameters.AddWithValue("@optEntry", optEntry.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtEntry", txtEntry.Text);
            sqlarm.Parameters.AddWithValue("@optMonitoring", optMonitoring.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtMedLoc", txtMedLoc.Text);
            sqlarm.Parameters.AddWithValue("@txtMedHist", txtMedHist.Text);
            sqlarm.Parameters.AddWithValue("@txtAmbCity", txtAmbCity.Text);
            sqlarm.Parameters.AddWithValue("@txtAmbCounty", txtAmbCounty.Text);
            sqlarm.Parameters.AddWithValue("@txtAmbPhone", txtAmbPhone.Text);
            sqlarm.Parameters.AddWithValue("@txtPolCity", txtPolCity.Text);
            sqlarm.Parameters.AddWithValue("@txtPolCounty", txtPolCounty.Text);
            sqlarm.Parameters.AddWithValue("@txtPolPhone", txtPolPhone.Text);
            sqlarm.Parameters.AddWithValue("@txtFireCity", txtFireCity.Text);
            sqlarm.Parameters.AddWithValue("@txtFireCounty", txtFireCounty.Text);
            sqlarm.Parameters.AddWithValue("@txtFirePhone", txtFirePhone.Text);
            // Sent as a bit. Because of the validator, it is always true by the time this runs.
            sqlarm.Parameters.AddWithValue("@chkLegal", chkLegal.Checked);
            sqlarm.Parameters.AddWithValue("@optLTTService", optLTTService.SelectedValue);

            //open connection
            int rowsAffected;
            // The using block disposes and closes the connection even if ExecuteNonQuery throws.
            // The exception then travels up through Submit with no handler on this page.
            using (conn)
            {
                conn.Open();

                //execute command
                rowsAffected = sqlarm.ExecuteNonQuery();
            }

            // The child rows change with a request of the member's own.
            if (rowsAffected > 0)
                UpdateResponders();
            // Returning the count lets Submit choose the success or error alert.
            return rowsAffected;
        }

        // Insert Medical Notification Form

        protected int InsertMedicalNotificationForm()
        {

            //make connection
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());

            //make command
            SqlCommand sqlarm = new SqlCommand("InsertMedicalNotificationForm", conn);
            sqlarm.CommandType = CommandType.StoredProcedure;
            sqlarm.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            sqlarm.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
            // Unlike the update, the insert takes the dealer id from the textbox that AddNew
            // filled from the session member.
            sqlarm.Parameters.AddWithValue("@txtDealerID", txtDealerID.Text);
            sqlarm.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            sqlarm.Parameters.AddWithValue("@txtDate", txtDate.Text);
            sqlarm.Parameters.AddWithValue("@txtComments", txtComments.Text);
            sqlarm.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);

            sqlarm.Parameters.AddWithValue("@optUpdate", optUpdate.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtActiveDate", txtActiveDate.Text);
            sqlarm.Parameters.AddWithValue("@txtAlarm", txtAlarm.Text);
            sqlarm.Parameters.AddWithValue("@txt800inUnit", txt800inUnit.Text);
            sqlarm.Parameters.AddWithValue("@txtReferred", txtReferred.Text);
            sqlarm.Parameters.AddWithValue("@txtElecMember", txtElecMember.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtName", txtName.Text);
            sqlarm.Parameters.AddWithValue("@txtSpouseName", txtSpouseName.Text);
            sqlarm.Parameters.AddWithValue("@txtAddress1", txtAddress1.Text);
            sqlarm.Parameters.AddWithValue("@txtAddress2", txtAddress2.Text);
            sqlarm.Parameters.AddWithValue("@txtCity", txtCity.Text);
            sqlarm.Parameters.AddWithValue("@txtCounty", txtCounty.Text);
            sqlarm.Parameters.AddWithValue("@cboState", cboState.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtZip", txtZip.Text);
            sqlarm.Parameters.AddWithValue("@txtPremisePhone", txtPremisePhone.Text);
            sqlarm.Parameters.AddWithValue("@txtPanelType", txtPanelType.Text);
            sqlarm.Parameters.AddWithValue("@txtBirthDate", txtBirthDate.Text);
            sqlarm.Parameters.AddWithValue("@optAnimal", optAnimal.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtAnimal", txtAnimal.Text);
            sqlarm.Parameters.AddWithValue("@txtDirections", txtDirections.Text);
            sqlarm.Parameters.AddWithValue("@optWill", optWill.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtWill", txtWill.Text);
            sqlarm.Parameters.AddWithValue("@optEntry", optEntry.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtEntry", txtEntry.Text);
            sqlarm.Parameters.AddWithValue("@optMonitoring", optMonitoring.SelectedValue);
            sqlarm.Parameters.AddWithValue("@txtMedLoc", txtMedLoc.Text);
            sqlarm.Parameters.AddWithValue("@txtMedHist", txtMedHist.Text);
            sqlarm.Parameters.AddWithValue("@txtAmbCity", txtAmbCity.Text);
            sqlarm.Parameters.AddWithValue("@txtAmbCounty", txtAmbCounty.Text);
            sqlarm.Parameters.AddWithValue("@txtAmbPhone", txtAmbPhone.Text);
            sqlarm.Parameters.AddWithValue("@txtPolCity", txtPolCity.Text);
            sqlarm.Parameters.AddWithValue("@txtPolCounty", txtPolCounty.Text);
            sqlarm.Parameters.AddWithValue("@txtPolPhone", txtPolPhone.Text);
            sqlarm.Parameters.AddWithValue("@txtFireCity", txtFireCity.Text);
            sqlarm.Parameters.AddWithValue("@txtFireCounty", txtFireCounty.Text);
            sqlarm.Parameters.AddWithValue("@txtFirePhone", txtFirePhone.Text);
            sqlarm.Parameters.AddWithValue("@chkLegal", chkLegal.Checked);
            sqlarm.Parameters.AddWithValue("@optLTTService", optLTTService.SelectedValue);

            // Get the RequestID
            sqlarm.Parameters.Add("@RequestID", SqlDbType.Int);
            // Output direction means the procedure sets this value. It can only be read after
            // ExecuteNonQuery has run.
            sqlarm.Parameters["@RequestID"].Direction = ParameterDirection.Output;


            //open connection
            int rowsAffected;
            using (conn)
            {
                conn.Open();
                //execute command
                rowsAffected = sqlarm.ExecuteNonQuery();
            }


            // get back the request ID
            txtRequestID.Text = ((int)sqlarm.Parameters["@RequestID"].Value).ToString(System.Globalization.CultureInfo.InvariantCulture);

            // The order matters: UpdateResponders keys every delete and insert on txtRequestID, so
            // the new id must be copied in first. Invariant culture gives plain digits, such as
            // "57", for that key and for the email subject.
            UpdateResponders();
            return rowsAffected;
        }



        /// <summary>
        /// Replaces the stored responders for the current RequestID with the rows on screen. It
        /// deletes them all, rebuilds the dynamic table, then inserts one row per responder. The
        /// steps are separate commands with no transaction around them, so a failure partway
        /// through leaves the deletes in place. Values come from Request.Form because controls
        /// created during the click handler never receive posted data.
        /// </summary>
        private void UpdateResponders()
        {

            // Make the connection.
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());

            ////////////////////////////////////
            // First delete any existing responders for this RequestID

            SqlCommand sqlDeleteResponders = new SqlCommand("DeleteMedicalNotificationResponder", conn);
            // The key is whatever txtRequestID holds at this point: the fresh output id on insert,
            // or the edited id on update.
            sqlDeleteResponders.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            sqlDeleteResponders.CommandType = CommandType.StoredProcedure;
            // The same connection object is opened and closed around each command and reused for
            // every responder insert below.
            conn.Open();
            sqlDeleteResponders.ExecuteNonQuery();
            conn.Close();

            // Dynamic controls are not recreated if the table is not rebuilt ... that needs to happen now before the re-save
            int numRows = (int)ViewState["ResponderRowsCount"];
            // Rebuilding gives the controls the same IDs, and so the same UniqueIDs, as the ones
            // the browser posted, which is how the Request.Form lookups below find their values.
            // Passing save as true skips SetPreviousResponderData, because values are read
            // straight from the post here.
            LoadResponderTable(numRows, true);

            ////////////////////////////////////
            // Now re-save the responders
            for (int i = 0; i < numRows; i++)
            {
                // Retrieve the controls from the HTML table
                Label label = (Label)FindControlRecursive(Master, "txtRespNum" + i.ToString());

                // The table was just rebuilt with numRows rows, so each label is found. The null
                // check only skips an index that was not built.
                if (label != null)
                {
                    // Save data for this responder

                    // Make the command.
                    SqlCommand sqlUpdateResponder = new SqlCommand("InsertMedicalNotificationResponder", conn);
                    sqlUpdateResponder.CommandType = CommandType.StoredProcedure;

                    sqlUpdateResponder.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
                    // The 0-based row index is stored as a 1-based number. For example, the third
                    // row (i = 2) is saved as responder 3.
                    sqlUpdateResponder.Parameters.AddWithValue("@txtRespNum", i + 1); // increment from 0 to 1 index

                    TextBox textBoxName = (TextBox)FindControlRecursive(Master, "txtRespName" + i.ToString());
                    // The value comes from the post by the control's UniqueID, not from its Text,
                    // because the freshly built box holds no posted data.
                    sqlUpdateResponder.Parameters.AddWithValue("@txtRespName", Request.Form[textBoxName.UniqueID]);

                    TextBox textBoxHome = (TextBox)FindControlRecursive(Master, "txtHomeNum" + i.ToString());
                    sqlUpdateResponder.Parameters.AddWithValue("@txtHomeNum", Request.Form[textBoxHome.UniqueID]);

                    TextBox textBoxMobile = (TextBox)FindControlRecursive(Master, "txtMobileNum" + i.ToString());
                    sqlUpdateResponder.Parameters.AddWithValue("@txtMobileNum", Request.Form[textBoxMobile.UniqueID]);

                    TextBox textBoxBusiness = (TextBox)FindControlRecursive(Master, "txtBusinessNum" + i.ToString());
                    sqlUpdateResponder.Parameters.AddWithValue("@txtBusinessNum", Request.Form[textBoxBusiness.UniqueID]);

                    CheckBox myChkBoxKeys = (CheckBox)FindControlRecursive(Master, "chkKeys" + i.ToString());
                    // Browsers leave an unchecked checkbox out of the post and send "on" for a
                    // checked one without its own value. A missing key therefore saves as false.
                    sqlUpdateResponder.Parameters.AddWithValue("@chkKeys", ((Request.Form[myChkBoxKeys.UniqueID] != null) && (Request.Form[myChkBoxKeys.UniqueID] == "on")));

                    TextBox textBoxRelationship = (TextBox)FindControlRecursive(Master, "txtRelationship" + i.ToString());
                    sqlUpdateResponder.Parameters.AddWithValue("@txtRelationship", Request.Form[textBoxRelationship.UniqueID]);

                    TextBox textBoxETA = (TextBox)FindControlRecursive(Master, "txtETA" + i.ToString());
                    sqlUpdateResponder.Parameters.AddWithValue("@txtETA", Request.Form[textBoxETA.UniqueID]);

                    // Open the connection.
                    conn.Open();
                    // Each responder is a separate open, execute and close on the shared
                    // connection. With three rows, that is three round trips after the delete.
                    sqlUpdateResponder.ExecuteNonQuery();
                    conn.Close();
                }
            }
        }


        /// <summary>
        /// Appends rowsCount new rows of eight controls to ResponderTable, with IDs that end in the
        /// row index, for example txtRespName0..txtRespName2 for three rows. When save is false, it
        /// refills them from the post. It always updates the delete button and the stored count.
        /// Because IDs depend only on the index, lowering the count simply drops the
        /// highest-numbered rows.
        /// </summary>
        protected void LoadResponderTable(int rowsCount, bool save)
        {

            for (int currentRow = 0; currentRow < rowsCount; currentRow++)
            {
                // Create a new row and set its attributes.
                TableRow row = new TableRow();

                // Create a new cell and add it to the row, with controls
                // appropriate to the location.
                TableCell tcRespNum = new TableCell();
                Label labelRespNum = new Label();
                labelRespNum.ID = "txtRespNum" + currentRow.ToString();
                labelRespNum.EnableViewState = true;
                // The visible number is 1-based, matching the number UpdateResponders saves.
                labelRespNum.Text = Convert.ToString(currentRow + 1);
                tcRespNum.Controls.Add(labelRespNum);
                row.Cells.Add(tcRespNum);

                TableCell tcRespName = new TableCell();
                TextBox textBoxRespName = new TextBox();
                textBoxRespName.ID = "txtRespName" + currentRow.ToString();
                textBoxRespName.EnableViewState = true;
                textBoxRespName.Text = "";
                textBoxRespName.Width = Unit.Pixel(125);
                // MaxLength only renders the maxlength attribute for the browser. The server does
                // not trim values that are longer.
                textBoxRespName.MaxLength = 30;
                tcRespName.Controls.Add(textBoxRespName);
                row.Cells.Add(tcRespName);

                TableCell tcHomeNum = new TableCell();
                TextBox textBoxHomeNum = new TextBox();
                textBoxHomeNum.ID = "txtHomeNum" + currentRow.ToString();
                textBoxHomeNum.EnableViewState = true;
                textBoxHomeNum.Text = "";
                textBoxHomeNum.Width = Unit.Pixel(100);
                textBoxHomeNum.MaxLength = 15;
                tcHomeNum.Controls.Add(textBoxHomeNum);
                row.Cells.Add(tcHomeNum);

                TableCell tcMobileNum = new TableCell();
                TextBox textBoxMobileNum = new TextBox();
                textBoxMobileNum.ID = "txtMobileNum" + currentRow.ToString();
                textBoxMobileNum.EnableViewState = true;
                textBoxMobileNum.Text = "";
                textBoxMobileNum.Width = Unit.Pixel(100);
                textBoxMobileNum.MaxLength = 15;
                tcMobileNum.Controls.Add(textBoxMobileNum);
                row.Cells.Add(tcMobileNum);

                TableCell tcBusinessNum = new TableCell();
                TextBox textBoxBusinessNum = new TextBox();
                textBoxBusinessNum.ID = "txtBusinessNum" + currentRow.ToString();
                textBoxBusinessNum.EnableViewState = true;
                textBoxBusinessNum.Text = "";
                textBoxBusinessNum.Width = Unit.Pixel(100);
                textBoxBusinessNum.MaxLength = 15;
                tcBusinessNum.Controls.Add(textBoxBusinessNum);
                row.Cells.Add(tcBusinessNum);

                TableCell tcKeys = new TableCell();
                CheckBox checkBoxKeys = new CheckBox();
                checkBoxKeys.ID = "chkKeys" + currentRow.ToString();
                checkBoxKeys.EnableViewState = true;
                // New boxes start unchecked. When save is false, SetPreviousResponderData then
                // applies the posted state.
                checkBoxKeys.Checked = false;
                tcKeys.Controls.Add(checkBoxKeys);
                row.Cells.Add(tcKeys);

                TableCell tcRelationship = new TableCell();
                TextBox textBoxRelationship = new TextBox();
                textBoxRelationship.ID = "txtRelationship" + currentRow.ToString();
                textBoxRelationship.EnableViewState = true;
                textBoxRelationship.Text = "";
                textBoxRelationship.Width = Unit.Pixel(100);
                textBoxRelationship.MaxLength = 12;
                tcRelationship.Controls.Add(textBoxRelationship);
                row.Cells.Add(tcRelationship);

                TableCell tcETA = new TableCell();
                TextBox textBoxETA = new TextBox();
                textBoxETA.ID = "txtETA" + currentRow.ToString();
                textBoxETA.EnableViewState = true;
                textBoxETA.Text = "";
                textBoxETA.Width = Unit.Pixel(75);
                textBoxETA.MaxLength = 12;
                tcETA.Controls.Add(textBoxETA);
                row.Cells.Add(tcETA);

                // Add the row to the table.
                ResponderTable.Rows.Add(row);

            }

            // With save false, the values the user typed are copied into the rebuilt rows so they
            // survive the postback. Example: two rows posted and Add clicked gives three rows;
            // rows 0 and 1 get their posted text, and row 2 has nothing posted, so it stays empty.
            if (!save)
            {
                // under normal conditions save the responder details if changing the # of rows
                SetPreviousResponderData(rowsCount);
            }


            // The delete button shows only with two or more rows. The interface therefore never
            // lowers the count below 1; for example, two rows show it and one row hides it.
            if (rowsCount > 1)
            {
                DeleteResponderButton.Visible = true;
            }
            else
            {
                DeleteResponderButton.Visible = false;
            }

            // Keep track of the current number of rows.
            ViewState["ResponderRowsCount"] = rowsCount;

        }

        /// <summary>
        /// Builds the responder table from the rows GetMedicalNotificationResponder returns for
        /// txtRequestID, using the same layout and IDs as LoadResponderTable. It sets the stored
        /// count to the number of rows returned. If there are no rows, nothing is built and the
        /// count becomes 0.
        /// </summary>
        private void LoadResponderData()
        {
            //make dataset
            DataSet ds = new DataSet();

            //make connection
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());

            //make command
            SqlCommand sqlarm = new SqlCommand("GetMedicalNotificationResponder", conn);
            sqlarm.CommandType = CommandType.StoredProcedure;
            sqlarm.Parameters.AddWithValue("@RequestID", txtRequestID.Text);

            //make adapter
            SqlDataAdapter custom_adapter = new SqlDataAdapter(sqlarm);

            //fill dataset
            custom_adapter.Fill(ds, "MedicalNotificationResponder");

            // The number of database rows decides both how many table rows are built and the count
            // saved in ViewState.
            int numRows = ds.Tables["MedicalNotificationResponder"].Rows.Count;

            for (int currentRow = 0; currentRow < numRows; currentRow++)
            {

                // Create a new row and set its attributes.
                TableRow row = new TableRow();

                // Create a new cell and add it to the row, with controls
                // appropriate to the location.
                TableCell tcRespNum = new TableCell();
                Label labelRespNum = new Label();
                labelRespNum.ID = "txtRespNum" + currentRow.ToString();
                labelRespNum.EnableViewState = true;
                labelRespNum.Text = Convert.ToString(currentRow + 1);
                tcRespNum.Controls.Add(labelRespNum);
                row.Cells.Add(tcRespNum);

                TableCell tcRespName = new TableCell();
                TextBox textBoxRespName = new TextBox();
                textBoxRespName.ID = "txtRespName" + currentRow.ToString();
                textBoxRespName.EnableViewState = true;
                textBoxRespName.Text = ds.Tables["MedicalNotificationResponder"].Rows[currentRow]["txtRespName"].ToString();
                textBoxRespName.Width = Unit.Pixel(125);
                textBoxRespName.MaxLength = 30;
                tcRespName.Controls.Add(textBoxRespName);
                row.Cells.Add(tcRespName);

                TableCell tcHomeNum = new TableCell();
                TextBox textBoxHomeNum = new TextBox();
                textBoxHomeNum.ID = "txtHomeNum" + currentRow.ToString();
                textBoxHomeNum.EnableViewState = true;
                textBoxHomeNum.Text = ds.Tables["MedicalNotificationResponder"].Rows[currentRow]["txtHomeNum"].ToString(); 
                textBoxHomeNum.Width = Unit.Pixel(100);
                textBoxHomeNum.MaxLength = 15;
                tcHomeNum.Controls.Add(textBoxHomeNum);
                row.Cells.Add(tcHomeNum);

                TableCell tcMobileNum = new TableCell();
                TextBox textBoxMobileNum = new TextBox();
                textBoxMobileNum.ID = "txtMobileNum" + currentRow.ToString();
                textBoxMobileNum.EnableViewState = true;
                textBoxMobileNum.Text = ds.Tables["MedicalNotificationResponder"].Rows[currentRow]["txtMobileNum"].ToString();
                textBoxMobileNum.Width = Unit.Pixel(100);
                textBoxMobileNum.MaxLength = 15;
                tcMobileNum.Controls.Add(textBoxMobileNum);
                row.Cells.Add(tcMobileNum);

                TableCell tcBusinessNum = new TableCell();
                TextBox textBoxBusinessNum = new TextBox();
                textBoxBusinessNum.ID = "txtBusinessNum" + currentRow.ToString();
                textBoxBusinessNum.EnableViewState = true;
                textBoxBusinessNum.Text = ds.Tables["MedicalNotificationResponder"].Rows[currentRow]["txtBusinessNum"].ToString();
                textBoxBusinessNum.Width = Unit.Pixel(100);
                textBoxBusinessNum.MaxLength = 15;
                tcBusinessNum.Controls.Add(textBoxBusinessNum);
                row.Cells.Add(tcBusinessNum);

                TableCell tcKeys = new TableCell();
                CheckBox checkBoxKeys = new CheckBox();
                checkBoxKeys.ID = "chkKeys" + currentRow.ToString();
                checkBoxKeys.EnableViewState = true;
                // The direct bool cast needs a non-null chkKeys column. A NULL arrives as DBNull
                // and makes the cast throw.
                checkBoxKeys.Checked = (bool)ds.Tables["MedicalNotificationResponder"].Rows[currentRow]["chkKeys"];
                tcKeys.Controls.Add(checkBoxKeys);
                row.Cells.Add(tcKeys);

                TableCell tcRelationship = new TableCell();
                TextBox textBoxRelationship = new TextBox();
                textBoxRelationship.ID = "txtRelationship" + currentRow.ToString();
                textBoxRelationship.EnableViewState = true;
                textBoxRelationship.Text = ds.Tables["MedicalNotificationResponder"].Rows[currentRow]["txtRelationship"].ToString();
                textBoxRelationship.Width = Unit.Pixel(100);
                textBoxRelationship.MaxLength = 12;
                tcRelationship.Controls.Add(textBoxRelationship);
                row.Cells.Add(tcRelationship);

                TableCell tcETA = new TableCell();
                TextBox textBoxETA = new TextBox();
                textBoxETA.ID = "txtETA" + currentRow.ToString();
                textBoxETA.EnableViewState = true;
                textBoxETA.Text = ds.Tables["MedicalNotificationResponder"].Rows[currentRow]["txtETA"].ToString();
                textBoxETA.Width = Unit.Pixel(75);
                textBoxETA.MaxLength = 12;
                tcETA.Controls.Add(textBoxETA);
                row.Cells.Add(tcETA);

                // Add the row to the table.
                ResponderTable.Rows.Add(row);

            }


            // Same visibility rule as LoadResponderTable: the delete button shows only when more
            // than one row is shown.
            if (numRows > 1)
            {
                DeleteResponderButton.Visible = true;
            }
            else
            {
                DeleteResponderButton.Visible = false;
            }

            // Keep track of the current number of rows.
            ViewState["ResponderRowsCount"] = numRows;


        }



        /// <summary>
        /// Copies the posted responder values into the row controls just rebuilt for indices
        /// 0..rowsCount-1. It reads Request.Form by UniqueID because controls added during an event
        /// handler miss the postback data load. An index that was not in the post, such as a newly
        /// added row, gets empty text and an unchecked box.
        /// </summary>
        private void SetPreviousResponderData(int rowsCount)
        {
            for (int currentRow = 0; currentRow < rowsCount; currentRow++)
            {
                // Retrieve the controls from the HTML table
                Label label = (Label)FindControlRecursive(Master, "txtRespNum" + currentRow.ToString());

                // The label for every index below rowsCount exists because the caller has just
                // built those rows. The check protects only against a missing row.
                if (label != null)
                {
                    // Save data for this responder
                    label.Text = Convert.ToString(currentRow + 1);

                    TextBox textBoxName = (TextBox)FindControlRecursive(Master, "txtRespName" + currentRow.ToString());
                    // A field missing from the post is null here, which a TextBox shows as empty.
                    textBoxName.Text = Request.Form[textBoxName.UniqueID];

                    TextBox textBoxHome = (TextBox)FindControlRecursive(Master, "txtHomeNum" + currentRow.ToString());
                    textBoxHome.Text = Request.Form[textBoxHome.UniqueID];

                    TextBox textBoxMobile = (TextBox)FindControlRecursive(Master, "txtMobileNum" + currentRow.ToString());
                    textBoxMobile.Text = Request.Form[textBoxMobile.UniqueID];

                    TextBox textBoxBusiness = (TextBox)FindControlRecursive(Master, "txtBusinessNum" + currentRow.ToString());
                    textBoxBusiness.Text = Request.Form[textBoxBusiness.UniqueID];

                    CheckBox myChkBoxKeys = (CheckBox)FindControlRecursive(Master, "chkKeys" + currentRow.ToString());
                    // An absent key means the box was unchecked or the row is new, so it stays
                    // unchecked.
                    myChkBoxKeys.Checked = ((Request.Form[myChkBoxKeys.UniqueID] != null) && (Request.Form[myChkBoxKeys.UniqueID] == "on"));


                    TextBox textBoxRelationship = (TextBox)FindControlRecursive(Master, "txtRelationship" + currentRow.ToString());
                    textBoxRelationship.Text = Request.Form[textBoxRelationship.UniqueID];

                    TextBox textBoxETA = (TextBox)FindControlRecursive(Master, "txtETA" + currentRow.ToString());
                    textBoxETA.Text = Request.Form[textBoxETA.UniqueID];
                }
            }
        }

        /// <summary>
        /// Adds one empty responder row while keeping what was typed in the existing rows. For
        /// example, a stored count of 2 becomes 3: rows 0 and 1 are refilled from the post, and row
        /// 2 starts blank.
        /// </summary>
        protected void AddResponderButton_Click(object sender, System.EventArgs e)
        {
            if (ViewState["ResponderRowsCount"] != null)
            {
                // Retrieve the previous number of rows.
                _numResponderRows = Convert.ToInt32(ViewState["ResponderRowsCount"].ToString());

                // Increment the number of rows.
                _numResponderRows++;

                // Rebuild the table and save previous rows, add a new one.
                LoadResponderTable(_numResponderRows, false);
            }
        }


        /// <summary>
        /// Removes the last responder row while keeping the others' typed values. For example, a
        /// count of 3 becomes 2, and row index 2 is simply not rebuilt. Nothing is deleted in the
        /// database until the next Submit runs UpdateResponders.
        /// </summary>
        protected void DeleteResponderButton_Click(object sender, System.EventArgs e)
        {
            if (ViewState["ResponderRowsCount"] != null)
            {
                // Retrieve the previous number of rows.
                _numResponderRows = Convert.ToInt32(ViewState["ResponderRowsCount"].ToString());

                // Decrement the number of rows.
                _numResponderRows--;

                // Rebuild the Table but save the form data, drop the bottom one.
                LoadResponderTable(_numResponderRows, false);
            }
        }

        /// <summary>
        /// Builds an HTML message that names the request id and links to the admin view of the
        /// form. It sends the message through Routines.SendEmail to the address in txtEmail. For id
        /// 57, the subject reads "Medical Notification Request #57".
        /// </summary>
        protected void EmailNotification()
        {
            // Read after the save, so on insert it holds the id returned by the output parameter
            // rather than "0".
            string thisRequestID = txtRequestID.Text;

            string subject = "Medical Notification Request #" + thisRequestID;

            string body = "<font face='TAHOMA' size='2'>" + Environment.NewLine + Environment.NewLine +
            "<b>Medical Notification</b> was submitted via <b>Medical Notification Form</b><br/><br/>To view details click here:  <a href='https://webadmin.example/contentpages/MedicalSecurity/MedicalNotificationForm.aspx' target='_blank'>" + 
            "Medical Notification #" + thisRequestID + "</a></b> <b><br/><br/><b>LANSARA IT</b><br/><br/>";

            // The recipient is the email field as submitted, which AddNew fills from the member's
            // address and Modify fills from the stored row.
            DaltaVia.Classes.Routines.SendEmail("centralstation@notify.example", txtEmail.Text, subject, body);
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first control in the tree under root
        /// whose ID matches, or null if none does. The page searches from Master because the form's
        /// controls sit inside master-page naming containers, and a plain FindControl does not look
        /// into those. Each call walks the tree again, and UpdateResponders makes eight calls per
        /// responder.
        /// </summary>
        public static System.Web.UI.Control FindControlRecursive(System.Web.UI.Control root, string id)
        {
            if (root.ID == id)
            {
                return root;
            }

            foreach (System.Web.UI.Control ctrl in root.Controls)
            {
                System.Web.UI.Control instance = FindControlRecursive(ctrl, id);

                // The first match wins, so every control ID searched for must be unique across the
                // whole master tree.
                if (instance != null)
                {
                    return instance;
                }
            }

            return null;
        }


        /// <summary>
        /// Binds the state list to the short names from the States table, using the same text for
        /// display and value. CommandBehavior.CloseConnection closes the connection when the reader
        /// is disposed at the end of the using block.
        /// </summary>
        protected void StatesDropDownListLoad()
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmdStates = new SqlCommand("select StateShortName From States order by StateShortName", conn);
            conn.Open();
            using (SqlDataReader drStates = cmdStates.ExecuteReader(CommandBehavior.CloseConnection))
            {
                cboState.DataSource = drStates;
                cboState.DataTextField = "StateShortName";
                cboState.DataValueField = "StateShortName";
                cboState.DataBind();
            }
        }


        /// <summary>
        /// Server check that makes Page.IsValid false until the legal confirmation is ticked, so
        /// Submit saves nothing without it.
        /// </summary>
        protected void OnServerValidation(Object source, ServerValidateEventArgs arguments)
        {
            arguments.IsValid = chkLegal.Checked;
        }

        /// <summary>
        /// Enables or disables Submit to match the confirmation box. It also rebuilds the responder
        /// table from the post, because this postback would otherwise render without the dynamic
        /// rows and lose what the user typed.
        /// </summary>
        protected void chkLegal_Clicked(Object sender, EventArgs e)
        {
            btnSubmit.Enabled = chkLegal.Checked;

            // When no count is stored, the rebuild is skipped and the page renders without
            // responder rows.
            if (ViewState["ResponderRowsCount"] != null)
            {
                // Retrieve the previous number of rows.
                _numResponderRows = Convert.ToInt32(ViewState["ResponderRowsCount"].ToString());

                // Rebuild the Table but save the form data.
                LoadResponderTable(_numResponderRows, false);
            }

        }

    }
}
