/*
 * Runs a member form for Standard Environmental Notification requests: it lists the signed-in
 * dealer's requests, opens a blank or stored request for editing, saves it through stored
 * procedures and then sends a notice email. Control moves between the two views of one MultiView,
 * the results list and the entry form. A request ID of "0" in txtRequestID marks a new request and
 * any other value an update. Responder and zone rows are built in code, with their counts carried
 * in ViewState and their posted values read from Request.Form. A save writes the header row first,
 * then deletes and reinserts every responder and zone row under that ID, so the ID must be known
 * before the child writes.
 */
using System;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

using System.Linq;
using DaltaVia.Classes;

namespace DaltaVia.contentPages.Member.MedicalSecurity
{
    /// <summary>
    /// Code-behind for the notification page. Every database call builds its own SqlConnection from
    /// the same configured connection string. Plain fields are recreated on each request, so
    /// anything that must survive a postback lives in ViewState or in control text.
    /// </summary>
    public class ContentPagesMemberMedicalSecurityStandardEnvironmentalNotificationForm : Page
    {
        protected LinkButton buttonExit;
        protected MultiView MultiView;
        protected View ViewFindResults;
        protected Button buttonAddNew;
        protected Repeater Repeater2;
        protected View AddNewView;
        protected RadioButtonList optUpdate;
        protected RequiredFieldValidator Requiredfieldvalidator1;
        protected Label txtDate;
        protected TextBox txtActiveDate;
        protected ImageButton Image1;
        protected AjaxControlToolkit.CalendarExtender calendarButtonExtender;
        protected RequiredFieldValidator RequiredFieldValidator5;
        protected RangeValidator RangeValidator1;
        protected RequiredFieldValidator Requiredfieldvalidator6;
        protected CompareValidator CompareValidator1;
        protected Label txtDealerID;
        protected TextBox txtAccountNo;
        protected RequiredFieldValidator txtAccountNoRequiredfieldvalidator;
        protected RegularExpressionValidator valAccountNo;
        protected TextBox txt800inUnit;
        protected RequiredFieldValidator Requiredfieldvalidator7;
        protected TextBox txtAccountName;
        protected RequiredFieldValidator Requiredfieldvalidator2;
        protected TextBox txtAddress1;
        protected RequiredFieldValidator Requiredfieldvalidator9;
        protected TextBox txtAddress2;
        protected TextBox txtCity;
        protected RequiredFieldValidator Requiredfieldvalidator8;
        protected DropDownList cboState;
        protected RequiredFieldValidator addUserGroupDropDownValidator;
        protected TextBox txtZip;
        protected RequiredFieldValidator Requiredfieldvalidator10;
        protected TextBox txtPremisePhone;
        protected RequiredFieldValidator Requiredfieldvalidator11;
        protected TextBox txtLocType;
        protected RequiredFieldValidator Requiredfieldvalidator12;
        protected TextBox txtPanelType;
        protected RequiredFieldValidator Requiredfieldvalidator13;
        protected TextBox txtPanelFormat;
        protected RequiredFieldValidator Requiredfieldvalidator14;
        /// <summary>
        /// Rows of this table are added in code, not markup, and a Table does not keep dynamically
        /// added rows across postbacks, so every handler that shows the form rebuilds them.
        /// </summary>
        protected Table ResponderTable;
        protected Button AddResponderButton;
        protected Button DeleteResponderButton;
        protected Table ZoneTable;
        protected Button AddZoneButton;
        protected Button DeleteZoneButton;
        protected TextBox txtAddnlInfo;
        protected TextBox txtSubmittedBy;
        protected RequiredFieldValidator Requiredfieldvalidator3;
        protected TextBox txtEmail;
        protected RequiredFieldValidator Requiredfieldvalidator4;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected TextBox txtComments;
        /// <summary>
        /// Holds the request being edited, where "0" means new and unsaved. Submit branches on this
        /// text, and the child-row saves and the email read it, so it must hold the real ID before
        /// UpdateResponders or UpdateZones runs.
        /// </summary>
        protected TextBox txtRequestID;
        protected TextBox txtReadByRep;
        protected Button btnCancel;
        protected Button btnSubmit;
        protected ValidationSummary Validationsummary1;
        /// <summary>
        /// Feeds the request list; SubmitFind rewrites its select command and parameter for the
        /// current dealer on each call.
        /// </summary>
        protected SqlDataSource DataSource;
        protected SqlDataSource ZoneDataSource;
        /// <summary>
        /// Starting responder row count for a new form. The live count is kept in
        /// ViewState["ResponderRowsCount"], and the button handlers copy it back into this field
        /// before changing it.
        /// </summary>
        private int _numResponderRows = 1;
        /// <summary>
        /// Starting zone row count for a new form; the live count is kept in
        /// ViewState["ZoneRowsCount"] in the same way as for responders.
        /// </summary>
        private int _numZoneRows = 1;

        /// <summary>
        /// Runs the setup only on the first request: it seeds state, fills the state list and shows
        /// the request list. Postbacks skip all of this and rely on ViewState for the counts, the
        /// validator value and the dropdown items.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack) return;
            txtRequestID.Text = "0";
            // Fixed once at first load in MM/dd/yyyy form. ValueToCompare is kept in ViewState, so
            // a page left open past midnight still compares against the earlier date.
            CompareValidator1.ValueToCompare = DateTime.Now.ToString("MM/dd/yyyy");
            // Seeds both counters with 1 so the first add or delete click finds a value. The
            // button handlers do nothing to a table whose count key is missing.
            ViewState["ResponderRowsCount"] = _numResponderRows;
            ViewState["ZoneRowsCount"] = _numZoneRows;
            StatesDropDownListLoad();
            SubmitFind();
        }

        /// <summary>
        /// Leaves the page for the forms menu and lands on its #member anchor.
        /// </summary>
        protected void Exit(object s, EventArgs e)
        {
            Response.Redirect("~/contentpages/Member/MedicalSecurityForms.aspx#member");
        }

