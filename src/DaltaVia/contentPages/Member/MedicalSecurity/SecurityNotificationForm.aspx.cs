/*
 * Runs a member's form for security notification requests. A MultiView switches between a list of
 * the member's requests and an edit form, and Submit inserts or updates the request through stored
 * procedures and then sends an email notice. The request's own fields sit in fixed controls. Its
 * responder and zone rows sit in dynamic tables that are rebuilt on each postback that needs them,
 * with their row counts kept in ViewState. txtRequestID holds "0" for a new request or the stored
 * id, and every save, child-row rewrite and email reads it, while values typed into the dynamic
 * rows are read straight from Request.Form by control UniqueID.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using System.Linq;
using DaltaVia.Classes;

namespace DaltaVia.contentPages.Member.MedicalSecurity
{
    /// <summary>
    /// A new page instance serves each request, so only ViewState, Session["Member"] and the posted
    /// form carry anything between requests. Every handler rebuilds what it needs from those three.
    /// </summary>
    public class ContentPagesMemberMedicalSecuritySecurityNotificationForm : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.LinkButton buttonExit;
        /// <summary>
        /// Holds ViewFindResults, which lists the requests, and AddNewView, which holds the edit
        /// form. SubmitFind shows the list, and AddNew and Modify show the form.
        /// </summary>
        protected System.Web.UI.WebControls.MultiView MultiView;
        protected System.Web.UI.WebControls.View ViewFindResults;
        protected System.Web.UI.WebControls.Button buttonAddNew;
        protected System.Web.UI.WebControls.Repeater Repeater2;
        protected System.Web.UI.WebControls.View AddNewView;
        protected System.Web.UI.WebControls.RadioButtonList optUpdate;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
        protected System.Web.UI.WebControls.TextBox txt800inUnit;
        protected System.Web.UI.WebControls.TextBox txtSecond800inUnit;
        protected System.Web.UI.WebControls.Label txtDate;
        protected System.Web.UI.WebControls.TextBox txtActiveDate;
        protected System.Web.UI.WebControls.ImageButton Image1;
        protected AjaxControlToolkit.CalendarExtender calendarButtonExtender;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator6;
        protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected System.Web.UI.WebControls.Label txtDealerID;
        protected System.Web.UI.WebControls.TextBox txtAlarm;
        protected System.Web.UI.WebControls.RequiredFieldValidator txtAlarmRequiredfieldvalidator;
        protected System.Web.UI.WebControls.RegularExpressionValidator valAccountNo;
        protected System.Web.UI.WebControls.TextBox txtPassword;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator7;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
        protected System.Web.UI.WebControls.TextBox txtAddress1;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator9;
        protected System.Web.UI.WebControls.TextBox txtAddress2;
        protected System.Web.UI.WebControls.TextBox txtCity;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator8;
        protected System.Web.UI.WebControls.DropDownList cboState;
        protected System.Web.UI.WebControls.RequiredFieldValidator addUserGroupDropDownValidator;
        protected System.Web.UI.WebControls.TextBox txtZip;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator10;
        protected System.Web.UI.WebControls.TextBox txtPremisePhone;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator11;
        protected System.Web.UI.WebControls.TextBox txtPanelPhone;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator12;
        protected System.Web.UI.WebControls.TextBox txtPanelMake;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator13;
        protected System.Web.UI.WebControls.TextBox txtPanelFormat;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator14;
        protected System.Web.UI.WebControls.RadioButtonList optLocType;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator15;
        protected System.Web.UI.WebControls.TextBox txtDirections;
        protected System.Web.UI.WebControls.RadioButtonList optAutoTest;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator16;
        protected System.Web.UI.WebControls.RadioButtonList optOpenClose;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator17;
        protected System.Web.UI.WebControls.RadioButtonList optSensor;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator18;
        protected System.Web.UI.WebControls.RadioButtonList optAccess;
        protected System.Web.UI.WebControls.RadioButtonList optOpenCloseAccess;
        protected System.Web.UI.WebControls.Table DispatchTable;
        protected System.Web.UI.WebControls.TextBox txtFirePhone;
        protected System.Web.UI.WebControls.TextBox txtFireAreaCode;
        protected System.Web.UI.WebControls.TextBox txtFireCity;
        protected System.Web.UI.WebControls.TextBox txtFireCounty;
        protected System.Web.UI.WebControls.TextBox txtPolPhone;
        protected System.Web.UI.WebControls.TextBox txtPolAreaCode;
        protected System.Web.UI.WebControls.TextBox txtPolCity;
        protected System.Web.UI.WebControls.TextBox txtPolCounty;
        protected System.Web.UI.WebControls.TextBox txtAmbPhone;
        protected System.Web.UI.WebControls.TextBox txtAmbAreaCode;
        protected System.Web.UI.WebControls.TextBox txtAmbCity;
        protected System.Web.UI.WebControls.TextBox txtAmbCounty;
        protected System.Web.UI.WebControls.Table ResponderTable;
        protected System.Web.UI.WebControls.Button AddResponderButton;
        protected System.Web.UI.WebControls.Button DeleteResponderButton;
        protected System.Web.UI.WebControls.Table ZoneTable;
        protected System.Web.UI.WebControls.Button AddZoneButton;
        protected System.Web.UI.WebControls.Button DeleteZoneButton;
        protected System.Web.UI.WebControls.TextBox txtSubmittedBy;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator3;
        protected System.Web.UI.WebControls.TextBox txtEmail;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator4;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.TextBox txtComments;
        /// <summary>
        /// Carries the current request id across postbacks. "0" means a new request and makes
        /// Submit insert; any other value is the id loaded by Modify or returned by the insert.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtRequestID;
        protected System.Web.UI.WebControls.TextBox txtReadByRep;
        protected System.Web.UI.WebControls.Button btnCancel;
        protected System.Web.UI.WebControls.Button btnSubmit;
        protected System.Web.UI.WebControls.ValidationSummary Validationsummary1;
        /// <summary>
        /// SubmitFind replaces its select command and DealerID parameter each time it runs, so the
        /// list follows the member in session.
        /// </summary>
        protected System.Web.UI.WebControls.SqlDataSource DataSource;
        protected System.Web.UI.WebControls.SqlDataSource ZoneDataSource;
        /// <summary>
        /// Working copies of the row counts for one request; they start at 1 on every new page
        /// instance. The lasting counts live in ViewState under ResponderRowsCount and
        /// ZoneRowsCount, and the click handlers reload these fields from there.
        /// </summary>
        private int _numResponderRows = 1;
        private int _numZoneRows = 1;

        /// <summary>
        /// Does work only on the first request. On postbacks the dynamic tables start out with no
        /// generated rows, so the add, delete, submit and modify paths each call the table builders
        /// themselves.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                txtRequestID.Text = "0";
                // In a custom format "/" stands for the culture's date separator, so this gives
                // MM/dd/yyyy with slashes only where the server culture uses slashes. The value is
                // set on first load only and afterwards comes back through the validator's view
                // state.
                CompareValidator1.ValueToCompare = DateTime.Now.ToString("MM/dd/yyyy");
                
                // Seeds both counts at 1 so the add and delete handlers find a stored count on
                // their first postback; those handlers skip a table whose key is missing.
                ViewState["ResponderRowsCount"] = _numResponderRows;
                ViewState["ZoneRowsCount"] = _numZoneRows;
                // Bound once; the dropdown's items come back through view state on postbacks,
                // which Modify relies on when it selects a stored state by value.
                StatesDropDownListLoad();
                SubmitFind();
            }
        }

        protected void Exit(object s, EventArgs e)
        {
            Response.Redirect("~/contentpages/Member/MedicalSecurityForms.aspx#member");
        }

        /// <summary>
        /// Both Find overloads only hand off to SubmitFind. This one has the event-handler
        /// signature for markup wiring, and the private one below is for calls from code.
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
        /// Prepares the form for a new request. It fills the identity fields from the member in
        /// Session["Member"], which must be a MemberInfo, clears every fixed input, and builds one
        /// responder row and one zone row.
        /// </summary>
        protected void AddNew(object s, EventArgs e)
        {
            MemberInfo objMember = (MemberInfo)Session["Member"];

            txtDealerID.Text = objMember.UtilityId;
            
            // ToShortDateString follows the server's current culture.
            txtDate.Text = DateTime.Now.ToShortDateString();
            txtActiveDate.Text = DateTime.Now.ToShortDateString();

            txtEmail.Text = objMember.EmailAddress;
            txtSubmittedBy.Text = objMember.LastName + ", " + objMember.FirstName;

            // An index of -1 clears a list's selection, so its SelectedValue reads as empty until
            // the user picks an item.
            optUpdate.SelectedIndex = -1;

            txt800inUnit.Text = "";
            txtSecond800inUnit.Text = "";
            txtAlarm.Text = "";
            txtPassword.Text = "";
            txtName.Text = "";
            txtAddress1.Text = "";
            txtAddress2.Text = "";
            txtCity.Text = "";
            cboState.SelectedIndex = -1;
            txtZip.Text = "";
            txtPremisePhone.Text = "";
            txtPanelPhone.Text = "";
            txtPanelMake.Text = "";
            txtPanelFormat.Text = "";
            optLocType.SelectedIndex = -1;
            txtDirections.Text = "";
            optAutoTest.SelectedIndex = -1;
            optOpenClose.SelectedIndex = -1;
            optSensor.SelectedIndex = -1;
            optAccess.SelectedIndex = -1;
            optOpenCloseAccess.SelectedIndex = -1;

            txtAmbCity.Text = "";
            txtAmbCounty.Text = "";
            txtAmbPhone.Text = "";
            txtAmbAreaCode.Text = "";

            txtPolCity.Text = "";
            txtPolCounty.Text = "";
            txtPolPhone.Text = "";
            txtPolAreaCode.Text = "";

            txtFireCity.Text = "";
            txtFireCounty.Text = "";
            txtFirePhone.Text = "";
            txtFireAreaCode.Text = "";

            // Resetting to "0" makes the next Submit insert rather than update, even if the form
            // last showed a stored request.
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";
            
            // The row fields are still 1 on this fresh page instance, so the form starts with one
            // row of each. Passing false copies whatever values the post carries for those control
            // IDs; a post without them leaves the rows blank.
            LoadResponderTable(_numResponderRows, false);
            LoadZoneTable(_numZoneRows, false);

            MultiView.SetActiveView(AddNewView);
        }

        /// <summary>
        /// Leaves the form without saving; SubmitFind resets the request id and returns to the
        /// list.
        /// </summary>
        protected void Cancel(object s, EventArgs e)
        {
            SubmitFind();
        }

        /// <summary>
        /// Points the list's data source at the session member's UtilityId and shows the results
        /// view. It only sets the command and its parameter and doesn't run the query itself. It
        /// also resets both hidden state boxes.
        /// </summary>
        protected void SubmitFind()
        {
            MemberInfo objMember = (MemberInfo)Session["Member"];
            
            // Clearing first makes DealerID the only select parameter, whatever the collection
            // held before.
            DataSource.SelectParameters.Clear();
            DataSource.SelectParameters.Add("DealerID", objMember.UtilityId);
            // Calls GetSecurityNotificationList with @DealerID bound to the parameter added just
            // above.
            DataSource.SelectCommand = " exec GetSecurityNotificationList @DealerID = @DealerID ";

            // Leaving the form resets the request id, so a later AddNew or Submit can't act on the
            // request that was shown before.
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";

            MultiView.SetActiveView(ViewFindResults);
        }

        protected void Submit(object s, EventArgs e)
        {
            if (Page.IsValid)
            {
                if (txtRequestID.Text.Equals("0"))
                {
                    // Counts as success when ExecuteNonQuery reports more than zero rows. The
                    // insert also writes the child rows and sets txtRequestID, which
                    // EmailNotification then uses for the request number.
                    if (InsertSecurityNotificationForm() > 0)
                    {
                        Alert("addedSuccessfully", "SecurityNotification added successfully");
                        // Runs after the save, so the subject and link text carry the saved
                        // request id.
                        EmailNotification();
                    }
                    else
                    {
                        Alert("addedError", "SecurityNotification not added");
                    }
                }
                else if (UpdateSecurityNotificationForm() > 0)
                {
                    Alert("UpdateSuccessfully", "SecurityNotification updated successfully");
                    EmailNotification();
                }
                else
                {
                    Alert("UpdateError", "SecurityNotification not Updated");
                }
                // Returns to the list after success or failure alike, which also resets
                // txtRequestID to "0".
                SubmitFind();
            }
        }

        /// <summary>
        /// Registers a script block that shows a browser alert when the page renders. The name is
        /// the registration key, and a second block with the same type and key in one request is
        /// ignored, so each outcome uses its own key. The message is placed between single quotes
        /// inside the script.
        /// </summary>
        private void Alert(string name, string message)
        {
            string script = "<script language=JavaScript>alert('" + message + "');</script>";
            ClientScript.RegisterClientScriptBlock(GetType(), name, script);
            
        }

        /// <summary>
        /// Loads a stored request into the form for editing. The clicked button's CommandArgument
        /// supplies the request id, and every column name read below must match what
        /// GetSecurityNotificationForm returns. Once the fixed fields are filled, txtRequestID is
        /// set from the row so that the responder and zone loaders, which read it, fetch that
        /// request's child rows.
        /// </summary>
        protected void Modify(object s, EventArgs e)
        {
            var objItem = (System.Web.UI.WebControls.Button)s;
            var dsItemData = new DataSet();

            // SqlDataAdapter.Fill opens a closed connection itself and closes it again afterwards,
            // so no explicit Open appears here.
            var conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var cmd = new SqlCommand("GetSecurityNotificationForm", conn)
            {
                CommandType = CommandType.StoredProcedure
            };

            // CommandArgument is a string, so @RequestID goes to the procedure as text.
            cmd.Parameters.AddWithValue("@RequestID", objItem.CommandArgument);
            var adt = new SqlDataAdapter(cmd);
            adt.Fill(dsItemData, "SecurityNotification");

            // Every field comes from Rows[0]; any further rows the procedure returns are ignored.
            txtComments.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtComments"].ToString();
            txtDealerID.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtDealerID"].ToString();
            
            txtDate.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtDate"].ToString();
            txtEmail.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtEmail"].ToString();
            txtSubmittedBy.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtSubmittedBy"].ToString();

            // SelectedValue picks the item whose value equals the stored text, so the radio lists
            // and the state dropdown depend on the stored values matching their item values.
            optUpdate.SelectedValue = dsItemData.Tables["SecurityNotification"].Rows[0]["optUpdate"].ToString();

            txt800inUnit.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txt800inUnit"].ToString();
            txtSecond800inUnit.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtSecond800inUnit"].ToString();
            txtActiveDate.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtActiveDate"].ToString();

            txtAlarm.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtAlarm"].ToString();
            txtPassword.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtPassword"].ToString();
            txtName.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtName"].ToString();
            txtAddress1.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtAddress1"].ToString();
            txtAddress2.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtAddress2"].ToString();
            txtCity.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtCity"].ToString();
            cboState.SelectedValue = dsItemData.Tables["SecurityNotification"].Rows[0]["cboState"].ToString();
            txtZip.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtZip"].ToString();
            txtPremisePhone.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtPremisePhone"].ToString();
            txtPanelPhone.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtPanelPhone"].ToString();
            txtPanelMake.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtPanelMake"].ToString();
            txtPanelFormat.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtPanelFormat"].ToString();
            optLocType.SelectedValue = dsItemData.Tables["SecurityNotification"].Rows[0]["optLocType"].ToString();
            txtDirections.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtDirections"].ToString();
            optAutoTest.SelectedValue = dsItemData.Tables["SecurityNotification"].Rows[0]["optAutoTest"].ToString();
            optOpenClose.SelectedValue = dsItemData.Tables["SecurityNotification"].Rows[0]["optOpenClose"].ToString();
            optSensor.SelectedValue = dsItemData.Tables["SecurityNotification"].Rows[0]["optSensor"].ToString();

            // An empty stored value is skipped, so the list keeps its current selection rather
            // than being asked to select a value it has no item for. Example: a request saved with
            // nothing picked in optAccess was stored with an empty value, because SelectedValue is
            // empty when no item is chosen.
            if (!dsItemData.Tables["SecurityNotification"].Rows[0]["optAccess"].ToString().Equals(""))
            {
                optAccess.SelectedValue = dsItemData.Tables["SecurityNotification"].Rows[0]["optAccess"].ToString();
            }
            
            if (!dsItemData.Tables["SecurityNotification"].Rows[0]["optOpenCloseAccess"].ToString().Equals(""))
            {
                optOpenCloseAccess.SelectedValue = dsItemData.Tables["SecurityNotification"].Rows[0]["optOpenCloseAccess"].ToString();
            }

            txtAmbCity.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtAmbCity"].ToString();
            txtAmbCounty.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtAmbCounty"].ToString();
            txtAmbPhone.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtAmbPhone"].ToString();
            txtAmbAreaCode.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtAmbAreaCode"].ToString();

            txtPolCity.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtPolCity"].ToString();
            txtPolCounty.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtPolCounty"].ToString();
            txtPolPhone.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtPolPhone"].ToString();
            txtPolAreaCode.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtPolAreaCode"].ToString();

            txtFireCity.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtFireCity"].ToString();
            txtFireCounty.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtFireCounty"].ToString();
            txtFirePhone.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtFirePhone"].ToString();
            txtFireAreaCode.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["txtFireAreaCode"].ToString();

            // Must be set before LoadResponderData and LoadZoneData, which query by txtRequestID.
            // Its non-"0" value also makes the next Submit update instead of insert.
            txtRequestID.Text = dsItemData.Tables["SecurityNotification"].Rows[0]["RequestID"].ToString();
            txtReadByRep.Text = "0";
            
            // Builds the dynamic tables from the database rather than from the post, and
            // overwrites both ViewState row counts with the stored counts.
            LoadResponderData();
            LoadZoneData();

            MultiView.SetActiveView(AddNewView);
        }

        /// <summary>
        /// Writes the fixed fields of an existing request and returns the affected-row count that
        /// ExecuteNonQuery reports. The dealer id comes from the session member rather than the
        /// txtDealerID label.
        /// </summary>
        protected int UpdateSecurityNotificationForm()
        {
            var conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var cmd = new SqlCommand("UpdateSecurityNotificationForm", conn)
            {
                CommandType = System.Data.CommandType.StoredProcedure
            };
            
            // AddWithValue infers each parameter's type from its value, so every text box and
            // SelectedValue is sent as a string.
            cmd.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            cmd.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
            cmd.Parameters.AddWithValue("@txtDealerID", ((MemberInfo)Session["Member"]).UtilityId);
            // REMOTE_ADDR is the address of the connection's immediate peer.
            cmd.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            cmd.Parameters.AddWithValue("@txtDate", txtDate.Text);
            cmd.Parameters.AddWithValue("@txtComments", txtComments.Text);
            cmd.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            cmd.Parameters.AddWithValue("@optUpdate", optUpdate.SelectedValue);

            cmd.Parameters.AddWithValue("@txt800inUnit", txt800inUnit.Text);
            cmd.Parameters.AddWithValue("@txtSecond800inUnit", txtSecond800inUnit.Text);
            cmd.Parameters.AddWithValue("@txtActiveDate", txtActiveDate.Text);
            cmd.Parameters.AddWithValue("@txtAlarm", txtAlarm.Text);
            cmd.Parameters.AddWithValue("@txtPassword", txtPassword.Text);
            cmd.Parameters.AddWithValue("@txtName", txtName.Text);
            cmd.Parameters.AddWithValue("@txtAddress1", txtAddress1.Text);
            cmd.Parameters.AddWithValue("@txtAddress2", txtAddress2.Text);
            cmd.Parameters.AddWithValue("@txtCity", txtCity.Text);
            cmd.Parameters.AddWithValue("@cboState", cboState.SelectedValue);
            cmd.Parameters.AddWithValue("@txtZip", txtZip.Text);
            cmd.Parameters.AddWithValue("@txtPremisePhone", txtPremisePhone.Text);
            cmd.Parameters.AddWithValue("@txtPanelPhone", txtPanelPhone.Text);
            cmd.Parameters.AddWithValue("@txtPanelMake", txtPanelMake.Text);
            cmd.Parameters.AddWithValue("@txtPanelFormat", txtPanelFormat.Text);
            cmd.Parameters.AddWithValue("@optLocType", optLocType.SelectedValue);
            cmd.Parameters.AddWithValue("@txtDirections", txtDirections.Text);

            cmd.Parameters.AddWithValue("@optAutoTest", optAutoTest.SelectedValue);
            cmd.Parameters.AddWithValue("@optOpenClose", optOpenClose.SelectedValue);
            cmd.Parameters.AddWithValue("@optSensor", optSensor.SelectedValue);
            cmd.Parameters.AddWithValue("@optAccess", optAccess.SelectedValue);
            cmd.Parameters.AddWithValue("@optOpenCloseAccess", optOpenCloseAccess.SelectedValue);

            cmd.Parameters.AddWithValue("@txtAmbCity", txtAmbCity.Text);
            cmd.Parameters.AddWithValue("@txtAmbCounty", txtAmbCounty.Text);
            cmd.Parameters.AddWithValue("@txtAmbPhone", txtAmbPhone.Text);
            cmd.Parameters.AddWithValue("@txtAmbAreaCode", txtAmbAreaCode.Text);

            cmd.Parameters.AddWithValue("@txtPolCity", txtPolCity.Text);
            cmd.Parameters.AddWithValue("@txtPolCounty", txtPolCounty.Text);
            cmd.Parameters.AddWithValue("@txtPolPhone", txtPolPhone.Text);
            cmd.Parameters.AddWithValue("@txtPolAreaCode", txtPolAreaCode.Text);

            cmd.Parameters.AddWithValue("@txtFireCity", txtFireCity.Text);
            cmd.Parameters.AddWithValue("@txtFireCounty", txtFireCounty.Text);
            cmd.Parameters.AddWithValue("@txtFirePhone", txtFirePhone.Text);
            cmd.Parameters.AddWithValue("@txtFireAreaCode", txtFireAreaCode.Text);
            
            int rowsAffected;
            // Disposing the connection at the end of the using block closes it, even when
            // ExecuteNonQuery throws.
            using (conn)
            {
                conn.Open();
                // ExecuteNonQuery returns -1 when the procedure suppresses row counts, and that
                // value counts as failure both here and in Submit.
                rowsAffected = cmd.ExecuteNonQuery();
            }

            // The child rows change with a request of the member's own.
            if (rowsAffected > 0)
            {
                // Each child method deletes its own rows for the request and inserts the rows
                // posted for it, so responders and zones don't depend on each other's order.
                UpdateResponders();
                UpdateZones();
            }

            return rowsAffected;
        }

        protected int InsertSecurityNotificationForm()
        {
            var conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var cmd = new SqlCommand("InsertSecurityNotificationForm", conn);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;

            cmd.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            cmd.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
            // Takes the dealer id from the txtDealerID label that AddNew filled from the session
            // member, while the update reads the session directly.
            cmd.Parameters.AddWithValue("@txtDealerID", txtDealerID.Text);
            cmd.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            cmd.Parameters.AddWithValue("@txtDate", txtDate.Text);
            cmd.Parameters.AddWithValue("@txtComments", txtComments.Text);
            cmd.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);
            // SelectedValue is empty when no item is chosen, so an unanswered list is saved as an
            // empty string.
            cmd.Parameters.AddWithValue("@optUpdate", optUpdate.SelectedValue);

            cmd.Parameters.AddWithValue("@txt800inUnit", txt800inUnit.Text);
            cmd.Parameters.AddWithValue("@txtSecond800inUnit", txtSecond800inUnit.Text);
            cmd.Parameters.AddWithValue("@txtActiveDate", txtActiveDate.Text);
            cmd.Parameters.AddWithValue("@txtAlarm", txtAlarm.Text);
            cmd.Parameters.AddWithValue("@txtPassword", txtPassword.Text);
            cmd.Parameters.AddWithValue("@txtName", txtName.Text);
            cmd.Parameters.AddWithValue("@txtAddress1", txtAddress1.Text);
            cmd.Parameters.AddWithValue("@txtAddress2", txtAddress2.Text);
            cmd.Parameters.AddWithValue("@txtCity", txtCity.Text);
            cmd.Parameters.AddWithValue("@cboState", cboState.SelectedValue);
            cmd.Parameters.AddWithValue("@txtZip", txtZip.Text);
            cmd.Parameters.AddWithValue("@txtPremisePhone", txtPremisePhone.Text);
            cmd.Parameters.AddWithValue("@txtPanelPhone", txtPanelPhone.Text);
            cmd.Parameters.AddWithValue("@txtPanelMake", txtPanelMake.Text);
            cmd.Parameters.AddWithValue("@txtPanelFormat", txtPanelFormat.Text);
            cmd.Parameters.AddWithValue("@optLocType", optLocType.SelectedValue);
            cmd.Parameters.AddWithValue("@txtDirections", txtDirections.Text);

            cmd.Parameters.AddWithValue("@optAutoTest", optAutoTest.SelectedValue);
            cmd.Parameters.AddWithValue("@optOpenClose", optOpenClose.SelectedValue);
            cmd.Parameters.AddWithValue("@optSensor", optSensor.SelectedValue);
            cmd.Parameters.AddWithValue("@optAccess", optAccess.SelectedValue);
            cmd.Parameters.AddWithValue("@optOpenCloseAccess", optOpenCloseAccess.SelectedValue);

            cmd.Parameters.AddWithValue("@txtAmbCity", txtAmbCity.Text);
            cmd.Parameters.AddWithValue("@txtAmbCounty", txtAmbCounty.Text);
            cmd.Parameters.AddWithValue("@txtAmbPhone", txtAmbPhone.Text);
            cmd.Parameters.AddWithValue("@txtAmbAreaCode", txtAmbAreaCode.Text);

            cmd.Parameters.AddWithValue("@txtPolCity", txtPolCity.Text);
            cmd.Parameters.AddWithValue("@txtPolCounty", txtPolCounty.Text);
            cmd.Parameters.AddWithValue("@txtPolPhone", txtPolPhone.Text);
            cmd.Parameters.AddWithValue("@txtPolAreaCode", txtPolAreaCode.Text);

            cmd.Parameters.AddWithValue("@txtFireCity", txtFireCity.Text);
            cmd.Parameters.AddWithValue("@txtFireCounty", txtFireCounty.Text);
            cmd.Parameters.AddWithValue("@txtFirePhone", txtFirePhone.Text);
            cmd.Parameters.AddWithValue("@txtFireAreaCode", txtFireAreaCode.Text);

            // Added as an Int output parameter with no value; the procedure must assign it,
            // because its value is cast to int below.
            cmd.Parameters.Add("@RequestID", System.Data.SqlDbType.Int);
            cmd.Parameters["@RequestID"].Direction = System.Data.ParameterDirection.Output;

            int rowsAffected;
            using (conn)
            {
                conn.Open();
                rowsAffected = cmd.ExecuteNonQuery();
            }

            // Output values are readable only after ExecuteNonQuery has finished. The cast needs a
            // non-null int, and the resulting text, such as "57", is what UpdateResponders,
            // UpdateZones and EmailNotification read.
            txtRequestID.Text = ((int)cmd.Parameters["@RequestID"].Value).ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Must come after the id is assigned above; before that, txtRequestID still reads "0".
            UpdateResponders();

            UpdateZones();

            return rowsAffected;

        }       

        /// <summary>
        /// Replaces the request's responder rows by deleting all of them and then inserting one per
        /// row shown on the form. The responder controls are created here, inside the click
        /// handling, too late in the page cycle to receive posted values. So each value is read
        /// from Request.Form under the control's UniqueID, which matches the posted name only while
        /// the IDs and containers are the same as when the rows were rendered.
        /// </summary>
        private void UpdateResponders()
        {
            var conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var cmd = new SqlCommand("DeleteSecurityNotificationResponder", conn);
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            cmd.CommandType = CommandType.StoredProcedure;

            conn.Open();
            cmd.ExecuteNonQuery();
            conn.Close();

            // This is the count written by the last table build or add/delete click, which matches
            // the rows the browser rendered and posted. Example: with ResponderRowsCount 3, rows 0
            // to 2 are built and inserted with @txtRespNum 1, 2 and 3.
            int responderCount = (int)ViewState["ResponderRowsCount"];
            // Passing true skips SetPreviousResponderData; the loop below reads the posted values
            // itself.
            LoadResponderTable(responderCount, true);

            for (int i = 0; i < responderCount; i++)
            {
                // The label only confirms that row i was built. Its text isn't sent, because
                // @txtRespNum is computed as i + 1.
                if (FindControlRecursive(Master, "txtRespNum" + i.ToString()) is System.Web.UI.WebControls.Label responderNumber)
                {
                    cmd = new SqlCommand("InsertSecurityNotificationResponder", conn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };

                    cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
                    cmd.Parameters.AddWithValue("@txtRespNum", i + 1);

                    var txtRespName = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtRespName" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtRespName", Request.Form[txtRespName.UniqueID]);

                    var chkKeys = (System.Web.UI.WebControls.CheckBox)FindControlRecursive(Master, "chkKeys" + i.ToString());
                    // Browsers post a checked box as "on" and leave out an unchecked one, so a
                    // missing key means false.
                    cmd.Parameters.AddWithValue("@chkKeys", Request.Form[chkKeys.UniqueID] != null && Request.Form[chkKeys.UniqueID] == "on");

                    var txtRespPass = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtRespPass" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtRespPass", Request.Form[txtRespPass.UniqueID]);

                    var txtHomeNum = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtHomeNum" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtHomeNum", Request.Form[txtHomeNum.UniqueID]);

                    var txtCellNum = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtCellNum" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtCellNum", Request.Form[txtCellNum.UniqueID]);

                    var txtBusNum = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtBusNum" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtBusNum", Request.Form[txtBusNum.UniqueID]);

                    // The same connection object is opened and closed around each insert, and
                    // connection pooling keeps the reopen cheap.
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }

        }
        
        private void UpdateZones()
        {
            var conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var cmd = new SqlCommand("DeleteSecurityNotificationZone", conn);
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            cmd.CommandType = CommandType.StoredProcedure;

            conn.Open();
            cmd.ExecuteNonQuery();
            conn.Close();

            // Example: ZoneRowsCount 2 writes zones 1 and 2 from the posted fields suffixed 0 and
            // 1.
            int zoneCount = (int)ViewState["ZoneRowsCount"];
            LoadZoneTable(zoneCount, true);

            for (int i = 0; i < zoneCount; i++)
            {
                if (FindControlRecursive(Master, "txtZoneNum" + i.ToString()) is System.Web.UI.WebControls.Label zoneNumber)
                {
                    cmd = new SqlCommand("InsertSecurityNotificationZone", conn) { CommandType = System.Data.CommandType.StoredProcedure };

                    cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
                    cmd.Parameters.AddWithValue("@txtZoneNum", i + 1);

                    var txtZone = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtZone" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtZone", Request.Form[txtZone.UniqueID]);

                    var optDispatch = (System.Web.UI.WebControls.DropDownList)FindControlRecursive(Master, "optDispatch" + i.ToString());
                    // The dropdown posts its selected item's value, which for these items equals
                    // the display text, for example "C: Verify/RP/Dispatch". That text is what
                    // gets stored and what LoadZoneData later selects by.
                    cmd.Parameters.AddWithValue("@optDispatch", Request.Form[optDispatch.UniqueID]);

                    var txtZoneDescription = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtZoneDescription" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtZoneDescription", Request.Form[txtZoneDescription.UniqueID]);

                    var chkAudible = (System.Web.UI.WebControls.CheckBox)FindControlRecursive(Master, "chkAudible" + i.ToString());
                    // The audible and verify flags are true only when the box was posted as "on".
                    cmd.Parameters.AddWithValue("@chkAudible", Request.Form[chkAudible.UniqueID] != null && Request.Form[chkAudible.UniqueID] == "on");

                    var chkVerify = (System.Web.UI.WebControls.CheckBox)FindControlRecursive(Master, "chkVerify" + i.ToString());
                    cmd.Parameters.AddWithValue("@chkVerify", Request.Form[chkVerify.UniqueID] != null && Request.Form[chkVerify.UniqueID] == "on");

                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }

        }

        /// <summary>
        /// Appends rowsCount responder rows to ResponderTable, each with controls whose IDs end in
        /// the row index, such as txtRespName0 and txtRespName1. It adds rows and never removes
        /// any, and generated rows aren't kept between requests, so each postback starts from the
        /// rows the markup declares. With save false the new rows are refilled from the post, which
        /// keeps typed input across add and delete clicks; with save true they stay empty because
        /// UpdateResponders reads the post itself.
        /// </summary>
        protected void LoadResponderTable(int rowsCount, bool save)
        {
            for (int i = 0; i < rowsCount; i++)
            {
                var row = new System.Web.UI.WebControls.TableRow();

                var responderNumberCell = new System.Web.UI.WebControls.TableCell();
                // The label shows the 1-based number i + 1, while the IDs use the 0-based index.
                var responderNumber = new System.Web.UI.WebControls.Label
                {
                    ID = "txtRespNum" + i.ToString(),
                    EnableViewState = true,
                    Text = Convert.ToString(i + 1),
                    Width = System.Web.UI.WebControls.Unit.Pixel(50)
                };

                responderNumberCell.Controls.Add(responderNumber);
                row.Cells.Add(responderNumberCell);

                var txtRespNameCell = new System.Web.UI.WebControls.TableCell();
                // The length caps (30 for the name, 12 for the password, 15 for each phone) are
                // rendered as the inputs' maxlength attributes.
                var txtRespName = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtRespName" + i.ToString(),
                    EnableViewState = true,
                    Text = "",
                    Width = System.Web.UI.WebControls.Unit.Pixel(150),
                    MaxLength = 30
                };

                txtRespNameCell.Controls.Add(txtRespName);
                row.Cells.Add(txtRespNameCell);

                var chkKeysCell = new System.Web.UI.WebControls.TableCell();
                var chkKeys = new System.Web.UI.WebControls.CheckBox
                {
                    ID = "chkKeys" + i.ToString(),
                    EnableViewState = true,
                    Checked = false
                };

                chkKeysCell.Controls.Add(chkKeys);
                row.Cells.Add(chkKeysCell);

                var txtRespPassCell = new System.Web.UI.WebControls.TableCell();
                var txtRespPass = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtRespPass" + i.ToString(),
                    EnableViewState = true,
                    Text = "",
                    Width = System.Web.UI.WebControls.Unit.Pixel(100),
                    MaxLength = 12
                };

                txtRespPassCell.Controls.Add(txtRespPass);
                row.Cells.Add(txtRespPassCell);

                var txtHomeNumCell = new System.Web.UI.WebControls.TableCell();
                var txtHomeNum = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtHomeNum" + i.ToString(),
                    EnableViewState = true,
                    Text = "",
                    Width = System.Web.UI.WebControls.Unit.Pixel(100),
                    MaxLength = 15
                };

                txtHomeNumCell.Controls.Add(txtHomeNum);
                row.Cells.Add(txtHomeNumCell);

                var txtCellNumCell = new System.Web.UI.WebControls.TableCell();
                var txtCellNum = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtCellNum" + i.ToString(),
                    EnableViewState = true,
                    Text = "",
                    Width = System.Web.UI.WebControls.Unit.Pixel(100),
                    MaxLength = 15
                };

                txtCellNumCell.Controls.Add(txtCellNum);
                row.Cells.Add(txtCellNumCell);


                var txtBusNumCell = new System.Web.UI.WebControls.TableCell();
                var txtBusNum = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtBusNum" + i.ToString(),
                    EnableViewState = true,
                    Text = "",
                    Width = System.Web.UI.WebControls.Unit.Pixel(100),
                    MaxLength = 15
                };

                txtBusNumCell.Controls.Add(txtBusNum);
                row.Cells.Add(txtBusNumCell);

                ResponderTable.Rows.Add(row);
            }

            // Refills the controls just built from the posted form. A row that wasn't posted, such
            // as the one an add click appends, gets no posted text and shows blank.
            if (!save)
            {
                SetPreviousResponderData(rowsCount);
            }

            // The delete button shows only when there is more than one row, so the page offers no
            // way through it to drop below one row. Example: 2 rows show the button, and deleting
            // down to 1 hides it.
            if (rowsCount > 1)
            {
                DeleteResponderButton.Visible = true;
            }
            else
            {
                DeleteResponderButton.Visible = false;
            }

            // Written last so the stored count always matches the rows just built, which is what
            // the next click or save reads.
            ViewState["ResponderRowsCount"] = rowsCount;
        }

        /// <summary>
        /// Builds zone rows the same way LoadResponderTable builds responder rows. Each row has a
        /// number label, zone text, a dispatch dropdown, a description, and audible and verify
        /// checkboxes, and the count is kept under ZoneRowsCount.
        /// </summary>
        protected void LoadZoneTable(int rowsCount, bool save)
        {
            for (int i = 0; i < rowsCount; i++)
            {
                var row = new System.Web.UI.WebControls.TableRow();

                var zoneNumberCell = new System.Web.UI.WebControls.TableCell();
                var zoneNumber = new System.Web.UI.WebControls.Label
                {
                    ID = "txtZoneNum" + i.ToString(),
                    EnableViewState = true,
                    Text = Convert.ToString(i + 1),
                    Width = System.Web.UI.WebControls.Unit.Pixel(25)
                };

                zoneNumberCell.Controls.Add(zoneNumber);
                row.Cells.Add(zoneNumberCell);

                var txtZoneCell = new System.Web.UI.WebControls.TableCell();
                var txtZone = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtZone" + i.ToString(),
                    EnableViewState = true,
                    Text = "",
                    Width = System.Web.UI.WebControls.Unit.Pixel(150),
                    MaxLength = 10
                };

                txtZoneCell.Controls.Add(txtZone);
                row.Cells.Add(txtZoneCell);

                var optDispatchCell = new System.Web.UI.WebControls.TableCell();
                var optDispatch = new System.Web.UI.WebControls.DropDownList
                {
                    ID = "optDispatch" + i.ToString(),
                    Width = System.Web.UI.WebControls.Unit.Pixel(150),
                    EnableViewState = true

                };

                // ListItem(text) makes each item's value equal its text, so the full text, such as
                // "A: Verify/Dispatch/RP", is what posts and what SetPreviousZoneData and
                // LoadZoneData select by.
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("A: Verify/Dispatch/RP"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("B: Dispatch/Verify/RP"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("C: Verify/RP/Dispatch"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("D: No Verify/Dispatch/RP"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("E: Premise/RP"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("F: Dealer Only"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("Z: Log Only"));
                // A new zone row defaults to the first dispatch option.
                optDispatch.SelectedIndex = 0;

                optDispatchCell.Controls.Add(optDispatch);
                row.Cells.Add(optDispatchCell);


                var txtZoneDescriptionCell = new System.Web.UI.WebControls.TableCell();
                var txtZoneDescription = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtZoneDescription" + i.ToString(),
                    EnableViewState = true,
                    Text = "",
                    Width = System.Web.UI.WebControls.Unit.Pixel(150),
                    MaxLength = 100
                };

                txtZoneDescriptionCell.Controls.Add(txtZoneDescription);
                row.Cells.Add(txtZoneDescriptionCell);

                var chkAudibleCell = new System.Web.UI.WebControls.TableCell();
                var chkAudible = new System.Web.UI.WebControls.CheckBox
                {
                    ID = "chkAudible" + i.ToString(),
                    EnableViewState = true,
                    Checked = false
                };

                chkAudibleCell.Controls.Add(chkAudible);
                row.Cells.Add(chkAudibleCell);


                var chkVerifyCell = new System.Web.UI.WebControls.TableCell();
                var chkVerify = new System.Web.UI.WebControls.CheckBox
                {
                    ID = "chkVerify" + i.ToString(),
                    EnableViewState = true,
                    Checked = false
                };

                chkVerifyCell.Controls.Add(chkVerify);
                row.Cells.Add(chkVerifyCell);


                ZoneTable.Rows.Add(row);
            }

            // With save false the zone controls are refilled from the post, as for responders.
            if (!save)
            {
                SetPreviousZoneData(rowsCount);
            }

            if (rowsCount > 1)
            {
                DeleteZoneButton.Visible = true;
            }
            else
            {
                DeleteZoneButton.Visible = false;
            }

            ViewState["ZoneRowsCount"] = rowsCount;
        }

        /// <summary>
        /// Fills ResponderTable from the stored responder rows of the request in txtRequestID
        /// instead of from the post. It uses the same control IDs as LoadResponderTable, so a later
        /// save finds the same UniqueIDs. With no stored rows the table gets no generated rows, the
        /// delete button is hidden and ResponderRowsCount becomes 0, so an add click then builds 0
        /// + 1 = 1 row.
        /// </summary>
        private void LoadResponderData()
        {
            var dsRespondersData = new DataSet();

            var conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var cmd = new SqlCommand("GetSecurityNotificationResponder", conn)
            {
                CommandType = CommandType.StoredProcedure
            };

            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            var adt = new SqlDataAdapter(cmd);
            // Fill opens and closes the connection itself.
            adt.Fill(dsRespondersData, "SecurityNotificationResponder");

            int responderCount = dsRespondersData.Tables["SecurityNotificationResponder"].Rows.Count;

            for (int i = 0; i < responderCount; i++)
            {
                var row = new System.Web.UI.WebControls.TableRow();

                var responderNumberCell = new System.Web.UI.WebControls.TableCell();
                var responderNumber = new System.Web.UI.WebControls.Label
                {
                    ID = "txtRespNum" + i.ToString(),
                    EnableViewState = true,
                    Text = dsRespondersData.Tables["SecurityNotificationResponder"].Rows[i]["txtRespNum"].ToString(),
                    Width = System.Web.UI.WebControls.Unit.Pixel(50)
                };

                responderNumberCell.Controls.Add(responderNumber);
                row.Cells.Add(responderNumberCell);

                var txtRespNameCell = new System.Web.UI.WebControls.TableCell();
                var txtRespName = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtRespName" + i.ToString(),
                    EnableViewState = true,
                    Text = dsRespondersData.Tables["SecurityNotificationResponder"].Rows[i]["txtRespName"].ToString(),
                    Width = System.Web.UI.WebControls.Unit.Pixel(150),
                    MaxLength = 30
                };

                txtRespNameCell.Controls.Add(txtRespName);
                row.Cells.Add(txtRespNameCell);

                var chkKeysCell = new System.Web.UI.WebControls.TableCell();
                var chkKeys = new System.Web.UI.WebControls.CheckBox
                {
                    ID = "chkKeys" + i.ToString(),
                    EnableViewState = true,
                    Checked = (bool)dsRespondersData.Tables["SecurityNotificationResponder"].Rows[i]["chkKeys"]
                };

                chkKeysCell.Controls.Add(chkKeys);
                row.Cells.Add(chkKeysCell);

                var txtRespPassCell = new System.Web.UI.WebControls.TableCell();
                var txtRespPass = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtRespPass" + i.ToString(),
                    EnableViewState = true,
                    Text = dsRespondersData.Tables["SecurityNotificationResponder"].Rows[i]["txtRespPass"].ToString(),
                    Width = System.Web.UI.WebControls.Unit.Pixel(100),
                    MaxLength = 12
                };

                txtRespPassCell.Controls.Add(txtRespPass);
                row.Cells.Add(txtRespPassCell);

                var txtHomeNumCell = new System.Web.UI.WebControls.TableCell();
                var txtHomeNum = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtHomeNum" + i.ToString(),
                    EnableViewState = true,
                    Text = dsRespondersData.Tables["SecurityNotificationResponder"].Rows[i]["txtHomeNum"].ToString(),
                    Width = System.Web.UI.WebControls.Unit.Pixel(100),
                    MaxLength = 15
                };

                txtHomeNumCell.Controls.Add(txtHomeNum);
                row.Cells.Add(txtHomeNumCell);


                var txtCellNumCell = new System.Web.UI.WebControls.TableCell();
                var txtCellNum = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtCellNum" + i.ToString(),
                    EnableViewState = true,
                    Text = dsRespondersData.Tables["SecurityNotificationResponder"].Rows[i]["txtCellNum"].ToString(),
                    Width = System.Web.UI.WebControls.Unit.Pixel(100),
                    MaxLength = 15
                };

                txtCellNumCell.Controls.Add(txtCellNum);
                row.Cells.Add(txtCellNumCell);

                var txtBusNumCell = new System.Web.UI.WebControls.TableCell();
                var txtBusNum = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtBusNum" + i.ToString(),
                    EnableViewState = true,
                    Text = dsRespondersData.Tables["SecurityNotificationResponder"].Rows[i]["txtBusNum"].ToString(),
                    Width = System.Web.UI.WebControls.Unit.Pixel(100),
                    MaxLength = 15
                };

                txtBusNumCell.Controls.Add(txtBusNum);
                row.Cells.Add(txtBusNumCell);

                ResponderTable.Rows.Add(row);
            }

            if (responderCount > 1)
            {
                DeleteResponderButton.Visible = true;
            }
            else
            {
                DeleteResponderButton.Visible = false;
            }

            ViewState["ResponderRowsCount"] = responderCount;

        }

        /// <summary>
        /// Does for zones what LoadResponderData does for responders, and also restores each zone's
        /// dispatch choice by value and both checkbox flags by casting their columns to bool.
        /// </summary>
        private void LoadZoneData()
        {
            var dsZoneData = new DataSet();

            var conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var cmd = new SqlCommand("GetSecurityNotificationZone", conn)
            {
                CommandType = CommandType.StoredProcedure
            };

            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            var adt = new SqlDataAdapter(cmd);
            adt.Fill(dsZoneData, "SecurityNotificationZone");

            int zoneCount = dsZoneData.Tables["SecurityNotificationZone"].Rows.Count;

            for (int i = 0; i < zoneCount; i++)
            {
                var row = new System.Web.UI.WebControls.TableRow();

                var zoneNumberCell = new System.Web.UI.WebControls.TableCell();
                var zoneNumber = new System.Web.UI.WebControls.Label
                {
                    ID = "txtZoneNum" + i.ToString(),
                    EnableViewState = true,
                    Text = dsZoneData.Tables["SecurityNotificationZone"].Rows[i]["txtZoneNum"].ToString(),
                    Width = System.Web.UI.WebControls.Unit.Pixel(25)
                };

                zoneNumberCell.Controls.Add(zoneNumber);
                row.Cells.Add(zoneNumberCell);

                var txtZoneCell = new System.Web.UI.WebControls.TableCell();
                var txtZone = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtZone" + i.ToString(),
                    EnableViewState = true,
                    Text = dsZoneData.Tables["SecurityNotificationZone"].Rows[i]["txtZone"].ToString(),
                    Width = System.Web.UI.WebControls.Unit.Pixel(150),
                    MaxLength = 10
                };

                txtZoneCell.Controls.Add(txtZone);
                row.Cells.Add(txtZoneCell);

                var optDispatchCell = new System.Web.UI.WebControls.TableCell();
                var optDispatch = new System.Web.UI.WebControls.DropDownList
                {
                    ID = "optDispatch" + i.ToString(),
                    Width = System.Web.UI.WebControls.Unit.Pixel(150),
                    EnableViewState = true
                };

                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("A: Verify/Dispatch/RP"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("B: Dispatch/Verify/RP"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("C: Verify/RP/Dispatch"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("D: No Verify/Dispatch/RP"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("E: Premise/RP"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("F: Dealer Only"));
                optDispatch.Items.Add(new System.Web.UI.WebControls.ListItem("Z: Log Only"));
                // The stored text must exactly equal one of the seven item values above, because
                // SelectedValue selects by value.
                optDispatch.SelectedValue = dsZoneData.Tables["SecurityNotificationZone"].Rows[i]["optDispatch"].ToString();

                optDispatchCell.Controls.Add(optDispatch);
                row.Cells.Add(optDispatchCell);


                var txtZoneDescriptionCell = new System.Web.UI.WebControls.TableCell();
                var txtZoneDescription = new System.Web.UI.WebControls.TextBox
                {
                    ID = "txtZoneDescription" + i.ToString(),
                    EnableViewState = true,
                    Text = dsZoneData.Tables["SecurityNotificationZone"].Rows[i]["txtZoneDescription"].ToString(),
                    Width = System.Web.UI.WebControls.Unit.Pixel(250),
                    MaxLength = 100
                };

                txtZoneDescriptionCell.Controls.Add(txtZoneDescription);
                row.Cells.Add(txtZoneDescriptionCell);

                var chkAudibleCell = new System.Web.UI.WebControls.TableCell();
                var chkAudible = new System.Web.UI.WebControls.CheckBox
                {
                    ID = "chkAudible" + i.ToString(),
                    EnableViewState = true,
                    Checked = (bool)dsZoneData.Tables["SecurityNotificationZone"].Rows[i]["chkAudible"]
                };

                chkAudibleCell.Controls.Add(chkAudible);
                row.Cells.Add(chkAudibleCell);


                var chkVerifyCell = new System.Web.UI.WebControls.TableCell();
                var chkVerify = new System.Web.UI.WebControls.CheckBox
                {
                    ID = "chkVerify" + i.ToString(),
                    EnableViewState = true,
                    Checked = (bool)dsZoneData.Tables["SecurityNotificationZone"].Rows[i]["chkVerify"]
                };

                chkVerifyCell.Controls.Add(chkVerify);
                row.Cells.Add(chkVerifyCell);


                ZoneTable.Rows.Add(row);
            }

            if (zoneCount > 1)
            {
                DeleteZoneButton.Visible = true;
            }
            else
            {
                DeleteZoneButton.Visible = false;
            }

            ViewState["ZoneRowsCount"] = zoneCount;

        }

        /// <summary>
        /// Copies posted values into freshly built responder controls, so typed input survives the
        /// postbacks that rebuild the table. Rows are looked up by ID from Master downward, and a
        /// missing label means row i wasn't built, so that row is skipped. A row with no posted
        /// keys, like the new last row after an add, ends up blank.
        /// </summary>
        private void SetPreviousResponderData(int rowsCount)
        {
            for (int i = 0; i < rowsCount; i++)
            {
                var responderNumber = (System.Web.UI.WebControls.Label)FindControlRecursive(Master, "txtRespNum" + i.ToString());
                if (responderNumber != null)
                {
                    responderNumber.Text = Convert.ToString(i + 1);
                    var txtRespName = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtRespName" + i.ToString());
                    txtRespName.Text = Request.Form[txtRespName.UniqueID];
                    var chkKeys = (System.Web.UI.WebControls.CheckBox)FindControlRecursive(Master, "chkKeys" + i.ToString());
                    chkKeys.Checked = Request.Form[chkKeys.UniqueID] != null && Request.Form[chkKeys.UniqueID] == "on";
                    var txtRespPass = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtRespPass" + i.ToString());
                    txtRespPass.Text = Request.Form[txtRespPass.UniqueID];
                    var txtHomeNum = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtHomeNum" + i.ToString());
                    txtHomeNum.Text = Request.Form[txtHomeNum.UniqueID];
                    var txtCellNum = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtCellNum" + i.ToString());
                    txtCellNum.Text = Request.Form[txtCellNum.UniqueID];
                    var txtBusNum = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtBusNum" + i.ToString());
                    txtBusNum.Text = Request.Form[txtBusNum.UniqueID];
                }
            }
        }

        /// <summary>
        /// Restores zone text, dispatch choice, description and both checkboxes from the post, the
        /// same way SetPreviousResponderData restores responder rows.
        /// </summary>
        private void SetPreviousZoneData(int rowsCount)
        {
            for (int i = 0; i < rowsCount; i++)
            {
                var txtZoneNum = (System.Web.UI.WebControls.Label)FindControlRecursive(Master, "txtZoneNum" + i.ToString());
                if (txtZoneNum != null)
                {
                    txtZoneNum.Text = Convert.ToString(i + 1);
                    var txtZone = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtZone" + i.ToString());
                    txtZone.Text = Request.Form[txtZone.UniqueID];
                    var optDispatch = (System.Web.UI.WebControls.DropDownList)FindControlRecursive(Master, "optDispatch" + i.ToString());
                    // Selects the posted dispatch value, which is one of the item texts because
                    // the dropdown posts its item values.
                    optDispatch.SelectedValue = Request.Form[optDispatch.UniqueID];
                    var txtZoneDescription = (System.Web.UI.WebControls.TextBox)FindControlRecursive(Master, "txtZoneDescription" + i.ToString());
                    txtZoneDescription.Text = Request.Form[txtZoneDescription.UniqueID];
                    var chkAudible = (System.Web.UI.WebControls.CheckBox)FindControlRecursive(Master, "chkAudible" + i.ToString());
                    chkAudible.Checked = Request.Form[chkAudible.UniqueID] != null && Request.Form[chkAudible.UniqueID] == "on";
                    var chkVerify = (System.Web.UI.WebControls.CheckBox)FindControlRecursive(Master, "chkVerify" + i.ToString());
                    chkVerify.Checked = Request.Form[chkVerify.UniqueID] != null && Request.Form[chkVerify.UniqueID] == "on";
                }
            }
        }

        /// <summary>
        /// Grows the responder table by one and rebuilds the zone table at its current size. Both
        /// tables are rebuilt on every click, because Page_Load doesn't recreate their rows on
        /// postbacks and they would otherwise be missing from the response. Example:
        /// ResponderRowsCount 2 and ZoneRowsCount 3 give 3 responder rows, the third blank, and the
        /// same 3 zone rows with their posted values.
        /// </summary>
        protected void AddResponderButton_Click(object sender, EventArgs e)
        {
            if (ViewState["ResponderRowsCount"] != null)
            {
                // Convert.ToInt32 on the ToString form reads the boxed int that the table builders
                // stored.
                _numResponderRows = Convert.ToInt32(ViewState["ResponderRowsCount"].ToString());
                _numResponderRows++;

                LoadResponderTable(_numResponderRows, false);
            }

            // The zone rows are rebuilt with their posted values, or they wouldn't appear in this
            // response.
            if (ViewState["ZoneRowsCount"] != null)
            {
                _numZoneRows = Convert.ToInt32(ViewState["ZoneRowsCount"].ToString());
                LoadZoneTable(_numZoneRows, false);
            }

        }

        /// <summary>
        /// Shrinks the responder table by rebuilding it with one fewer row; the last row's posted
        /// values are never read. Example: 3 rows become 2, keeping the first two. The zone table
        /// is rebuilt unchanged.
        /// </summary>
        protected void DeleteResponderButton_Click(object sender, System.EventArgs e)
        {
            if (ViewState["ResponderRowsCount"] != null)
            {
                _numResponderRows = Convert.ToInt32(ViewState["ResponderRowsCount"].ToString());
                _numResponderRows--;

                LoadResponderTable(_numResponderRows, false);
            }

            if (ViewState["ZoneRowsCount"] != null)
            {
                _numZoneRows = Convert.ToInt32(ViewState["ZoneRowsCount"].ToString());
                LoadZoneTable(_numZoneRows, false);
            }

        }
        
        /// <summary>
        /// Grows the zone table by one and rebuilds the responder table at its current size, for
        /// the same reason the responder add does the reverse.
        /// </summary>
        protected void AddZoneButton_Click(object sender, EventArgs e)
        {
            if (ViewState["ZoneRowsCount"] != null)
            {
                _numZoneRows = Convert.ToInt32(ViewState["ZoneRowsCount"].ToString());
                _numZoneRows++;

                LoadZoneTable(_numZoneRows, false);
            }

            if (ViewState["ResponderRowsCount"] != null)
            {
                _numResponderRows = Convert.ToInt32(ViewState["ResponderRowsCount"].ToString());
                LoadResponderTable(_numResponderRows, false);
            }



        }

        /// <summary>
        /// Shrinks the zone table by one, dropping the last row, and rebuilds the responder table
        /// unchanged.
        /// </summary>
        protected void DeleteZoneButton_Click(object sender, System.EventArgs e)
        {
            if (ViewState["ZoneRowsCount"] != null)
            {
                _numZoneRows = Convert.ToInt32(ViewState["ZoneRowsCount"].ToString());
                _numZoneRows--;

                LoadZoneTable(_numZoneRows, false);
            }

            if (ViewState["ResponderRowsCount"] != null)
            {
                _numResponderRows = Convert.ToInt32(ViewState["ResponderRowsCount"].ToString());
                LoadResponderTable(_numResponderRows, false);
            }

        }

        /// <summary>
        /// Sends an HTML notice of the saved request, from the email the member entered to a fixed
        /// central address, through Classes.Routines.SendEmail. The subject and link text carry
        /// txtRequestID, so this must run after an insert has replaced "0" with the new id.
        /// Example: request 57 gives the subject "Security Notification Request #57".
        /// </summary>
        protected void EmailNotification()
        {
            var sRequestID = txtRequestID.Text;
            var fromAddress = txtEmail.Text;
            var toAddress = "centralstation@notifications.example";

            var strSubject = "Security Notification Request #" + sRequestID;
            var strBody = "<font face='TAHOMA' size='2'>" +
                      System.Environment.NewLine + System.Environment.NewLine +
                      "<b>Security Notification</b> was submitted via <b>Security Notification Form</b><br/><br/>To view details click here: " +
                      " <a href='https://webadmin.notifications.example/contentpages/MedicalSecurity/SecurityNotificationForm.aspx' target='_blank'>Security Notification #" +
                      sRequestID + "</a></b> <b><br/><br/><b>LANSARA IT</b><br/><br/>";
          
            Classes.Routines.SendEmail(toAddress, fromAddress, strSubject, strBody);
        }

        /// <summary>
        /// Depth-first search for the first control whose ID equals id, checking root before its
        /// children, in order. Select is lazy, so FirstOrDefault stops as soon as one child's
        /// subtree returns a match, and the result is null when none does. IDs are compared with
        /// ordinal, case-sensitive equality and without regard to naming containers, so the first
        /// match in tree order wins.
        /// </summary>
        public static System.Web.UI.Control FindControlRecursive(System.Web.UI.Control root, string id)
        {
            // A match on root ends the search there, before any of its descendants are checked.
            if (root.ID == id)
                return root;

            return root.Controls
                       .Cast<System.Web.UI.Control>()
                       .Select(ctl => FindControlRecursive(ctl, id))
                       .FirstOrDefault(foundCtl => foundCtl != null);
        }

        /// <summary>
        /// Binds the state list from the States table sorted by short name, using the short name as
        /// both text and value. CommandBehavior.CloseConnection makes disposing the reader close
        /// the connection too.
        /// </summary>
        protected void StatesDropDownListLoad()
        {
            var conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var cmd = new SqlCommand("select StateShortName From States order by StateShortName", conn);
            conn.Open();
            using (var reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
            {
                // DataBind must run inside the using block, because it reads the forward-only
                // reader, which can be read only once and only before it is disposed.
                cboState.DataSource = reader;
                cboState.DataTextField = "StateShortName";
                cboState.DataValueField = "StateShortName";
                cboState.DataBind();
            }
        }

    }
}
