/*
 * Lets a logged-in member list, create and edit requests made of a header (account, submitter,
 * email, comments) plus a variable number of zone rows, all stored through stored procedures.
 * Page_Load binds the member's request list once. AddNew and Modify switch to the edit view, and
 * Submit inserts or updates depending on whether txtRequestID holds "0". Zone rows are built in
 * code into ZoneTable and are not rebuilt on every postback, so their count travels in
 * ViewState["RowsCount"] and their values are read back from Request.Form by each control's
 * UniqueID. Saving replaces all zone rows of the request and then sends a notification email.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;
using DaltaVia.Classes;

namespace DaltaVia.contentPages.Member.MedicalSecurity
{
    public partial class ContentPagesMemberMedicalSecurityAdditionalZoneInfoForm : System.Web.UI.Page
    {
        /// <summary>
        /// Starting row count for a new form. A new page instance is created for every request, so
        /// this field does not carry the count between postbacks; ViewState["RowsCount"] does, and
        /// the click handlers reload the field from it.
        /// </summary>
        private int _numOfRows = 1;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Runs setup only on the first GET. On postbacks the dynamic zone rows are not rebuilt
            // here; each handler rebuilds them itself.
            if (IsPostBack) return;            
            txtRequestID.Text = "0";
            // Seeds the row counter that AddZoneButton_Click, DeleteZoneButton_Click and
            // UpdateZones read. Those handlers act only when this key is present.
            ViewState["RowsCount"] = _numOfRows;
            SubmitFind();
            
        }

        protected void Exit(Object s, EventArgs e)
        {
            Response.Redirect("~/contentpages/Member/MedicalSecurityForms.aspx#member");
        }

        protected void Find(Object s, EventArgs e)
        {
            SubmitFind();
        }

        private void Find()
        {
            SubmitFind();
        }

        /// <summary>
        /// Prepares a blank request with a single zone row. Header fields that identify the
        /// submitter are prefilled from the session member.
        /// </summary>
        protected void AddNew(Object s, EventArgs e)
        {
            MemberInfo mi = (MemberInfo)Session["Member"];

            txtAccountName.Text = "";
            txtAccountNo.Text = "";
            txtComments.Text = "";
            // The dealer ID comes from the session here and is later posted as @txtDealerID by
            // InsertAdditionalZoneInfoForm.
            txtDealerID.Text = mi.UtilityId;
            txtCreatedDate.Text = DateTime.Now.ToShortDateString();
            txtEmail.Text = mi.EmailAddress;
            txtSubmittedBy.Text = mi.LastName + ", " + mi.FirstName;
            // "0" marks the form as new, so Submit will take the insert branch.
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";

            // Builds _numOfRows (1) empty zone rows. Passing save=false also runs SetPreviousData,
            // which copies any posted values for those IDs onto the new controls.
            AddZoneTable(_numOfRows, false);

            MultiView.SetActiveView(AddNewView);
        }
        protected void Cancel(Object s, EventArgs e)
        {
            SubmitFind();
        }

        /// <summary>
        /// Points the data source at the list procedure, filtered by the session member's
        /// UtilityId, and shows the results view. It also resets txtRequestID and txtReadByRep to
        /// "0", so any form opened after this starts as an insert until Modify loads a real ID.
        /// </summary>
        protected void SubmitFind()
        {
            MemberInfo mi = (MemberInfo)Session["Member"];

            DataSource.SelectCommand = " exec GetAdditionalZoneInfoList @DealerID = @DealerID ";
            DataSource.SelectParameters.Clear();
            // Parameters are cleared first so that repeated calls on one page do not add a second
            // DealerID parameter.
            DataSource.SelectParameters.Add("DealerID", mi.UtilityId);
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";
            MultiView.SetActiveView(ViewFindResults);
        }

        /// <summary>
        /// Saves the edited form when validators pass. The choice between insert and update rests
        /// only on txtRequestID, which is "0" for forms opened with AddNew and holds the loaded ID
        /// after Modify.
        /// </summary>
        protected void Submit(object s, System.EventArgs e)
        {
            if (Page.IsValid)
            {

                if (txtRequestID.Text.Equals("0"))
                {
                    // A positive affected-row count counts as success. Only then is the
                    // notification email sent.
                    if (InsertAdditionalZoneInfoForm() > 0)
                    {
                        Alert("addedSuccessfully", "AdditionalZoneInfo added successfully");
                        EmailNotification();
                    }
                    else
                        Alert("addedError", "AdditionalZoneInfo not added");
                }
                else
                {
                    if (UpdateAdditionalZoneInfoForm() > 0)
                    {
                        Alert("UpdateSuccessfully", "AdditionalZoneInfo updated successfully");
                        EmailNotification();
                    }
                    else
                        Alert("UpdateError", "AdditionalZoneInfo not Updated");
                }
                // Returns to the list view and resets the request ID, whether or not the save
                // succeeded.
                SubmitFind();
            }

        }

        /// <summary>
        /// Emits a script block that shows the message in a browser alert. The name is the
        /// registration key: ClientScript keeps only the first block registered under a given type
        /// and key in one request.
        /// </summary>
        private void Alert(string name, string message)
        {
            // The message is placed between single quotes in the script, so text that contains a
            // single quote ends the string literal early.
            string sScript = "<script language=JavaScript>alert('" + message + "');</script>";
            ClientScript.RegisterClientScriptBlock( this.GetType(), name, sScript);
        }

        /// <summary>
        /// Opens an existing request for editing. The clicked button's CommandArgument carries the
        /// RequestID, which selects one header row. Its columns are then copied into the edit
        /// fields.
        /// </summary>
        protected void Modify(object s, System.EventArgs e)
        {
            Button BtnModify = (Button)s;
            DataSet dsZoneInfo = new DataSet();
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd;

            cmd = new SqlCommand("GetAdditionalZoneInfoForm", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@RequestID", BtnModify.CommandArgument);

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dsZoneInfo, "AdditionalZoneInfo");

            // Every field reads Rows[0], so the procedure has to return at least one row for this
            // ID.
            txtAccountName.Text = dsZoneInfo.Tables["AdditionalZoneInfo"].Rows[0]["txtAccountName"].ToString();
            txtAccountNo.Text = dsZoneInfo.Tables["AdditionalZoneInfo"].Rows[0]["txtAccountNo"].ToString();
            txtComments.Text = dsZoneInfo.Tables["AdditionalZoneInfo"].Rows[0]["txtComments"].ToString();
            txtDealerID.Text = dsZoneInfo.Tables["AdditionalZoneInfo"].Rows[0]["txtDealerID"].ToString();
            txtCreatedDate.Text = dsZoneInfo.Tables["AdditionalZoneInfo"].Rows[0]["CreatedDate"].ToString();
            txtEmail.Text = dsZoneInfo.Tables["AdditionalZoneInfo"].Rows[0]["txtEmail"].ToString();
            txtSubmittedBy.Text = dsZoneInfo.Tables["AdditionalZoneInfo"].Rows[0]["txtSubmittedBy"].ToString();
            // The request ID must be set before LoadZoneData, because that method selects the zone
            // rows by txtRequestID.
            txtRequestID.Text = dsZoneInfo.Tables["AdditionalZoneInfo"].Rows[0]["RequestID"].ToString();
            // Resets the ReadByRep flag to "0". The next update sends that value, whatever the
            // stored row held.
            txtReadByRep.Text = "0";

            LoadZoneData();

            


            MultiView.SetActiveView(AddNewView);
        }


        /// <summary>
        /// Updates the header row identified by txtRequestID and returns the affected-row count.
        /// The dealer ID is taken from the session member rather than from the text box. Zone rows
        /// are rewritten only when at least one header row changed.
        /// </summary>
        protected int UpdateAdditionalZoneInfoForm()
        {
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd;
            cmd = new SqlCommand("UpdateAdditionalZoneInfoForm", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
            cmd.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
            cmd.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            cmd.Parameters.AddWithValue("@txtEmail",txtEmail.Text);
            cmd.Parameters.AddWithValue("@txtDealerID", ((MemberInfo)Session["Member"]).UtilityId);
            // REMOTE_ADDR is the client IP address as the web server sees it.
            cmd.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            cmd.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
            cmd.Parameters.AddWithValue("@txtComments", txtComments.Text);
            cmd.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);

            int result;
            // Disposing the connection at the end of the using block closes it before UpdateZones
            // opens its own connection.
            using (con)
            {
                con.Open();
                result = cmd.ExecuteNonQuery();
            }

            // The child rows change with a request of the member's own.
            if (result > 0)
                UpdateZones();
            
            return result;
        }

        protected int InsertAdditionalZoneInfoForm()
        {
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd;
            cmd = new SqlCommand("InsertAdditionalZoneInfoForm", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
            cmd.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
            cmd.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            cmd.Parameters.AddWithValue("@txtEmail",txtEmail.Text);
            cmd.Parameters.AddWithValue("@txtDealerID", txtDealerID.Text);
            cmd.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            cmd.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
            cmd.Parameters.AddWithValue("@txtComments", txtComments.Text);
            cmd.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);

            // Declared as an output parameter so the procedure can return the generated RequestID.
            var outputIdParam = new SqlParameter("@RequestID", SqlDbType.Int)
            {
                Direction = ParameterDirection.Output
            };
            cmd.Parameters.Add(outputIdParam);

            int result;
            using (con)
            {
                con.Open();
                result = cmd.ExecuteNonQuery();
            }


            // Output parameter values are readable only after ExecuteNonQuery returns. The cast to
            // int expects the procedure to have set a value. Storing the ID in txtRequestID is
            // what links the zone rows to the new header, and it gives the email its request
            // number.
            txtRequestID.Text = ((int)cmd.Parameters["@RequestID"].Value).ToString(CultureInfo.InvariantCulture);

            // Runs regardless of the insert result, with whatever ID was just written to
            // txtRequestID.
            UpdateZones();

            return result;
        }

        /// <summary>
        /// Replaces every zone row of the current request: it deletes them all, then inserts one
        /// row per form row. Values come straight from Request.Form, not from control state,
        /// because the controls are recreated here after the posted data has already been
        /// processed.
        /// </summary>
        private void UpdateZones()
        {
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            

            SqlCommand cmdDeleteZone = new SqlCommand("DeleteAdditionalZoneInfoZones", con);
            cmdDeleteZone .Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            cmdDeleteZone.CommandType = CommandType.StoredProcedure;
            con.Open();
            // The delete runs first, so rows removed on the form do not survive. If an insert
            // below fails, the request keeps only the rows written before the failure.
            cmdDeleteZone.ExecuteNonQuery();
            con.Close();

            int rowsCount = (int)ViewState["RowsCount"];
            // Recreates the empty row controls with save=true, which skips SetPreviousData. The
            // only purpose is to get controls whose UniqueIDs match the posted field names.
            AddZoneTable(rowsCount, true);




            for (int i = 0; i < rowsCount; i++)
            {
                // Rows whose ID cannot be found are skipped. The other controls of a row are then
                // assumed to exist with the same index.
                Control txt = FindControlRecursive(Master, "txtZoneID" + i);
                if (txt != null)
                {
                    SqlCommand cmd = new SqlCommand("InsertAdditionalZoneInfoZones", con);                    
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);

                    DropDownList optDispatch = (DropDownList)FindControlRecursive(Master, "optDispatch" + i);

                    // Stores the posted dropdown value. Items are created from text alone, so the
                    // value is the full label, for example "A: Verify/Dispatch/RP".
                    cmd.Parameters.AddWithValue("@optDispatch", Request.Form[optDispatch.UniqueID]);

                    TextBox txtZone = (TextBox)FindControlRecursive(Master, "txtZone" + i);
                    cmd.Parameters.AddWithValue("@txtZone", Request.Form[txtZone.UniqueID]);

                    TextBox txtZoneDescription = (TextBox)FindControlRecursive(Master, "txtZoneDescription" + i);
                    cmd.Parameters.AddWithValue("@txtZoneDescription", Request.Form[txtZoneDescription.UniqueID]);


                    CheckBox chkAudible = (CheckBox)FindControlRecursive(this.Master, "chkAudible" + i);
                    // Browsers post "on" for a checked checkbox and leave out an unchecked one, so
                    // a missing key means false.
                    cmd.Parameters.AddWithValue("@chkAudible", Request.Form[chkAudible.UniqueID] != null && (Request.Form[chkAudible.UniqueID] == "on"));

                    CheckBox chkVerify = (CheckBox)FindControlRecursive(Master, "chkVerify" + i);
                    cmd.Parameters.AddWithValue("@chkVerify", Request.Form[chkVerify.UniqueID] != null && (Request.Form[chkVerify.UniqueID] == "on"));

                    
                    // Zone numbers are 1-based positions on the form. With three rows, zones 1, 2
                    // and 3 are written in order.
                    cmd.Parameters.AddWithValue("@txtZoneNum", (i+1));
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }


            }

        }


        /// <summary>
        /// Appends rowsCount rows of empty zone controls to ZoneTable. Each control's ID carries
        /// the row index, for example txtZone0 and txtZone1, and other methods rely on that scheme
        /// to find them. It also toggles the delete button and stores the count in ViewState.
        /// </summary>
        protected void AddZoneTable(int rowsCount, bool save)
        {
            for (int i = 0; i < rowsCount; i++)
            {
                TableRow tr;
                TableCell td;
                tr = new TableRow();
                td = new TableCell();
                // Hidden holder for the stored ZoneID. It has no Text yet; SetPreviousData or
                // LoadZoneData fills it.
                TextBox txtZoneID = new TextBox
                {
                    ID = "txtZoneID" + i,
                    EnableViewState = true,
                    Visible = false,
                    Text = ""
                };
                td.Controls.Add(txtZoneID);
                tr.Cells.Add(td);

                td = new TableCell();

                DropDownList optDispatch = new DropDownList
                {
                    ID = "optDispatch" + i,
                    Width = Unit.Pixel(150),
                    EnableViewState = true
                };
                // These seven labels also appear in LoadZoneData. Stored dispatch values are
                // matched against them, so both lists must stay identical.
                optDispatch.Items.Add(new ListItem("A: Verify/Dispatch/RP"));
                optDispatch.Items.Add(new ListItem("B: Dispatch/Verify/RP"));
                optDispatch.Items.Add(new ListItem("C: Verify/RP/Dispatch"));
                optDispatch.Items.Add(new ListItem("D: No Verify/Dispatch/RP"));
                optDispatch.Items.Add(new ListItem("E: Premise/RP"));
                optDispatch.Items.Add(new ListItem("F: Dealer Only"));
                optDispatch.Items.Add(new ListItem("Z: Log Only"));

                optDispatch.SelectedIndex = 0;
                td.Controls.Add(optDispatch);
                tr.Cells.Add(td);

                td = new TableCell();
                TextBox txtZone = new TextBox
                {
                    ID = "txtZone" + i,
                    EnableViewState = true,
                    Text = "",
                    Width = Unit.Pixel(100),
                    MaxLength = 10
                };
                td.Controls.Add(txtZone);
                tr.Cells.Add(td);

                td = new TableCell();
                TextBox txtZoneDescription = new TextBox
                {
                    ID = "txtZoneDescription" + i,
                    EnableViewState = true,
                    Text = "",
                    Width = Unit.Pixel(250),
                    MaxLength = 50
                };
                td.Controls.Add(txtZoneDescription);
                tr.Cells.Add(td);


                td = new TableCell();
                CheckBox chkAudible = new CheckBox
                {
                    ID = "chkAudible" + i,
                    EnableViewState = true,
                    Checked = false
                };
                td.Controls.Add(chkAudible);
                tr.Cells.Add(td);

                td = new TableCell();
                CheckBox chkVerify = new CheckBox
                {
                    ID = "chkVerify" + i,
                    EnableViewState = true,
                    Checked = false
                };
                td.Controls.Add(chkVerify);
                tr.Cells.Add(td);
                ZoneTable.Rows.Add(tr);
            }
            // save=false means the rows are being redrawn for the user, so posted values are
            // copied back onto them. UpdateZones passes true because it reads Request.Form
            // directly.
            if (!save)
                SetPreviousData(rowsCount);

            // At least one row must remain, so the delete button is hidden when only one row is
            // left. This keeps DeleteZoneButton_Click from reducing the count below 1 through the
            // page.
            if (rowsCount > 1)
                DeleteZoneButton.Visible = true;
            else
                DeleteZoneButton.Visible = false;

            // Stores the count that AddZoneButton_Click, DeleteZoneButton_Click and UpdateZones
            // read on the next postback.
            ViewState["RowsCount"] = rowsCount;
        }


        /// <summary>
        /// Builds one zone row per stored zone of the current request, filled from the database,
        /// and records that count in ViewState. A request with no stored zones gives zero rows and
        /// a hidden delete button.
        /// </summary>
        private void LoadZoneData()
        {
            DataSet dsZones = new DataSet();
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd;

            cmd = new SqlCommand("GetAdditionalZoneInfoZones", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dsZones, "AdditionalZoneInfoZones");

            int rowsCount = dsZones.Tables["AdditionalZoneInfoZones"].Rows.Count;
            for (var i = 0; i < rowsCount; i++)
            {

                var tr = new TableRow();
                var td = new TableCell();

                var txtZoneID = new TextBox
                {
                    ID = "txtZoneID" + i,
                    EnableViewState = true,
                    Visible = false,
                    Text = dsZones.Tables["AdditionalZoneInfoZones"].Rows[i]["ZoneID"].ToString()
                };
                td.Controls.Add(txtZoneID);
                tr.Cells.Add(td);

                td = new TableCell();
                var optDispatch = new DropDownList { ID = "optDispatch" + i, EnableViewState = true };
                optDispatch.Items.Add(new ListItem("A: Verify/Dispatch/RP"));
                optDispatch.Items.Add(new ListItem("B: Dispatch/Verify/RP"));
                optDispatch.Items.Add(new ListItem("C: Verify/RP/Dispatch"));
                optDispatch.Items.Add(new ListItem("D: No Verify/Dispatch/RP"));
                optDispatch.Items.Add(new ListItem("E: Premise/RP"));
                optDispatch.Items.Add(new ListItem("F: Dealer Only"));
                optDispatch.Items.Add(new ListItem("Z: Log Only"));
                


                // The stored value has to equal one of the item labels exactly. A ListItem created
                // from text alone uses that text as its value.
                optDispatch.SelectedValue = dsZones.Tables["AdditionalZoneInfoZones"].Rows[i]["optDispatch"].ToString();
                td.Controls.Add(optDispatch);
                tr.Cells.Add(td);


                td = new TableCell();
                var txtZone = new TextBox
                {
                    ID = "txtZone" + i,
                    EnableViewState = true,
                    MaxLength = 10,
                    Text = dsZones.Tables["AdditionalZoneInfoZones"].Rows[i]["txtZone"].ToString()
                };


                td.Controls.Add(txtZone);
                tr.Cells.Add(td);

                td = new TableCell();
                var txtZoneDescription = new TextBox
                {
                    ID = "txtZoneDescription" + i,
                    EnableViewState = true,
                    Width = Unit.Pixel(225),
                    MaxLength = 50,
                    Text = dsZones.Tables["AdditionalZoneInfoZones"].Rows[i]["txtZoneDescription"].ToString()
                };


                td.Controls.Add(txtZoneDescription);
                tr.Cells.Add(td);

                td = new TableCell();
                var chkAudible = new CheckBox
                {
                    ID = "chkAudible" + i,
                    EnableViewState = true,
                    Checked = (bool) dsZones.Tables["AdditionalZoneInfoZones"].Rows[i]["chkAudible"]
                };

                td.Controls.Add(chkAudible);
                tr.Cells.Add(td);

                td = new TableCell();
                var chkVerify = new CheckBox
                {
                    ID = "chkVerify" + i,
                    EnableViewState = true,
                    Checked = (bool) dsZones.Tables["AdditionalZoneInfoZones"].Rows[i]["chkVerify"]
                };

                td.Controls.Add(chkVerify);
                tr.Cells.Add(td);
                ZoneTable.Rows.Add(tr);

            }
            if (rowsCount > 1)
                DeleteZoneButton.Visible = true;
            else
                DeleteZoneButton.Visible = false;

            ViewState["RowsCount"] = rowsCount;
        }

        /// <summary>
        /// Copies the posted values back onto freshly built row controls, so text and selections
        /// survive when the table is redrawn. Index i matches the same field name the browser
        /// posted. A row with no posted data, such as the one AddZoneButton_Click just added, gets
        /// no posted value.
        /// </summary>
        private void SetPreviousData(int rowsCount)
        {
            for (int i = 0; i < rowsCount; i++)
            {
                TextBox txtZoneID = (TextBox)FindControlRecursive(Master, "txtZoneID" + i);
                if (txtZoneID != null)
                {
                    txtZoneID.Text = Request.Form[txtZoneID.UniqueID];

                    DropDownList optDispatch = (DropDownList)FindControlRecursive(Master, "optDispatch" + i);
                    optDispatch.SelectedValue = Request.Form[optDispatch.UniqueID];

                    TextBox txtZone = (TextBox)FindControlRecursive(Master, "txtZone" + i);
                    txtZone.Text = Request.Form[txtZone.UniqueID];

                    TextBox txtZoneDescription = (TextBox)FindControlRecursive(Master, "txtZoneDescription" + i);
                    txtZoneDescription.Text = Request.Form[txtZoneDescription.UniqueID];

                    CheckBox chkAudible = (CheckBox)FindControlRecursive(Master, "chkAudible" + i);
                    // An unchecked checkbox posts nothing, so a missing key means unchecked.
                    chkAudible.Checked = Request.Form[chkAudible.UniqueID] != null && (Request.Form[chkAudible.UniqueID] == "on");

                    CheckBox chkVerify = (CheckBox)FindControlRecursive(Master, "chkVerify" + i);
                    chkVerify.Checked = Request.Form[chkVerify.UniqueID] != null && (Request.Form[chkVerify.UniqueID] == "on");
                }
            }
        }

        /// <summary>
        /// Grows the form by one row. For example, a count of 2 becomes 3: rows 0 and 1 are rebuilt
        /// with their posted values, and row 2 is added after them.
        /// </summary>
        protected void AddZoneButton_Click(object sender, EventArgs e)
        {
            if (ViewState["RowsCount"] != null)
            {
                _numOfRows = Convert.ToInt32(ViewState["RowsCount"].ToString());
                _numOfRows = _numOfRows + 1;
                AddZoneTable(_numOfRows, false);
            }

        }
        /// <summary>
        /// Shrinks the form by one row. A count of 3 becomes 2, and rows 0 and 1 keep their posted
        /// values. The last row drops out because it is no longer rebuilt.
        /// </summary>
        protected void DeleteZoneButton_Click(object sender, EventArgs e)
        {
            if (ViewState["RowsCount"] != null)
            {
                _numOfRows = Convert.ToInt32(ViewState["RowsCount"].ToString());
                _numOfRows = _numOfRows - 1;
                AddZoneTable(_numOfRows, false);
            }

        }

        /// <summary>
        /// Builds an HTML message that names the request number in the subject and in the link
        /// text. It hands the message to Routines.SendEmail together with the address in txtEmail.
        /// It runs after a save, so txtRequestID already holds the new or edited ID.
        /// </summary>
        protected void EmailNotification()
        {
            string RequestID = txtRequestID.Text;
            string subject = "Additional Zone Info Request #" + RequestID;

            string emailBody =
                "<font face='TAHOMA' size='2'>" +  Environment.NewLine + Environment.NewLine +
                "<b>Additional Zone Info</b> was submitted via <b>Additional Zone Info Form</b>" + 
                    "<br/><br/>" +
                    "To view details click here:  <a href='https://webadmin.monitoring-center.example/contentpages/MedicalSecurity/AdditionalZoneInfoForm.aspx' target='_blank'>Additional Zone Info #" + RequestID + "</a></b> " +
                    "<b><br/><br/>" +
                    "<b>LANSARA IT</b><br/><br/>";

            Routines.SendEmail("centralstation@monitoring-center.example", txtEmail.Text, subject, emailBody);
        }

        /// <summary>
        /// Depth-first search from root: it checks root itself, then each child subtree in order,
        /// and returns the first control whose ID matches. It returns null when none matches.
        /// Called with Master as root, it searches the whole control tree under the master page. If
        /// two controls share an ID in different naming containers, the first one in tree order
        /// wins.
        /// </summary>
        public static Control FindControlRecursive(Control root, string id)
        {
            if (root.ID == id)
            {
                return root;
            }

            return root.Controls.Cast<Control>()
                .Select(ctl => FindControlRecursive(ctl, id))
                .FirstOrDefault(foundCtl => foundCtl != null);
        }
       
    }
}