        /// <summary>
        /// Event entry point that only delegates to SubmitFind.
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
        /// Prepares a blank form. It fills dealer, dates, email and submitter from the session's
        /// MemberInfo, clears every input, marks the request as new with "0", and builds one
        /// responder and one zone row. Session["Member"] must hold a MemberInfo, or reading
        /// UtilityId fails on a null reference.
        /// </summary>
        protected void AddNew(object s, EventArgs e)
        {
            // Populate with users info
            var memberInfo = (MemberInfo)Session["Member"];
            txtDealerID.Text = memberInfo.UtilityId;
            // The display date and the active date both start as today, in the server culture's
            // short date format.
            txtDate.Text = System.DateTime.Now.ToShortDateString();
            txtActiveDate.Text = System.DateTime.Now.ToShortDateString();            
            txtEmail.Text = memberInfo.EmailAddress;
            txtSubmittedBy.Text = memberInfo.LastName + ", " + memberInfo.FirstName;
            // An index of -1 clears any earlier selection, so the required-field check forces a
            // fresh choice of update type.
            optUpdate.SelectedIndex = -1;
            txtAccountNo.Text = "";
            txt800inUnit.Text = "";
            txtAccountName.Text = "";
            txtAddress1.Text = "";
            txtAddress2.Text = "";
            txtCity.Text = "";
            // Clearing the index leaves no state chosen, so the state validator stops a save until
            // one is picked.
            cboState.SelectedIndex = -1;
            txtZip.Text = "";
            txtPremisePhone.Text = "";
            txtLocType.Text = "";
            txtPanelType.Text = "";
            txtPanelFormat.Text = "";
            txtAddnlInfo.Text = "";
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";
            // Uses the field value 1 rather than ViewState, so a new form always starts with one
            // responder and one zone row. Passing false refills rows from any posted values with
            // the same names; rows with nothing posted come out empty.
            LoadResponderTable(_numResponderRows, false);
            LoadZoneTable(_numZoneRows, false);

            MultiView.SetActiveView(AddNewView);
        }

        /// <summary>
        /// Discards the form without saving and returns to the list. SubmitFind resets the request
        /// ID, so a later Submit cannot reuse the abandoned one.
        /// </summary>
        protected void Cancel(object s, EventArgs e)
        {
            SubmitFind();
        }

        /// <summary>
        /// Points the list data source at the current dealer's requests and shows the list view.
        /// Clearing the parameters first keeps exactly one DealerID parameter however often this
        /// runs.
        /// </summary>
        protected void SubmitFind()
        {
            // List the requests of the current dealer
            var memberInfo = (MemberInfo)Session["Member"];

            this.DataSource.SelectParameters.Clear();
            this.DataSource.SelectParameters.Add("DealerID", memberInfo.UtilityId);
            // The dealer ID is passed as a named parameter, not spliced into the command text, and
            // the procedure runs when the data source is next bound.
            this.DataSource.SelectCommand = " exec GetStandardEnvironmentalNotificationList @DealerID = @DealerID ";
            // After this reset, the next Submit is treated as a new request unless Modify loads a
            // stored one first.
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";
            MultiView.SetActiveView(ViewFindResults);
        }


        /// <summary>
        /// Saves only when every validator passes; an invalid page stays on the form and nothing is
        /// written. The request ID chooses insert or update, a returned row count above zero counts
        /// as success and triggers the email, and a valid submit always ends on the list view.
        /// </summary>
        protected void Submit(object s, EventArgs e)
        {            
            if (Page.IsValid)
            {
                // RequestID = 0 means a new request, otherwise an update
                if (txtRequestID.Text.Equals("0"))
                {
                    // The insert also writes the new ID into txtRequestID, so the email that
                    // follows quotes the real request number, for example "#57" instead of "#0".
                    if (InsertStandardEnvironmentalNotificationForm() > 0)
                    {
                        Alert("addedSuccessfully", "StandardEnvironmentalNotification added successfully");
                        //Email CSR that Standard form was submitted.
                        EmailNotification();
                    }
                    else
                    {
                        Alert("addedError", "StandardEnvironmentalNotification not added");
                    }
                }
                else
                {
                    // Returns 0 when the procedure reports no affected header rows; responders and
                    // zones are then left as stored.
                    if (UpdateStandardEnvironmentalNotificationForm() > 0)
                    {
                        Alert("UpdateSuccessfully", "StandardEnvironmentalNotification updated successfully");
                        //Email CSR that Standard form was submitted.
                        EmailNotification();
                    }
                    else
                    {
                        Alert("UpdateError", "StandardEnvironmentalNotification not Updated");
                    }
                }
                SubmitFind();
            }
        }


        /// <summary>
        /// Queues a browser alert box for the page's next render. The name is the script key, so a
        /// second Alert with the same name in one request is not registered again. The message goes
        /// inside a single-quoted JavaScript string, so it must not contain a single quote.
        /// </summary>
        private void Alert(string name, string message)
        {
            string script = "<script language=JavaScript>alert('" + message + "');</script>";
            ClientScript.RegisterClientScriptBlock(this.GetType(), name, script);
        }

