/*
 * Lists a member's standard auto client requests and lets the member add a new one or edit an
 * existing one, including a table of client name and address rows whose length can change. The
 * first GET calls SubmitFind, which points the data source at the member's dealer id taken from
 * the session and shows the list view. AddNew and Modify switch the MultiView to the entry view,
 * either cleared or filled from stored procedures. Submit inserts when txtRequestID holds "0" and
 * updates otherwise, then replaces the child client rows and sends a notification email. The
 * number of client rows lives in ViewState["RowsCount"]; the dynamic table is rebuilt from it on
 * every postback that needs it, and typed values are read back from Request.Form by control id.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

// ReSharper disable once CheckNamespace
namespace DaltaVia.contentPages.Member.MedicalSecurity
{
    public partial class ContentPagesMemberMedicalSecurityStandardAutoClientForm : Page
    {
        /// <summary>
        /// Starting row count for a new form. Page instances do not survive between requests, so
        /// the add and delete handlers reload it from ViewState before changing it.
        /// </summary>
        private int _numOfRows = 1;

        protected void Page_Load(object sender, EventArgs e)
        {

            // Only the first GET initialises the page; on postbacks the controls restore from view
            // state and the event handlers do the work.
            if (IsPostBack)
            {
                return;
            }

            // "0" means no saved request is being edited, and Submit relies on this to choose the
            // insert path.
            txtRequestID.Text = "0";
            // UpdateClient casts this entry to int with no null check, so it must be set before
            // any submit.
            ViewState["RowsCount"] = _numOfRows;
            SubmitFind();

        }

        // ReSharper disable once InconsistentNaming
        protected void Exit(object s, EventArgs e)
        {
            Response.Redirect("~/contentpages/Member/MedicalSecurityForms.aspx#member");
        }

        // ReSharper disable once InconsistentNaming
        protected void Find(object s, EventArgs e)
        {
            SubmitFind();
        }

        // ReSharper disable once UnusedMember.Local
        private void Find()
        {
            SubmitFind();

        }

        // ReSharper disable once InconsistentNaming
        protected void AddNew(object s, EventArgs e)
        {
            // Session["Member"] must hold a MemberInfo; if the entry is missing, the cast yields
            // null and the property reads below throw NullReferenceException.
            var member = (Classes.MemberInfo)Session["Member"];

            txtAccountName.Text = "";
            txtAccountNo.Text = "";
            txtComments.Text = "";
            txtDealerID.Text = member.UtilityId;
            txtCreatedDate.Text = DateTime.Now.ToShortDateString();
            txtEmail.Text = member.EmailAddress;
            txtSubmittedBy.Text = member.LastName + ", " + member.FirstName;
            chkSendText.Checked = false;
            chkCallResponder.Checked = false;
            // A SelectedIndex of -1 leaves every radio list with no choice made.
            optCheckinTime.SelectedIndex = -1;
            optNextResponder.SelectedIndex = -1;
            optCallTimes.SelectedIndex = -1;
            chkPower.Checked = false;
            chkGeneral.Checked = false;
            chkTemp.Checked = false;
            chkPressure.Checked = false;
            chkCustOther.Checked = false;
            chkBattery.Checked = false;
            chkTrouble.Checked = false;
            chkSupervisory.Checked = false;
            chkDealerOther.Checked = false;
            // Resetting both hidden values makes the next Submit insert a new request rather than
            // update the one last viewed.
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";
            // _numOfRows is still its initial 1 on this fresh instance, so the form starts with
            // one row. Passing false lets SetPreviousData copy in any posted values whose ids
            // match.
            AddClientTable(_numOfRows, false);
            MultiView.SetActiveView(AddNewView);

        }

        // ReSharper disable once InconsistentNaming
        protected void Cancel(object s, EventArgs e)
        {
            // Cancel saves nothing; it only returns to the list and resets the request id.
            SubmitFind();

        }

        protected void SubmitFind()
        {
            var member = (Classes.MemberInfo)Session["Member"];

            // The parameters are cleared before DealerID is added, so repeated calls do not pile
            // up duplicate parameters.
            DataSource.SelectParameters.Clear();
            DataSource.SelectParameters.Add("DealerID", member.UtilityId);
            DataSource.SelectCommand = " exec GetStandardAutoClientList @DealerID = @DealerID ";

            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";

            // Showing the list view after every find means each save, cancel or first load ends on
            // the results list.
            MultiView.SetActiveView(ViewFindResults);

        }

        // ReSharper disable once InconsistentNaming
        protected void Submit(object s, EventArgs e)
        {
            if (Page.IsValid)
            {
                // Any value other than "0" is sent to the update procedure as the existing
                // RequestID.
                if (txtRequestID.Text.Equals("0"))//submit new form
                {
                    // The insert counts as successful when ExecuteNonQuery reports at least one
                    // affected row.
                    if (InsertStandardAutoClientForm() > 0)
                    {
                        Alert("addedSuccessfully", "StandardAutoClient added successfully");
                        // By this point the insert has copied the new id from its output parameter
                        // into txtRequestID, so the email subject carries that id.
                        EmailNotification();
                    }
                    else
                    {
                        Alert("addedError", "StandardAutoClient not added");
                    }
                }
                else
                {
                    if (UpdateStandardAutoClientForm() > 0)
                    {
                        Alert("UpdateSuccessfully", "StandardAutoClient updated successfully");
                        EmailNotification();
                    }
                    else
                    {
                        Alert("UpdateError", "StandardAutoClient not Updated");
                    }
                }

                // Both outcomes return to the list, which also resets txtRequestID to "0".
                SubmitFind();
            }
        }

        /// <summary>
        /// Each outcome passes its own key because ClientScript registers only one script block per
        /// type and key in a request.
        /// </summary>
        private void Alert(string name, string message)
        {
            const string jsStart = "<script language=JavaScript>alert('";
            const string jsEnd = "');</script>";

            // The message sits inside single quotes in the script, so it must not contain a single
            // quote; the messages passed here contain none.
            ClientScript.RegisterClientScriptBlock(GetType(), name, jsStart + message + jsEnd);
        }

        // ReSharper disable once UnusedMember.Local
        // ReSharper disable once UnusedMember.Global
        // ReSharper disable once InconsistentNaming
        protected void Modify(object s, EventArgs e)
        {
            // The sender is the clicked Button, and its CommandArgument holds the RequestID of
            // that list row.
            var btn = (Button)s;

            var ds = new DataSet();
            
            var myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var myCommand = new SqlCommand("GetStandardAutoClientForm", myConnection)
                            { CommandType = CommandType.StoredProcedure };
            myCommand.Parameters.AddWithValue("@RequestID", btn.CommandArgument);
            var myAdapter = new SqlDataAdapter(myCommand);
            // SqlDataAdapter.Fill opens the closed connection itself and closes it again
            // afterwards.
            myAdapter.Fill(ds, "StandardAutoClient");

            // Rows[0] requires the procedure to return at least one row for the id; only that
            // first row is read.
            txtAccountName.Text = ds.Tables["StandardAutoClient"].Rows[0]["txtAccountName"].ToString();
            txtAccountNo.Text = ds.Tables["StandardAutoClient"].Rows[0]["txtAccountNo"].ToString();
            txtComments.Text = ds.Tables["StandardAutoClient"].Rows[0]["txtComments"].ToString();
            txtDealerID.Text = ds.Tables["StandardAutoClient"].Rows[0]["txtDealerID"].ToString();
            txtCreatedDate.Text = ds.Tables["StandardAutoClient"].Rows[0]["CreatedDate"].ToString();
            txtEmail.Text = ds.Tables["StandardAutoClient"].Rows[0]["txtEmail"].ToString();
            txtSubmittedBy.Text = ds.Tables["StandardAutoClient"].Rows[0]["txtSubmittedBy"].ToString();
            // These Boolean casts require non-null bit columns, because casting DBNull throws
            // InvalidCastException.
            chkSendText.Checked = (Boolean)ds.Tables["StandardAutoClient"].Rows[0]["chkSendText"];
            chkCallResponder.Checked = (Boolean)ds.Tables["StandardAutoClient"].Rows[0]["chkCallResponder"];
            // Setting SelectedValue throws ArgumentOutOfRangeException if the stored value is not
            // one of the list's items.
            optCheckinTime.SelectedValue = ds.Tables["StandardAutoClient"].Rows[0]["optCheckinTime"].ToString();
            optNextResponder.SelectedValue = ds.Tables["StandardAutoClient"].Rows[0]["optNextResponder"].ToString();
            optCallTimes.SelectedValue = ds.Tables["StandardAutoClient"].Rows[0]["optCallTimes"].ToString();
            chkPower.Checked = (Boolean)ds.Tables["StandardAutoClient"].Rows[0]["chkPower"];
            chkGeneral.Checked = (Boolean)ds.Tables["StandardAutoClient"].Rows[0]["chkGeneral"];
            chkTemp.Checked = (Boolean)ds.Tables["StandardAutoClient"].Rows[0]["chkTemp"];
            chkPressure.Checked = (Boolean)ds.Tables["StandardAutoClient"].Rows[0]["chkPressure"];
            chkCustOther.Checked = (Boolean)ds.Tables["StandardAutoClient"].Rows[0]["chkCustOther"];
            chkBattery.Checked = (Boolean)ds.Tables["StandardAutoClient"].Rows[0]["chkBattery"];
            chkTrouble.Checked = (Boolean)ds.Tables["StandardAutoClient"].Rows[0]["chkTrouble"];
            chkSupervisory.Checked = (Boolean)ds.Tables["StandardAutoClient"].Rows[0]["chkSupervisory"];
            chkDealerOther.Checked = (Boolean)ds.Tables["StandardAutoClient"].Rows[0]["chkDealerOther"];
            // Loading the real RequestID makes it nonzero, which sends the next Submit down the
            // update path.
            txtRequestID.Text = ds.Tables["StandardAutoClient"].Rows[0]["RequestID"].ToString();
            txtReadByRep.Text = "0";

            // Must run after txtRequestID is set, because LoadClientData queries the child rows by
            // that id.
            LoadClientData();

            MultiView.SetActiveView(AddNewView);
        }

        /// <summary>
        /// Returns the affected-row count from the update procedure. The dealer id is taken from
        /// the session member rather than from the txtDealerID text box.
        /// </summary>
        protected int UpdateStandardAutoClientForm()
        {
            var myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());

            var myCommand = new SqlCommand("UpdateStandardAutoClientForm", myConnection) 
                      { CommandType = CommandType.StoredProcedure };

            myCommand.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
            myCommand.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
            myCommand.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            myCommand.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
            myCommand.Parameters.AddWithValue("@txtDealerID", ((Classes.MemberInfo)Session["Member"]).UtilityId);
            // REMOTE_ADDR is the client address as the web server sees it.
            myCommand.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            myCommand.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
            myCommand.Parameters.AddWithValue("@txtComments", txtComments.Text);
            myCommand.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);
            myCommand.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            myCommand.Parameters.AddWithValue("@chkSendText", chkSendText.Checked);
            myCommand.Parameters.AddWithValue("@chkCallResponder", chkCallResponder.Checked);
            myCommand.Parameters.AddWithValue("@optCheckinTime", optCheckinTime.SelectedValue);
            myCommand.Parameters.AddWithValue("@optNextResponder", optNextResponder.SelectedValue);
            myCommand.Parameters.AddWithValue("@optCallTimes", optCallTimes.SelectedValue);
            myCommand.Parameters.AddWithValue("@chkPower", chkPower.Checked);
            myCommand.Parameters.AddWithValue("@chkGeneral", chkGeneral.Checked);
            myCommand.Parameters.AddWithValue("@chkTemp", chkTemp.Checked);
            myCommand.Parameters.AddWithValue("@chkPressure", chkPressure.Checked);
            myCommand.Parameters.AddWithValue("@chkCustOther", chkCustOther.Checked);
            myCommand.Parameters.AddWithValue("@chkBattery", chkBattery.Checked);
            myCommand.Parameters.AddWithValue("@chkTrouble", chkTrouble.Checked);
            myCommand.Parameters.AddWithValue("@chkSupervisory", chkSupervisory.Checked);
            myCommand.Parameters.AddWithValue("@chkDealerOther", chkDealerOther.Checked);

            int rowsaffected;
            // The using block disposes the connection even when ExecuteNonQuery throws.
            using (myConnection)
            {
                myConnection.Open();
                rowsaffected = myCommand.ExecuteNonQuery();
            }

            // The child rows change with a request of the member's own.
            if (rowsaffected > 0)
                UpdateClient();

            return rowsaffected;


        }

        protected int InsertStandardAutoClientForm()
        {
            var myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var myCommand = new SqlCommand("InsertStandardAutoClientForm", myConnection)
                            { CommandType = CommandType.StoredProcedure };

            myCommand.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
            myCommand.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
            myCommand.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            myCommand.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
            myCommand.Parameters.AddWithValue("@txtDealerID", txtDealerID.Text);
            myCommand.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            myCommand.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
            myCommand.Parameters.AddWithValue("@txtComments", txtComments.Text);
            myCommand.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);
            myCommand.Parameters.AddWithValue("@chkSendText", chkSendText.Checked);
            myCommand.Parameters.AddWithValue("@chkCallResponder", chkCallResponder.Checked);
            myCommand.Parameters.AddWithValue("@optCheckinTime", optCheckinTime.SelectedValue);
            myCommand.Parameters.AddWithValue("@optNextResponder", optNextResponder.SelectedValue);
            myCommand.Parameters.AddWithValue("@optCallTimes", optCallTimes.SelectedValue);
            myCommand.Parameters.AddWithValue("@chkPower", chkPower.Checked);
            myCommand.Parameters.AddWithValue("@chkGeneral", chkGeneral.Checked);
            myCommand.Parameters.AddWithValue("@chkTemp", chkTemp.Checked);
            myCommand.Parameters.AddWithValue("@chkPressure", chkPressure.Checked);
            myCommand.Parameters.AddWithValue("@chkCustOther", chkCustOther.Checked);
            myCommand.Parameters.AddWithValue("@chkBattery", chkBattery.Checked);
            myCommand.Parameters.AddWithValue("@chkTrouble", chkTrouble.Checked);
            myCommand.Parameters.AddWithValue("@chkSupervisory", chkSupervisory.Checked);
            myCommand.Parameters.AddWithValue("@chkDealerOther", chkDealerOther.Checked);
            // The output parameter has no value until the command has executed.
            myCommand.Parameters.Add("@RequestID", SqlDbType.Int);
            myCommand.Parameters["@RequestID"].Direction = ParameterDirection.Output;


            int rowsaffected;
            using (myConnection)
            {
                myConnection.Open();
                rowsaffected = myCommand.ExecuteNonQuery();
            }

            // InvariantCulture keeps the digits of the id independent of the server's culture
            // settings.
            txtRequestID.Text = Convert.ToString(myCommand.Parameters["@RequestID"].Value, System.Globalization.CultureInfo.InvariantCulture);

            // Unlike the update path, the child rows are written here whatever the row count was.
            UpdateClient();

            return rowsaffected;
        }

        /// <summary>
        /// Replaces the request's client rows as a whole: it deletes all of them, then inserts one
        /// row per table row that can be found.
        /// </summary>
        private void UpdateClient()
        {
            var myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var myCommand = new SqlCommand("DeleteStandardAutoClientClient", myConnection);

            myCommand.Parameters.AddWithValue("@RequestID", txtRequestID.Text);

            myCommand.CommandType = CommandType.StoredProcedure;

            myConnection.Open();
            myCommand.ExecuteNonQuery();
            myConnection.Close();

            // The row count was stored by the last table build, whether from AddClientTable or
            // LoadClientData.
            var rowsCount = (int)ViewState["RowsCount"];

            // Rebuilding with the same ids makes the controls findable and gives them UniqueIDs
            // that match the posted form keys. Passing true skips SetPreviousData. For example, a
            // count of 3 creates txtName0 to txtName2.
            AddClientTable(rowsCount, true);

            for (var i = 0; i < rowsCount; i++)
            {
                // Rows are written only when their controls exist in the rebuilt tree.
                if (FindControlRecursive(Master, "txtNumber" + i) != null)
                {
                    var myCommand2 = new SqlCommand("InsertStandardAutoClientClient", myConnection)
                                     { CommandType = CommandType.StoredProcedure };

                    myCommand2.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
                    // The stored number is the one-based position, so index 0 is stored as client
                    // 1.
                    myCommand2.Parameters.AddWithValue("@txtNumber", (i + 1));

                    var txtName = (TextBox) (FindControlRecursive(Master, "txtName" + i));
                    // Reading Request.Form directly gets the posted text whether or not the newly
                    // created control has loaded post data.
                    myCommand2.Parameters.AddWithValue("@txtName", Request.Form[txtName.UniqueID]);

                    var txtAddress = (TextBox) (FindControlRecursive(Master, "txtAddress" + i));
                    myCommand2.Parameters.AddWithValue("@txtAddress", Request.Form[txtAddress.UniqueID]);

                    // The same connection object is opened and closed around each single insert.
                    myConnection.Open();
                    myCommand2.ExecuteNonQuery();
                    myConnection.Close();
                
                }
            }


        }

        /// <summary>
        /// Appends rowsCount rows to ClientTable, each holding a number label, a name box and an
        /// address box. Dynamic controls are not recreated on postback, so every caller rebuilds
        /// the whole table. For example, 2 gives labels 1 and 2 with boxes txtName0/txtAddress0 and
        /// txtName1/txtAddress1.
        /// </summary>
        protected void AddClientTable(int rowsCount, bool save)
        {
            for (var i = 0; i < rowsCount; i++)
            {
                // create row
                var row1 = new TableRow();
                // create cell
                var cell1 = new TableCell();
                // The index-based ids must match those used by LoadClientData, SetPreviousData and
                // UpdateClient, which find the controls by these names.
                var txtNumber = new Label
                                {
                                    ID = "txtNumber" + i,
                                    EnableViewState = true,
                                    Text = Convert.ToString(i + 1),
                                    Width = Unit.Pixel(50)
                                };
                cell1.Controls.Add(txtNumber);
                // add cell to row
                row1.Cells.Add(cell1);


                var cell2 = new TableCell();
                // MaxLength limits the name to 40 characters in the browser; the address box below
                // allows 60.
                var txtName = new TextBox
                              {
                                  ID = "txtName" + i,
                                  EnableViewState = true,
                                  Text = "",
                                  Width = Unit.Pixel(200),
                                  MaxLength = 40
                              };
                cell2.Controls.Add(txtName);
                row1.Cells.Add(cell2);

                var cell3 = new TableCell();
                var txtAddress = new TextBox
                                 {
                                     ID = "txtAddress" + i,
                                     EnableViewState = true,
                                     Text = "",
                                     Width = Unit.Pixel(250),
                                     MaxLength = 60
                                 };
                cell3.Controls.Add(txtAddress);
                row1.Cells.Add(cell3);

                ClientTable.Rows.Add(row1);

            }

            // With save set to false, values the user already typed are copied back from the
            // posted form into the rebuilt boxes.
            if (!save)
            {
                SetPreviousData(rowsCount);
            }

            // With a single row the delete button is hidden, so the user cannot reduce the table
            // below one row.
            DeleteClientButton.Visible = rowsCount > 1;

            // Records the count so the next postback can rebuild exactly this many rows.
            ViewState["RowsCount"] = rowsCount;


        }

        /// <summary>
        /// Builds the client table from the stored child rows of the current request. The label
        /// shows the stored ClientID instead of a computed position.
        /// </summary>
        private void LoadClientData()
        {
            var ds = new DataSet();
            var myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            var myCommand = new SqlCommand("GetStandardAutoClientClient", myConnection)
                            { CommandType = CommandType.StoredProcedure };
            myCommand.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            var myAdapter = new SqlDataAdapter(myCommand);
            myAdapter.Fill(ds, "StandardAutoClientClient");

            // A request with no stored clients yields an empty table, and RowsCount becomes 0.
            var rowsCount = ds.Tables["StandardAutoClientClient"].Rows.Count;

            for (var i = 0; i < rowsCount; i++)
            {
                // create row
                var row1 = new TableRow();
                // create cell
                var cell1 = new TableCell();
                var txtNumber = new Label
                                {
                                    ID = "txtNumber" + i,
                                    EnableViewState = true,
                                    Text = ds.Tables["StandardAutoClientClient"].Rows[i]["ClientID"].ToString(),
                                    Width = Unit.Pixel(50)
                                };
                cell1.Controls.Add(txtNumber);
                // add cell to row
                row1.Cells.Add(cell1);


                var cell2 = new TableCell();
                var txtName = new TextBox
                              {
                                  ID = "txtName" + i,
                                  EnableViewState = true,
                                  Text = ds.Tables["StandardAutoClientClient"].Rows[i]["txtName"].ToString(),
                                  Width = Unit.Pixel(200),
                                  MaxLength = 40
                              };
                cell2.Controls.Add(txtName);
                row1.Cells.Add(cell2);

                var cell3 = new TableCell();
                var txtAddress = new TextBox
                                 {
                                     ID = "txtAddress" + i,
                                     EnableViewState = true,
                                     Text = ds.Tables["StandardAutoClientClient"].Rows[i]["txtAddress"].ToString(),
                                     Width = Unit.Pixel(250),
                                     MaxLength = 60
                                 };
                cell3.Controls.Add(txtAddress);
                row1.Cells.Add(cell3);

                ClientTable.Rows.Add(row1);
            }

            // Uses the same delete-button rule as AddClientTable.
            DeleteClientButton.Visible = rowsCount > 1;

            ViewState["RowsCount"] = rowsCount;
        }

        /// <summary>
        /// Restores typed values after the table is rebuilt. A row added beyond the posted ones has
        /// no form key, so its boxes end up empty.
        /// </summary>
        private void SetPreviousData(int rowsCount)
        {
            for (var i = 0; i < rowsCount; i++)
            {
                // Searching from the master page walks the whole control tree, so ids nested
                // inside content placeholders are found.
                var txtNumber = (Label)(FindControlRecursive(Master, "txtNumber" + i));
                if (txtNumber != null)
                {
                    // Labels are renumbered 1 to n in order.
                    txtNumber.Text = Convert.ToString(i + 1);
                    var txtName = (TextBox) (FindControlRecursive(Master, "txtName" + i));
                    txtName.Text = Request.Form[txtName.UniqueID];

                    var txtAddress = (TextBox) (FindControlRecursive(Master, "txtAddress" + i));
                    txtAddress.Text = Request.Form[txtAddress.UniqueID];
                }
            }
        }

        protected void AddClientButton_Click(object sender, EventArgs e)
        {
            if (ViewState["RowsCount"] != null)
            {

                // Adding one row works like this: a stored 2 becomes 3, the table is rebuilt with
                // three rows, and the first two keep their posted values.
                _numOfRows = Convert.ToInt32(ViewState["RowsCount"].ToString());

                _numOfRows++;

                AddClientTable(_numOfRows, false);

            }


        }


        protected void DeleteClientButton_Click(object sender, EventArgs e)
        {
            if (ViewState["RowsCount"] != null)
            {
                _numOfRows = Convert.ToInt32(ViewState["RowsCount"].ToString());

                // Deleting works from the end: 3 becomes 2, and the last row's values are dropped
                // because that row is not rebuilt.
                _numOfRows--;

                AddClientTable(_numOfRows, false);
            }

        }

        /// <summary>
        /// Sends the notification to the address in txtEmail, using the current request id in both
        /// the subject and the body. For example, id 57 gives the subject "Standard Auto Client
        /// Request #57".
        /// </summary>
        protected void EmailNotification()
        {
            string requestid = txtRequestID.Text;

            string subject = "Standard Auto Client Request #" + requestid;

            // The body is HTML and places the request id in its link text.
            string message = "<font face='TAHOMA' size='2'>" + Environment.NewLine + Environment.NewLine + "<b>Standard Auto Client</b> was submitted via <b>Standard Auto Client Form</b><br/><br/>To view details click here:  <a href='https://webadmin.monitoring.example/contentpages/MedicalSecurity/StandardAutoClientForm.aspx' target='_blank'>Standard Auto Client #" + requestid + "</a></b> <b><br/><br/><b>Monitoring IT</b><br/><br/>";

            // The sender is a fixed address, and the recipient is whatever txtEmail holds when the
            // notification is sent.
            Classes.Routines.SendEmail("centralstation@monitoring.example", txtEmail.Text, subject, message);

        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first control whose ID equals id, or null
        /// if none does. FirstOrDefault stops the lazy Select at the first match, so later subtrees
        /// are not visited.
        /// </summary>
        public static Control FindControlRecursive(Control root, string id)
        {
            if (root.ID == id)
            {
                return root;
            }
            return root.Controls.Cast<Control>().Select(ctl => FindControlRecursive(ctl, id)).FirstOrDefault(foundCtl => foundCtl != null);
        }
    }
}