        /// <summary>
        /// Opens a stored request for editing. The clicked button's CommandArgument carries the
        /// RequestID. The procedure must return at least one row, because only Rows[0] is read. The
        /// stored optUpdate and cboState values must match existing list items, or setting
        /// SelectedValue throws. The responder and zone tables are then built from their own
        /// queries and the form view is shown.
        /// </summary>
        protected void Modify(object s, EventArgs e)
        {
            var myButton = (Button)s;

            var ds = new DataSet();
            var connection = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var command = new SqlCommand("GetStandardEnvironmentalNotificationForm", connection)
                              {
                                  CommandType = CommandType.StoredProcedure
                              };

            command.Parameters.AddWithValue("@RequestID", myButton.CommandArgument);
            SqlDataAdapter da = new SqlDataAdapter(command);
            // Fill opens the closed connection itself and closes it again, so no explicit Open is
            // needed here.
            da.Fill(ds, "StandardEnvironmentalNotification");

            txtComments.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtComments"].ToString();
            txtDealerID.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtDealerID"].ToString();
            txtDate.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtDate"].ToString();
            txtEmail.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtEmail"].ToString();
            txtSubmittedBy.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtSubmittedBy"].ToString();
            // The stored value must equal one of the radio list's item values exactly, or
            // SelectedValue throws.
            optUpdate.SelectedValue = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["optUpdate"].ToString();
            txtActiveDate.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtActiveDate"].ToString();
            txtAccountNo.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtAccountNo"].ToString();
            txt800inUnit.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txt800inUnit"].ToString();
            txtAccountName.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtAccountName"].ToString();
            txtAddress1.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtAddress1"].ToString();
            txtAddress2.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtAddress2"].ToString();
            txtCity.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtCity"].ToString();
            // States are bound with the short name as the value, so the stored column must hold
            // that short name.
            cboState.SelectedValue = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["cboState"].ToString();
            txtZip.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtZip"].ToString();
            txtPremisePhone.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtPremisePhone"].ToString();
            txtLocType.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtLocType"].ToString();
            txtPanelType.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtPanelType"].ToString();
            txtPanelFormat.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtPanelFormat"].ToString();
            txtAddnlInfo.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["txtAddnlInfo"].ToString();
            // Must be set before LoadResponderData and LoadZoneData, because both query by this
            // text box's value.
            txtRequestID.Text = ds.Tables["StandardEnvironmentalNotification"].Rows[0]["RequestID"].ToString();
            // Reset on every open, so a save after editing always sends 0 for this flag, whatever
            // was stored.
            txtReadByRep.Text = "0";
            LoadResponderData();
            LoadZoneData();

            MultiView.SetActiveView(AddNewView);
        }

        
        /// <summary>
        /// Writes the header of an existing request and returns the affected row count. The dealer
        /// comes from the session rather than the label, and REMOTE_ADDR records the client
        /// address. Responders and zones are rewritten only when at least one header row changed,
        /// so a failed update leaves the child rows untouched.
        /// </summary>
        protected int UpdateStandardEnvironmentalNotificationForm()
        {            
            var cmd = new SqlCommand("UpdateStandardEnvironmentalNotificationForm",
                                       new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString()))
            {
                CommandType = CommandType.StoredProcedure
            };

            cmd.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            cmd.Parameters.AddWithValue("@txtEmail", txtEmail.Text);                        
            // Takes the dealer from the current session, so the row is written under the signed-in
            // member's dealer whatever the label shows.
            cmd.Parameters.AddWithValue("@txtDealerID", ((MemberInfo)Session["Member"]).UtilityId);
            cmd.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            cmd.Parameters.AddWithValue("@txtDate", txtDate.Text);
            cmd.Parameters.AddWithValue("@txtComments", txtComments.Text);
            cmd.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);

            cmd.Parameters.AddWithValue("@optUpdate", optUpdate.SelectedValue);
            cmd.Parameters.AddWithValue("@txtActiveDate", txtActiveDate.Text);
            cmd.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
            cmd.Parameters.AddWithValue("@txt800inUnit", txt800inUnit.Text);
            cmd.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
            cmd.Parameters.AddWithValue("@txtAddress1", txtAddress1.Text);
            cmd.Parameters.AddWithValue("@txtAddress2", txtAddress2.Text);            
            cmd.Parameters.AddWithValue("@txtCity", txtCity.Text);
            cmd.Parameters.AddWithValue("@cboState", cboState.SelectedValue);
            cmd.Parameters.AddWithValue("@txtZip", txtZip.Text);
            cmd.Parameters.AddWithValue("@txtPremisePhone", txtPremisePhone.Text);
            cmd.Parameters.AddWithValue("@txtLocType", txtLocType.Text);
            cmd.Parameters.AddWithValue("@txtPanelType", txtPanelType.Text);
            cmd.Parameters.AddWithValue("@txtPanelFormat", txtPanelFormat.Text);
            cmd.Parameters.AddWithValue("@txtAddnlInfo", txtAddnlInfo.Text);           
            
            int noOfRows;
            // The using block disposes the connection at its end, which closes it even if
            // ExecuteNonQuery throws.
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                noOfRows = cmd.ExecuteNonQuery();
            }

            // The child rows change with a request of the member's own.
            if (noOfRows > 0)
            {
                //Update responders
                UpdateResponders();

                //Update zones
                UpdateZones();
            }
            // Submit treats any value above zero as success.
            return noOfRows;
        }


        // insert
        protected int InsertStandardEnvironmentalNotificationForm()
        {
            // Inserts a new header row. The procedure returns the new key through the @RequestID
            // output parameter declared below, and the dealer comes from the txtDealerID label
            // that AddNew filled from the session.
            var cmd = new SqlCommand("InsertStandardEnvironmentalNotificationForm",
                                         new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString()))
            {
                CommandType = CommandType.StoredProcedure
            };


            cmd.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            cmd.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
            cmd.Parameters.AddWithValue("@txtDealerID", txtDealerID.Text);
            cmd.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            cmd.Parameters.AddWithValue("@txtDate", txtDate.Text);
            cmd.Parameters.AddWithValue("@txtComments", txtComments.Text);
            cmd.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);

            cmd.Parameters.AddWithValue("@optUpdate", optUpdate.SelectedValue);
            cmd.Parameters.AddWithValue("@txtActiveDate", txtActiveDate.Text);
            cmd.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
            cmd.Parameters.AddWithValue("@txt800inUnit", txt800inUnit.Text);
            cmd.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
            cmd.Parameters.AddWithValue("@txtAddress1", txtAddress1.Text);
            cmd.Parameters.AddWithValue("@txtAddress2", txtAddress2.Text);
            cmd.Parameters.AddWithValue("@txtCity", txtCity.Text);
            cmd.Parameters.AddWithValue("@cboState", cboState.SelectedValue);
            cmd.Parameters.AddWithValue("@txtZip", txtZip.Text);
            cmd.Parameters.AddWithValue("@txtPremisePhone", txtPremisePhone.Text);
            cmd.Parameters.AddWithValue("@txtLocType", txtLocType.Text);
            cmd.Parameters.AddWithValue("@txtPanelType", txtPanelType.Text);
            cmd.Parameters.AddWithValue("@txtPanelFormat", txtPanelFormat.Text);
            cmd.Parameters.AddWithValue("@txtAddnlInfo", txtAddnlInfo.Text);

            // Declared as an int output. After execution its Value is cast to int, so the
            // procedure must assign it; a DBNull value would make the cast throw.
            cmd.Parameters.Add("@RequestID", SqlDbType.Int);
            cmd.Parameters["@RequestID"].Direction = ParameterDirection.Output;

            int noOfRows;
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                noOfRows = cmd.ExecuteNonQuery();
            }
            // Stores the new ID as culture-independent digits. The child saves and the email read
            // it back from this box, so this must happen before UpdateResponders and UpdateZones.
            txtRequestID.Text = ((int)cmd.Parameters["@RequestID"].Value).ToString(System.Globalization.CultureInfo.InvariantCulture);


            // Update responders
            UpdateResponders();

            // Update zones
            UpdateZones();
            // Unlike the update path, the child rows are written whatever the count is. The
            // returned count covers only the header insert.
            return noOfRows;
        }


        /*
        *  Update the Responders
        */
        private void UpdateResponders()
        {
            // Delete all responders
            var cmd = new SqlCommand("DeleteStandardEnvironmentalNotificationResponder",
                                  new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString()));
            // Removes every stored responder of this request first, so the rows inserted below
            // fully replace the old set. A row deleted on the form therefore disappears from the
            // database.
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Connection.Open();
            cmd.ExecuteNonQuery();
            cmd.Connection.Close();

            // The count comes from ViewState, set by the last table build or button click. The
            // rows are rebuilt with save true, so their controls exist for lookup but are not
            // refilled.
            var rowsCount = (int)ViewState["ResponderRowsCount"];
            LoadResponderTable(rowsCount, true);

            // Row index i is saved with responder number i+1, so saved numbers always run 1..n in
            // row order. For example, three rows are saved as 1, 2 and 3, whatever the labels
            // showed.
            for (int nCtr = 0; nCtr < rowsCount; nCtr++)
            {
                // The label lookup confirms that row i was built; a row with no label is skipped.
                Label labelRespNbr = (Label)FindControlRecursive(Master, "txtRespNum" + nCtr);
                if (labelRespNbr != null)
                {
                    // Reuses the delete command's connection and opens and closes it around each
                    // insert. It must be closed at the end of each pass, because Open on an
                    // already open SqlConnection throws.
                    var newcmd = new SqlCommand("InsertStandardEnvironmentalNotificationResponder", cmd.Connection)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    newcmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
                    newcmd.Parameters.AddWithValue("@txtRespNum", nCtr+1);

                    TextBox newtextBoxRespName = (TextBox)FindControlRecursive(Master, "txtRespName" + nCtr);
                    // The value comes from Request.Form under the control's UniqueID, which is
                    // what the browser posted for the input of the same name. The freshly built
                    // box itself is empty because save was true.
                    newcmd.Parameters.AddWithValue("@txtRespName", Request.Form[newtextBoxRespName.UniqueID]);

                    CheckBox newcheckBoxKeys = (CheckBox)FindControlRecursive(Master, "chkKeys" + nCtr);
                    // Browsers post a checked box as "on" and leave an unchecked box out of the
                    // form, so a missing or different value is saved as false.
                    newcmd.Parameters.AddWithValue("@chkKeys", (Request.Form[newcheckBoxKeys.UniqueID] != null && (Request.Form[newcheckBoxKeys.UniqueID]).Equals("on")) ? true : false);

                    TextBox newtextBoxHomeNum = (TextBox)FindControlRecursive(Master, "txtHomeNum" + nCtr);
                    newcmd.Parameters.AddWithValue("@txtHomeNum", Request.Form[newtextBoxHomeNum.UniqueID]);

                    TextBox newtextBoxMobileNum = (TextBox)FindControlRecursive(Master, "txtMobileNum" + nCtr);
                    newcmd.Parameters.AddWithValue("@txtMobileNum", Request.Form[newtextBoxMobileNum.UniqueID]);

                    TextBox newtextBoxBusinessNum = (TextBox)FindControlRecursive(Master, "txtBusinessNum" + nCtr);
                    newcmd.Parameters.AddWithValue("@txtBusinessNum", Request.Form[newtextBoxBusinessNum.UniqueID]);
                    
                    newcmd.Connection.Open();
                    newcmd.ExecuteNonQuery();
                    newcmd.Connection.Close();
                }
            }
        }


        /*
        *  Update the Zones
        */
        private void UpdateZones()
        {
            // Delete all zones
            var cmd = new SqlCommand("DeleteStandardEnvironmentalNotificationZone",
                                  new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString()));
            // Removes every stored zone of this request first, so the inserts below fully replace
            // the old set.
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Connection.Open();
            cmd.ExecuteNonQuery();
            cmd.Connection.Close();

            // Uses the ViewState zone count, then rebuilds the rows without refilling them, only
            // so their controls and UniqueIDs can be found.
            var rowsCount = (int)ViewState["ZoneRowsCount"];
            LoadZoneTable(rowsCount, true);

            // Zone index i is saved with zone number i+1; for example, two rows are saved as 1 and
            // 2.
            for (int nCtr = 0; nCtr < rowsCount; nCtr++)
            {
                Label labelZoneNbr = (Label)FindControlRecursive(Master, "txtZoneNum" + nCtr);
                if (labelZoneNbr != null)
                {
                    // Shares one connection, opened and closed for each insert, since opening an
                    // already open connection throws.
                    var newcmd = new SqlCommand("InsertStandardEnvironmentalNotificationZone", cmd.Connection)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    newcmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
                    newcmd.Parameters.AddWithValue("@txtZoneNum", nCtr + 1);
                    
                    TextBox newtextBoxZone = (TextBox)FindControlRecursive(Master, "txtZone" + nCtr);
                    newcmd.Parameters.AddWithValue("@txtZone", Request.Form[newtextBoxZone.UniqueID]);

                    DropDownList dropDownListDispatch = (DropDownList)FindControlRecursive(Master, "optDispatch" + nCtr);
                    // The dispatch items use their text as their value, so the full item text is
                    // what gets posted and saved.
                    newcmd.Parameters.AddWithValue("@optDispatch", Request.Form[dropDownListDispatch.UniqueID]);

                    TextBox newtextBoxZoneDescription = (TextBox)FindControlRecursive(Master, "txtZoneDescription" + nCtr);
                    newcmd.Parameters.AddWithValue("@txtZoneDescription", Request.Form[newtextBoxZoneDescription.UniqueID]);

                    newcmd.Connection.Open();
                    newcmd.ExecuteNonQuery();
                    newcmd.Connection.Close();
                }
            }
        }


        //LoadResponderTable implementation
        protected void LoadResponderTable(int rowsCount, bool save)
        {
            // Builds rowsCount empty responder rows and appends them to ResponderTable. The IDs
            // end in the row index, for example txtRespName2 for the third row, and every other
            // method finds a row's controls by these exact names.
            for (int i = 0; i < rowsCount; i++)
            {   
                var tableRow = new TableRow();

                var tableCell1 = new TableCell();
                // The label shows the 1-based number; index 0 displays 1.
                var labelRespNbr = new Label
                {
                    ID = "txtRespNum" + i,
                    EnableViewState = true,
                    Text = Convert.ToString(i + 1),
                    Width = Unit.Pixel(50)
                };
                tableCell1.Controls.Add(labelRespNbr);
                tableRow.Cells.Add(tableCell1);
                
                var tableCell2 = new TableCell();                
                // MaxLength limits browser entry to 30 characters; the three phone boxes below
                // allow 15.
                var textBoxRespName = new TextBox
                {
                    ID = "txtRespName" + i,
                    EnableViewState = true,
                    Text = "",
                    Width = Unit.Pixel(150),
                    MaxLength = 30
                };
                tableCell2.Controls.Add(textBoxRespName);
                tableRow.Cells.Add(tableCell2);

                var tableCell3 = new TableCell();
                var checkBoxKeys = new CheckBox { ID = "chkKeys" + i, EnableViewState = true, Checked= false}; 
                tableCell3.Controls.Add(checkBoxKeys);
                tableRow.Cells.Add(tableCell3);

                var tableCell4 = new TableCell();
                var textBoxHomeNum = new TextBox
                {
                    ID = "txtHomeNum" + i,
                    EnableViewState = true,
                    Text = "",
                    Width = Unit.Pixel(100),
                    MaxLength = 15
                };
                tableCell4.Controls.Add(textBoxHomeNum);
                tableRow.Cells.Add(tableCell4);

                var tableCell5 = new TableCell();
                var textBoxMobileNum = new TextBox
                {
                    ID = "txtMobileNum" + i,
                    EnableViewState = true,
                    Text = "",
                    Width = Unit.Pixel(100),
                    MaxLength = 15
                };
                tableCell5.Controls.Add(textBoxMobileNum);
                tableRow.Cells.Add(tableCell5);

                var tableCell6 = new TableCell();
                var textBoxBusinessNum = new TextBox
                {
                    ID = "txtBusinessNum" + i,
                    EnableViewState = true,
                    Text = "",
                    Width = Unit.Pixel(100),
                    MaxLength = 15
                };
                tableCell6.Controls.Add(textBoxBusinessNum);
                tableRow.Cells.Add(tableCell6);

                ResponderTable.Rows.Add(tableRow);
            }
            
            // With save false, the rows are refilled from the posted form so that typed entries
            // survive an add or delete click. UpdateResponders passes true and reads Request.Form
            // directly instead.
            if (!save)
                SetPreviousResponderData(rowsCount);

            // Delete is hidden at one row or fewer, so the page offers no way to shrink the table
            // below one row.
            DeleteResponderButton.Visible = (rowsCount > 1);

            // Recording the count here keeps ViewState equal to the rows just built, which the
            // next click and the next save rely on.
            ViewState["ResponderRowsCount"] = rowsCount;
        }


        //LoadZoneTable implementation
        protected void LoadZoneTable(int rowsCount, bool save)
        {
            // Builds rowsCount empty zone rows with index-suffixed IDs, for example txtZone0 and
            // optDispatch0 for the first row, matching the names UpdateZones and
            // SetPreviousZoneData look up.
            for (int i = 0; i < rowsCount; i++)
            {
                var tableRow = new TableRow();

                var tableCell1 = new TableCell();
                var labelZoneNbr = new Label
                {
                    ID = "txtZoneNum" + i,
                    EnableViewState = true,
                    Text = Convert.ToString(i + 1),
                    Width = Unit.Pixel(25)
                };
                tableCell1.Controls.Add(labelZoneNbr);
                tableRow.Cells.Add(tableCell1);

                var tableCell2 = new TableCell();
                var textBoxZone = new TextBox
                {
                    ID = "txtZone" + i,
                    EnableViewState = true,
                    Text = "",
                    Width = Unit.Pixel(150),
                    MaxLength = 10
                };
                tableCell2.Controls.Add(textBoxZone);
                tableRow.Cells.Add(tableCell2);


                var tableCell3 = new TableCell();
                // Items are added by text only, so each item's value equals its text.
                var optionDispatch = new DropDownList();
                optionDispatch.ID = "optDispatch" + i;
                optionDispatch.Width = Unit.Pixel(150);
                optionDispatch.EnableViewState = true;
                optionDispatch.Items.Add(new ListItem("A: Verify/Dispatch/RP"));
                optionDispatch.Items.Add(new ListItem("B: Dispatch/Verify/RP"));
                optionDispatch.Items.Add(new ListItem("C: Verify/RP/Dispatch"));
                optionDispatch.Items.Add(new ListItem("D: No Verify/Dispatch/RP"));
                optionDispatch.Items.Add(new ListItem("E: Premise/RP"));
                optionDispatch.Items.Add(new ListItem("F: Dealer Only"));                                
                optionDispatch.Items.Add(new ListItem("Z: Log Only"));
                // A new row starts on the first dispatch option.
                optionDispatch.SelectedIndex = 0;

                tableCell3.Controls.Add(optionDispatch);
                tableRow.Cells.Add(tableCell3);

                var tableCell4 = new TableCell();
                var textBoxZoneDescription = new TextBox
                {
                    ID = "txtZoneDescription" + i,
                    EnableViewState = true,
                    Text = "",
                    Width = Unit.Pixel(150),
                    MaxLength = 100
                };
                tableCell4.Controls.Add(textBoxZoneDescription);
                tableRow.Cells.Add(tableCell4);


                ZoneTable.Rows.Add(tableRow);
            }

            // Refills the rows from the posted form unless the caller is saving.
            if (!save)
                SetPreviousZoneData(rowsCount);

            // Hidden at one zone row or fewer, so the page cannot remove the last row.
            DeleteZoneButton.Visible = (rowsCount > 1);

            ViewState["ZoneRowsCount"] = rowsCount;
        }

     
        /*
         *  Load the list of responders into the responsers rows 
         */
        private void LoadResponderData()
        {
            // Builds the responder table from the stored rows instead of empty ones, so the row
            // count follows the database. When no rows are stored the table stays empty and 0 is
            // recorded as the count.
            var ds = new DataSet();
            var connection = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var command = new SqlCommand("GetStandardEnvironmentalNotificationResponder", connection)
            {
                CommandType = CommandType.StoredProcedure
            };

            command.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            SqlDataAdapter da = new SqlDataAdapter(command);
            da.Fill(ds, "StandardEnvironmentalNotificationResponder");


            int rowsCount = ds.Tables["StandardEnvironmentalNotificationResponder"].Rows.Count;

            for (int i = 0; i < rowsCount; i++)
            {
                var tableRow = new TableRow();

                var tableCell1 = new TableCell();
                // The label shows the stored responder number rather than a number derived from
                // the index. Saving renumbers from the index anyway.
                var labelResponder = new Label
                {
                    ID = "txtRespNum" + i,
                    EnableViewState = true,
                    Text = ds.Tables["StandardEnvironmentalNotificationResponder"].Rows[i]["txtRespNum"].ToString(),
                    Width = Unit.Pixel(50)
                };
                tableCell1.Controls.Add(labelResponder);
                tableRow.Cells.Add(tableCell1);

                var tableCell2 = new TableCell();
                var textBoxRespName = new TextBox
                {
                    ID = "txtRespName" + i,
                    EnableViewState = true,
                    Text = ds.Tables["StandardEnvironmentalNotificationResponder"].Rows[i]["txtRespName"].ToString(),
                    Width = Unit.Pixel(150),
                    MaxLength = 30
                };
                tableCell2.Controls.Add(textBoxRespName);
                tableRow.Cells.Add(tableCell2);
                
                var tableCell3 = new TableCell();
                // The direct bool cast requires a non-null bit column; a DBNull chkKeys value
                // throws here.
                var checkBoxKeys = new CheckBox { ID = "chkKeys" + i, EnableViewState = true, Checked = (bool)ds.Tables["StandardEnvironmentalNotificationResponder"].Rows[i]["chkKeys"] }; 
                tableCell3.Controls.Add(checkBoxKeys);
                tableRow.Cells.Add(tableCell3);

                var tableCell4 = new TableCell();
                var textBoxHomeNum = new TextBox
                {
                    ID = "txtHomeNum" + i,
                    EnableViewState = true,
                    Text = ds.Tables["StandardEnvironmentalNotificationResponder"].Rows[i]["txtHomeNum"].ToString(),
                    Width = Unit.Pixel(100),
                    MaxLength = 15
                };
                tableCell4.Controls.Add(textBoxHomeNum);
                tableRow.Cells.Add(tableCell4);

                var tableCell5 = new TableCell();
                var textBoxMobileNum = new TextBox
                {
                    ID = "txtMobileNum" + i,
                    EnableViewState = true,
                    Text = ds.Tables["StandardEnvironmentalNotificationResponder"].Rows[i]["txtMobileNum"].ToString(),
                    Width = Unit.Pixel(100),
                    MaxLength = 15
                };
                tableCell5.Controls.Add(textBoxMobileNum);
                tableRow.Cells.Add(tableCell5);

                var tableCell6 = new TableCell();
                var textBoxBusinessNum = new TextBox
                {
                    ID = "txtBusinessNum" + i,
                    EnableViewState = true,
                    Text = ds.Tables["StandardEnvironmentalNotificationResponder"].Rows[i]["txtBusinessNum"].ToString(),
                    Width = Unit.Pixel(100),
                    MaxLength = 15
                };
                tableCell6.Controls.Add(textBoxBusinessNum);
                tableRow.Cells.Add(tableCell6);

                ResponderTable.Rows.Add(tableRow);
            }

            // Delete shows only when more than one responder was loaded.
            DeleteResponderButton.Visible = (rowsCount > 1);

            // Later add and delete clicks start from this loaded count, for example 4 stored rows
            // plus one add gives 5.
            ViewState["ResponderRowsCount"] = rowsCount;
        }


        /*
         *  Load the list of zones into the zone rows 
         */
        private void LoadZoneData()
        {
            // Builds the zone table from the stored rows in the same way, with the row count taken
            // from the query result.
            var ds = new DataSet();
            var connection = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var command = new SqlCommand("GetStandardEnvironmentalNotificationZone", connection)
            {
                CommandType = CommandType.StoredProcedure
            };

            command.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            SqlDataAdapter da = new SqlDataAdapter(command);
            da.Fill(ds, "StandardEnvironmentalNotificationZone");


            int rowsCount = ds.Tables["StandardEnvironmentalNotificationZone"].Rows.Count;

            for (int i = 0; i < rowsCount; i++)
            {
                var tableRow = new TableRow();

                var tableCell1 = new TableCell();
                var labelZone = new Label
                {
                    ID = "txtZoneNum" + i,
                    EnableViewState = true,
                    Text = ds.Tables["StandardEnvironmentalNotificationZone"].Rows[i]["txtZoneNum"].ToString(),
                    Width = Unit.Pixel(25)
                };
                tableCell1.Controls.Add(labelZone);
                tableRow.Cells.Add(tableCell1);

                var tableCell2 = new TableCell();
                var textBoxZone = new TextBox
                {
                    ID = "txtZone" + i,
                    EnableViewState = true,
                    Text = ds.Tables["StandardEnvironmentalNotificationZone"].Rows[i]["txtZone"].ToString(),
                    Width = Unit.Pixel(150),
                    MaxLength = 10
                };                
                tableCell2.Controls.Add(textBoxZone);
                tableRow.Cells.Add(tableCell2);


                var tableCell3 = new TableCell();
                var optionDispatch = new DropDownList();                
                optionDispatch.ID = "optDispatch" + i;
                optionDispatch.Width = Unit.Pixel(150);
                optionDispatch.EnableViewState = true;               
                optionDispatch.Items.Add(new ListItem("A: Verify/Dispatch/RP"));
                optionDispatch.Items.Add(new ListItem("B: Dispatch/Verify/RP"));
                optionDispatch.Items.Add(new ListItem("C: Verify/RP/Dispatch"));
                optionDispatch.Items.Add(new ListItem("D: No Verify/Dispatch/RP"));
                optionDispatch.Items.Add(new ListItem("E: Premise/RP"));
                optionDispatch.Items.Add(new ListItem("F: Dealer Only"));                                    
                optionDispatch.Items.Add(new ListItem("Z: Log Only"));
                // The stored optDispatch text must equal one of the seven item texts exactly, or
                // setting SelectedValue throws.
                optionDispatch.SelectedValue = ds.Tables["StandardEnvironmentalNotificationZone"].Rows[i]["optDispatch"].ToString();

                tableCell3.Controls.Add(optionDispatch);
                tableRow.Cells.Add(tableCell3);

                var tableCell4 = new TableCell();
                var textBoxZoneDescription = new TextBox
                {
                    ID = "txtZoneDescription" + i,
                    EnableViewState = true,
                    Text = ds.Tables["StandardEnvironmentalNotificationZone"].Rows[i]["txtZoneDescription"].ToString(),
                    Width = Unit.Pixel(250),
                    MaxLength = 100
                };
                
                tableCell4.Controls.Add(textBoxZoneDescription);
                tableRow.Cells.Add(tableCell4);

                ZoneTable.Rows.Add(tableRow);
            }

            // Delete shows only when more than one zone was loaded.
            DeleteZoneButton.Visible = (rowsCount > 1);

            // Later add and delete clicks start from this loaded zone count.
            ViewState["ZoneRowsCount"] = rowsCount;
        }


        /*
         * After responder record updated, Save the data collected In textboxes, check boxes, list boxes...
        */
        private void SetPreviousResponderData(int rowsCount)
        {
            // Copies each row's posted values back into the rebuilt controls by UniqueID. A row
            // just added has nothing posted, so its text boxes stay empty and its box unchecked. A
            // row just removed is no longer built, so its posted values are ignored.
            for (int i = 0; i < rowsCount; i++)
            {                
                var labelRespNbr = (Label)FindControlRecursive(Master, "txtRespNum" + i);
                if (labelRespNbr != null)
                {
                    // Renumbers the label from the index, so numbering stays 1..n after a delete.
                    labelRespNbr.Text = Convert.ToString(i + 1);

                    TextBox newtextBoxRespName = (TextBox)FindControlRecursive(Master, "txtRespName" + i);
                    newtextBoxRespName.Text = Request.Form[newtextBoxRespName.UniqueID];

                    CheckBox newcheckBoxKeys = (CheckBox)FindControlRecursive(Master, "chkKeys" + i);
                    // A box is checked only if the browser posted "on" for it.
                    newcheckBoxKeys.Checked = ((Request.Form[newcheckBoxKeys.UniqueID]!=null && (Request.Form[newcheckBoxKeys.UniqueID]).Equals("on"))? true: false);
                    
                    TextBox newtextBoxHomeNum = (TextBox)FindControlRecursive(Master, "txtHomeNum" + i);
                    newtextBoxHomeNum.Text = Request.Form[newtextBoxHomeNum.UniqueID];

                    TextBox newtextBoxMobileNum = (TextBox)FindControlRecursive(Master, "txtMobileNum" + i);
                    newtextBoxMobileNum.Text = Request.Form[newtextBoxMobileNum.UniqueID];

                    TextBox newtextBoxBusinessNum = (TextBox)FindControlRecursive(Master, "txtBusinessNum" + i);
                    newtextBoxBusinessNum.Text = Request.Form[newtextBoxBusinessNum.UniqueID];
                }
            }
        }

       
        /*
         * After zone record updated, Save the data collected In textboxes, check boxes, list boxes...
        */
        private void SetPreviousZoneData(int rowsCount)
        {
            // Restores each built zone row from the posted form, in the same way as the responder
            // rows.
            for (int i = 0; i < rowsCount; i++)
            {
                var labelZone = (Label)FindControlRecursive(Master, "txtZoneNum" + i);
                if (labelZone != null)
                {
                    // Renumbers from the index, so zone labels stay 1..n after a delete.
                    labelZone.Text = Convert.ToString(i + 1);

                    TextBox newtextBoxZone = (TextBox)FindControlRecursive(Master, "txtZone" + i);
                    newtextBoxZone.Text = Request.Form[newtextBoxZone.UniqueID];

                    DropDownList newdropDownListDispatch = (DropDownList)FindControlRecursive(Master, "optDispatch" + i);
                    // A value posted by the rendered list matches an item, because the same seven
                    // items are added on every build.
                    newdropDownListDispatch.SelectedValue = Request.Form[newdropDownListDispatch.UniqueID];
                    
                    TextBox newtextBoxZoneDescription = (TextBox)FindControlRecursive(Master, "txtZoneDescription" + i);
                    newtextBoxZoneDescription.Text = Request.Form[newtextBoxZoneDescription.UniqueID];
                }
            }
        }


        

        /// <summary>
        /// Adds one responder row: it reads the count from ViewState, raises it by one and rebuilds
        /// the table with posted values restored. The zone table is rebuilt at its unchanged count
        /// too, since its rows from the previous request are gone and would otherwise vanish from
        /// the form. For example, 2 responders and 3 zones become 3 and 3.
        /// </summary>
        protected void AddResponderButton_Click(object sender, EventArgs e)
        {

            if (ViewState["ResponderRowsCount"] != null)
            {
                _numResponderRows = Convert.ToInt32(ViewState["ResponderRowsCount"].ToString());
                _numResponderRows++;
                LoadResponderTable(_numResponderRows, false);
            }

            // Add zones too
            if (ViewState["ZoneRowsCount"] != null)
            {
                _numZoneRows = Convert.ToInt32(ViewState["ZoneRowsCount"].ToString());                
                LoadZoneTable(_numZoneRows, false);               
            }
        }

        /// <summary>
        /// Removes the last responder row. For example, 3 rows become 2, and the third row's posted
        /// values are dropped because only rows 0 and 1 are rebuilt. The zones are rebuilt
        /// unchanged, so they stay on the form.
        /// </summary>
        protected void DeleteResponderButton_Click(object sender, EventArgs e)
        {
            if (ViewState["ResponderRowsCount"] != null)
            {
                _numResponderRows = Convert.ToInt32(ViewState["ResponderRowsCount"].ToString());
                _numResponderRows--;
                LoadResponderTable(_numResponderRows, false);
            }

            // Delete zones too
            if (ViewState["ZoneRowsCount"] != null)
            {
                _numZoneRows = Convert.ToInt32(ViewState["ZoneRowsCount"].ToString());           
                LoadZoneTable(_numZoneRows, false);               
            }
        }

        /// <summary>
        /// Adds one zone row and rebuilds the responder table at its unchanged count. For example,
        /// 1 zone and 2 responders become 2 and 2.
        /// </summary>
        protected void AddZoneButton_Click(object sender, EventArgs e)
        {

            if (ViewState["ZoneRowsCount"] != null)
            {
                _numZoneRows = Convert.ToInt32(ViewState["ZoneRowsCount"].ToString());
                _numZoneRows++;
                LoadZoneTable(_numZoneRows, false);
            }

            // Add responders too
            if (ViewState["ResponderRowsCount"] != null)
            {
                _numResponderRows = Convert.ToInt32(ViewState["ResponderRowsCount"].ToString());                
                LoadResponderTable(_numResponderRows, false);
            }
        }

        /// <summary>
        /// Removes the last zone row, for example 4 becomes 3, and rebuilds the responders
        /// unchanged so they stay on the form.
        /// </summary>
        protected void DeleteZoneButton_Click(object sender, EventArgs e)
        {
            if (ViewState["ZoneRowsCount"] != null)
            {
                _numZoneRows = Convert.ToInt32(ViewState["ZoneRowsCount"].ToString());
                _numZoneRows--;
                LoadZoneTable(_numZoneRows, false);
            }

            // Delete responders too
            if (ViewState["ResponderRowsCount"] != null)
            {
                _numResponderRows = Convert.ToInt32(ViewState["ResponderRowsCount"].ToString());                
                LoadResponderTable(_numResponderRows, false);
            }
        }


        /// <summary>
        /// Sends an HTML notice for the request just saved, quoting txtRequestID in the subject and
        /// in the link text. Routines.SendEmail receives a fixed address and the email entered on
        /// the form.
        /// </summary>
        protected void EmailNotification()
        {
            /* Email notification to CSR */          

            string requestID = txtRequestID.Text;
            // For example, request 57 gives a subject ending in "#57".
            string mailSubject = "Standard Environmental Notification Request #" + requestID;
            // The body is HTML, so the visible line breaks come from the br tags, not from the
            // NewLine characters.
            string mailBody =  "<font face='TAHOMA' size='2'>" + Environment.NewLine + Environment.NewLine

                            + "<b>Standard Environmental Notification</b> was submitted via <b>Standard Environmental Notification Form</b><br/><br/>"
                            + "To view details click here:  <a href='https://webadmin.monitoring.example/contentpages/MedicalSecurity/StandardEnvironmentalNotificationForm.aspx' target='_blank'>Standard Environmental Notification #" + requestID + "</a></b> <b><br/><br/>"                            
                            + "<b>LANSARA IT</b><br/><br/>";

            Routines.SendEmail("centralstation@monitoring.example", txtEmail.Text, mailSubject, mailBody);
        }


        //FindControlRecursive implementation
        public static Control FindControlRecursive(Control root, string id)
        {
            // Depth-first search: it checks the node itself, then each child in order, and returns
            // the first match, or null when no control in the tree has the ID.
            if (root.ID == id)
                return root;

            // The query is lazy and FirstOrDefault stops at the first non-null result, so later
            // siblings are not searched once a match is found. Callers pass Master, so each lookup
            // scans the page tree from the top, and an ID used twice resolves to the first in tree
            // order.
            return (from Control ctl in root.Controls select FindControlRecursive(ctl, id)).FirstOrDefault(foundCtl => foundCtl != null);
        }

        /// <summary>
        /// Fills the state dropdown from the States table, using the short name as both text and
        /// value, so cboState.SelectedValue is that short name wherever it is read or set. It runs
        /// only on first load, and the items then persist through ViewState.
        /// </summary>
        protected void StatesDropDownListLoad()
        {       
            var connection = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var command = new SqlCommand("select StateShortName From States order by StateShortName", connection);

            connection.Open();
            // CloseConnection makes disposing the reader close the connection. Binding has to
            // finish inside the using block, because a data reader can only be read while it is
            // open.
            using (SqlDataReader dr = command.ExecuteReader(CommandBehavior.CloseConnection))
            {
                cboState.DataSource = dr;
                cboState.DataTextField = "StateShortName";
                cboState.DataValueField = "StateShortName";
                cboState.DataBind();
            }
        }

    }
}
