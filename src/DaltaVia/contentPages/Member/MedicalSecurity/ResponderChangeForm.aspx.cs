/*
 * Backs a page where a logged-in member lists, creates and edits responder change requests. Each
 * request is a header record plus two child lists: responders to add and responders to remove.
 * SubmitFind shows the list view, bound to the dealer id of the MemberInfo held in
 * Session["Member"]. AddNew and Modify fill the edit view, and Submit inserts or updates the
 * header, rewrites both child lists from the posted form and emails a notice. The child rows are
 * server controls built in code, so every postback that shows them must rebuild them from the
 * counts kept in ViewState under "AddRowsCount" and "RemoveRowsCount". A txtRequestID value of "0"
 * marks an unsaved request, and the other methods test or reset it.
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
using System.Data.SqlClient;
using DaltaVia.Classes;

namespace DaltaVia.contentPages.Member.MedicalSecurity
{
    public class ContentPagesMemberMedicalSecurityResponderChangeForm : System.Web.UI.Page
    {
        protected LinkButton buttonExit;
        protected MultiView MultiView;
        protected View ViewFindResults;
        protected Button buttonAddNew;
        protected Repeater Repeater2;
        protected View AddNewView;
        protected TextBox txtDealerID;
        protected Label txtCreatedDate;
        protected TextBox txtAccountNo;
        protected RequiredFieldValidator txtAccountNoRequiredfieldvalidator;
        protected RegularExpressionValidator valAccountNo;
        protected TextBox txtAccountName;
        protected RequiredFieldValidator Requiredfieldvalidator2;
        protected CheckBox chkRemoveAll;
        protected Table AddTable;
        protected Button AddAddButton;
        protected Button DeleteAddButton;
        protected Table RemoveTable;
        protected Button AddRemoveButton;
        protected Button DeleteRemoveButton;
        protected TextBox txtSubmittedBy;
        protected RequiredFieldValidator Requiredfieldvalidator3;
        protected TextBox txtEmail;
        protected RequiredFieldValidator Requiredfieldvalidator4;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected TextBox txtComments;
        protected TextBox txtRequestID;
        protected TextBox txtReadByRep;
        protected Button btnCancel;
        protected Button btnSubmit;
        protected ValidationSummary Validationsummary1;
        protected SqlDataSource DataSource;
        protected SqlDataSource ZoneDataSource;

        /// <summary>
        /// Starting row counts for the add and remove tables. A new page instance always starts at
        /// one row each, and the button handlers reuse these fields as scratch counters before
        /// rebuilding.
        /// </summary>
        private int _numAddRows = 1;
        private int _numRemoveRows = 1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request. On later postbacks the row counts come from
            // ViewState, and the active view is whatever a handler last chose.
            if (!this.IsPostBack)
            {
                // Seeding "0" before any save means a Submit without Modify is treated as an
                // insert.
                txtRequestID.Text = "0";
                // The button handlers and the update methods cast these ViewState entries back to
                // int, so they must exist before any of them runs.
                this.ViewState["AddRowsCount"] = this._numAddRows;
                this.ViewState["RemoveRowsCount"] = this._numRemoveRows;
                this.SubmitFind();
            }
        }

        protected void Exit(object s, EventArgs e)
        {
            Response.Redirect("~/contentpages/Member/MedicalSecurityForms.aspx#member");
        }

        /// <summary>
        /// The event handler and the private overload both just run SubmitFind.
        /// </summary>
        protected void Find(object s, EventArgs e)
        {
            SubmitFind();
        }

        private void Find()
        {
            SubmitFind();
        }

        protected void AddNew(object s, EventArgs e)
        {
            // Needs Session["Member"] to hold a MemberInfo. Its UtilityId, email and names prefill
            // the header fields.
            MemberInfo m = (MemberInfo)Session["Member"];

            txtAccountName.Text = "";
            txtAccountNo.Text = "";
            txtComments.Text = "";
            txtDealerID.Text = m.UtilityId;
            // The creation date is stored as display text in the server's current culture and is
            // sent back to the database as that string.
            txtCreatedDate.Text = DateTime.Now.ToShortDateString();
            txtEmail.Text = m.EmailAddress;
            txtSubmittedBy.Text = m.LastName + ", " + m.FirstName;
            chkRemoveAll.Checked = false;

            // "0" makes Submit take the insert path. ReadByRep "0" is the value saved with the
            // record.
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";

            // On a new page instance both fields are 1, so each table gets one blank row. With
            // save false, LoadAddTable also copies any posted values that match the new control
            // IDs.
            LoadAddTable(_numAddRows, false);
            LoadRemoveTable(_numRemoveRows, false);

            MultiView.SetActiveView(AddNewView);
        }

        protected void Cancel(object s, EventArgs e)
        {
            // Cancel discards the edit view without saving and returns to the list.
            SubmitFind();
        }

        protected void SubmitFind()
        {
            // The list shows only requests for the logged-in member's UtilityId.
            MemberInfo m = (MemberInfo)Session["Member"];
            DataSource.SelectCommand = " exec GetResponderChangeList @DealerID = @DealerID ";
            // Clearing first leaves exactly one DealerID parameter, whatever the markup declared
            // and however often this runs in a request.
            DataSource.SelectParameters.Clear();
            DataSource.SelectParameters.Add("DealerID", m.UtilityId);
            // Resetting the id here stops a later Submit from updating the request that was last
            // opened.
            txtRequestID.Text = "0";
            txtReadByRep.Text = "0";
            MultiView.SetActiveView(ViewFindResults);
        }

        // Save to Database
        protected void Submit(object s, EventArgs e)
        {
            // If any validator fails, nothing is saved and the edit view stays on screen with its
            // messages.
            if (Page.IsValid)
            {
                // Do only if its a new record
                if (txtRequestID.Text.Equals("0"))
                {
                    // ExecuteNonQuery returns the count of affected rows. A procedure that reports
                    // no count gives -1, which lands in the failure branch.
                    if (InsertResponderChangeForm() > 0)
                    {
                        Alert("addedSuccessfully", "ResponderChange added successfully");
                        // The email is sent only after a successful save, and it uses the id that
                        // InsertResponderChangeForm wrote back into txtRequestID.
                        EmailNotification();
                    }
                    else
                        Alert("addedError", "ResponderChange not added");
                }
                else
                {

                    // A non-"0" id can only come from Modify, which loads it from the stored
                    // record.
                    if (UpdateResponderChangeForm() > 0)
                    {
                        Alert("UpdateSuccessfully", "ResponderChange updated successfully");
                        EmailNotification();
                    }
                    else
                        Alert("UpdateError", "ResponderChange not Updated");
                }

                // The page returns to the list whether the save succeeded or failed. The alert
                // registered above still shows on the rendered page.
                SubmitFind();
            }
        }

        /// <summary>
        /// Adds a script that pops up a browser alert when the page renders. The message is placed
        /// inside a single-quoted script string. RegisterClientScriptBlock keeps only the first
        /// block registered under a given type and key in one request.
        /// </summary>
        private void Alert(string name, string message)
        {
            string myScript = @"<script language=JavaScript>alert('" + message + "');</script>";
            ClientScript.RegisterClientScriptBlock(this.GetType(), name, myScript);
        }

        protected void Modify(object s, EventArgs e)
        {
            // The clicked button's CommandArgument carries the RequestID of the request to open.
            Button b = (Button)s;

            // Fill dataset & Parameters 
            DataSet ds = new DataSet();
            // SqlDataAdapter.Fill opens the closed connection itself and closes it again when
            // done.
            SqlConnection conn =
                    new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = new SqlCommand("GetResponderChangeForm", conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@RequestID", b.CommandArgument);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(ds, "ResponderChange");

            //Load Data values into fields
            txtAccountName.Text = ds.Tables["ResponderChange"].Rows[0]["txtAccountName"].ToString();
            // Every field reads Rows[0], so the procedure must return at least one row for the
            // given id.
            txtAccountNo.Text = ds.Tables["ResponderChange"].Rows[0]["txtAccountNo"].ToString();
            txtComments.Text = ds.Tables["ResponderChange"].Rows[0]["txtComments"].ToString();
            txtDealerID.Text = ds.Tables["ResponderChange"].Rows[0]["txtDealerID"].ToString();
            txtCreatedDate.Text = ds.Tables["ResponderChange"].Rows[0]["CreatedDate"].ToString();
            txtEmail.Text = ds.Tables["ResponderChange"].Rows[0]["txtEmail"].ToString();
            txtSubmittedBy.Text = ds.Tables["ResponderChange"].Rows[0]["txtSubmittedBy"].ToString();
            // This direct cast requires the column to hold a non-null bit value.
            chkRemoveAll.Checked = (bool)ds.Tables["ResponderChange"].Rows[0]["chkRemoveAll"];
            // Loading the stored id makes the next Submit take the update path.
            txtRequestID.Text = ds.Tables["ResponderChange"].Rows[0]["RequestID"].ToString();
            // ReadByRep goes back to "0" whatever was stored, so every saved edit is written with
            // that value.
            txtReadByRep.Text = "0";

            // These rebuild both tables from the stored child rows and set the ViewState counts to
            // match, in place of the blank rows that AddNew creates.
            LoadAddData();
            LoadRemoveData();

            MultiView.SetActiveView(AddNewView);

        }

        /// <summary>
        /// Updates the header identified by txtRequestID. If any row changed, it then replaces both
        /// child lists.
        /// </summary>
        protected int UpdateResponderChangeForm()
        {
            SqlConnection conn =
                    new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = new SqlCommand("UpdateResponderChangeForm", conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
            cmd.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
            cmd.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            cmd.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
            // The dealer id comes from the session rather than txtDealerID, so the value shown in
            // the form is not what gets saved.
            cmd.Parameters.AddWithValue("@txtDealerID", ((MemberInfo)Session["Member"]).UtilityId);
            // REMOTE_ADDR is the client address as the web server sees it.
            cmd.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            cmd.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
            cmd.Parameters.AddWithValue("@txtComments", txtComments.Text);
            cmd.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            cmd.Parameters.AddWithValue("@chkRemoveAll", chkRemoveAll.Checked);

            int returnValue;
            // The using block disposes the connection once the command has run.
            using (conn)
            {
                conn.Open();
                returnValue = cmd.ExecuteNonQuery();
            }

            // The child rows change with a request of the member's own.
            if (returnValue > 0)
            {
                // Both child lists are rewritten only when the header update affected rows. If it
                // affected none, the stored children stay as they were.
                UpdateAddResponder();
                UpdateRemoveResponder();
            }



            return returnValue;
        }

        protected int InsertResponderChangeForm()
        {
            SqlConnection conn =
                   new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = new SqlCommand("InsertResponderChangeForm", conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@txtAccountName", txtAccountName.Text);
            cmd.Parameters.AddWithValue("@txtAccountNo", txtAccountNo.Text);
            cmd.Parameters.AddWithValue("@txtSubmittedBy", txtSubmittedBy.Text);
            cmd.Parameters.AddWithValue("@txtEmail", txtEmail.Text);
            cmd.Parameters.AddWithValue("@txtDealerID", txtDealerID.Text);
            cmd.Parameters.AddWithValue("@IP", Request.ServerVariables["REMOTE_ADDR"]);
            cmd.Parameters.AddWithValue("@CreatedDate", txtCreatedDate.Text);
            cmd.Parameters.AddWithValue("@txtComments", txtComments.Text);
            cmd.Parameters.AddWithValue("@ReadByRep", txtReadByRep.Text);
            cmd.Parameters.AddWithValue("@chkRemoveAll", chkRemoveAll.Checked);
            // This parameter is output-only. The procedure is expected to assign the new id to it.
            cmd.Parameters.Add("@RequestID", SqlDbType.Int);
            cmd.Parameters["@RequestID"].Direction = ParameterDirection.Output;


            int returnValue;
            using (conn)
            {
                conn.Open();
                returnValue = cmd.ExecuteNonQuery();
            }
            // The output value is available only after execution. The cast to int needs the
            // procedure to set a non-null value. Storing it in txtRequestID makes the child
            // inserts and the email use the new id.
            txtRequestID.Text = ((int)cmd.Parameters["@RequestID"].Value).ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Unlike the update path, the children are written whether or not the header insert
            // reported affected rows.
            UpdateAddResponder();
            UpdateRemoveResponder();

            return returnValue;
        }

        /// <summary>
        /// Replaces the stored add-list for txtRequestID. It deletes every existing row, then
        /// inserts one row for each table row that was posted. Saving two rows over three stored
        /// rows therefore leaves exactly two.
        /// </summary>
        private void UpdateAddResponder()
        {

            // Delete Current Records
            SqlConnection conn =
                new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            // Parameters may be added before CommandType is set; the type is only read when the
            // command runs.
            SqlCommand cmd = new SqlCommand("DeleteResponderChangeAdd", conn);
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            cmd.CommandType = CommandType.StoredProcedure;
            conn.Open();
            cmd.ExecuteNonQuery();
            conn.Close();

            // Enter Revised Records
            int rowsCount = (int)ViewState["AddRowsCount"];
            // The rows are built again here only so that each control has a UniqueID to look up in
            // the posted form. With save true, no posted values are copied into them. This call
            // also adds another set of rows to AddTable.
            LoadAddTable(rowsCount, true);
            // Values come from Request.Form through each UniqueID. Controls created this late in
            // the request have not had posted data loaded into their Text.
            for (int i = 0; i < rowsCount; i++)
            {
                // A missing label means row i was never built, so that row is skipped.
                Label lb = (Label)FindControlRecursive(Master, "txtAddNumber" + i.ToString());
                if (lb != null)
                {
                    // One connection object is reused, opened and closed around each insert.
                    cmd = new SqlCommand("InsertResponderChangeAdd", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
                    // Rows are renumbered by position: indexes 0, 1, 2 are saved as 1, 2, 3,
                    // whatever numbers the labels showed.
                    cmd.Parameters.AddWithValue("@txtAddNumber", (i + 1));

                    TextBox t = (TextBox)FindControlRecursive(Master, "txtAddName" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtAddName", Request.Form[t.UniqueID]);

                    t = (TextBox)FindControlRecursive(Master, "txtAddHomePhone" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtAddHomePhone", Request.Form[t.UniqueID]);

                    t = (TextBox)FindControlRecursive(Master, "txtAddCellPhone" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtAddCellPhone", Request.Form[t.UniqueID]);

                    CheckBox k = (CheckBox)FindControlRecursive(Master, "chkAddKeys" + i.ToString());
                    // A checked box posts the value "on", and an unchecked box posts nothing. Only
                    // "on" counts as true.
                    cmd.Parameters.AddWithValue("@chkAddKeys", (Request.Form[k.UniqueID] != null && Request.Form[k.UniqueID] == "on"));

                    t = (TextBox)FindControlRecursive(Master, "txtAddETA" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtAddETA", Request.Form[t.UniqueID]);

                    t = (TextBox)FindControlRecursive(Master, "txtAddRelationship" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtAddRelationship", Request.Form[t.UniqueID]);

                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }

        }

        /// <summary>
        /// Works the same way as UpdateAddResponder for the remove-list: it deletes every stored
        /// row for the request, then inserts a number and a name for each posted row.
        /// </summary>
        private void UpdateRemoveResponder()
        {

            // Delete Current Records
            SqlConnection conn =
                new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = new SqlCommand("DeleteResponderChangeRemove", conn);
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            cmd.CommandType = CommandType.StoredProcedure;
            conn.Open();
            cmd.ExecuteNonQuery();
            conn.Close();

            // Enter Revised Records
            int rowsCount = (int)ViewState["RemoveRowsCount"];
            // This rebuild exists only to supply UniqueIDs; save true leaves the new controls
            // empty.
            LoadRemoveTable(rowsCount, true);
            for (int i = 0; i < rowsCount; i++)
            {
                Label lb = (Label)FindControlRecursive(Master, "txtRemNumber" + i.ToString());
                if (lb != null)
                {
                    cmd = new SqlCommand("InsertResponderChangeRemove", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
                    // As in the add-list, the saved number is the row position plus one.
                    cmd.Parameters.AddWithValue("@txtRemNumber", (i + 1));

                    TextBox t = (TextBox)FindControlRecursive(Master, "txtRemName" + i.ToString());
                    cmd.Parameters.AddWithValue("@txtRemName", Request.Form[t.UniqueID]);

                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }

        }


        /// <summary>
        /// Adds rowsCount rows to AddTable, each with a number label and entry controls whose IDs
        /// end in the row index. These IDs must match the ones that SetPreviousAddData,
        /// UpdateAddResponder and LoadAddData use. The table is never cleared here, so each call
        /// adds its rows after any rows already present.
        /// </summary>
        protected void LoadAddTable(int rowsCount, bool save)
        {
            for (int i = 0; i < rowsCount; i++)
            {
                TableRow tr = new TableRow();

                TableCell tc = new TableCell();
                Label lb = new Label();
                // The "txtAddNumber" + index label is what the readers test to decide whether row
                // i exists.
                lb.ID = "txtAddNumber" + i.ToString();
                lb.EnableViewState = true;
                lb.Text = System.Convert.ToString(i + 1);
                tc.Controls.Add(lb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                TextBox tb = new TextBox();
                tb.ID = "txtAddName" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = "";
                tb.Width = Unit.Pixel(150);
                // MaxLength limits what the browser lets the user type. The posted value is read
                // straight from the form afterwards.
                tb.MaxLength = 40;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                tb = new TextBox();
                tb.ID = "txtAddHomePhone" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = "";
                tb.Width = Unit.Pixel(100);
                tb.MaxLength = 20;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                tb = new TextBox();
                tb.ID = "txtAddCellPhone" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = "";
                tb.Width = Unit.Pixel(100);
                tb.MaxLength = 20;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                CheckBox ckb = new CheckBox();
                ckb.ID = "chkAddKeys" + i.ToString();
                ckb.EnableViewState = true;
                ckb.Checked = false;
                tc.Controls.Add(ckb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                tb = new TextBox();
                tb.ID = "txtAddETA" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = "";
                tb.Width = Unit.Pixel(100);
                tb.MaxLength = 15;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                tb = new TextBox();
                tb.ID = "txtAddRelationship" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = "";
                tb.Width = Unit.Pixel(100);
                tb.MaxLength = 15;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);

                AddTable.Rows.Add(tr);
            }

            // With save false, the values the user posted are copied into the rebuilt rows, so
            // typing survives a row being added or deleted. For example, going from 2 rows to 3
            // copies rows 0 and 1. Row 2 has no posted value and shows empty.
            if (!save)
            {
                SetPreviousAddData(rowsCount);
            }

            // The delete button appears only when more than one row exists, so the buttons alone
            // can never take the count below one.
            if (rowsCount > 1)
            {
                DeleteAddButton.Visible = true;
            }
            else
            {
                DeleteAddButton.Visible = false;
            }

            // The stored count is what the next postback rebuilds from, and what the save methods
            // loop over.
            this.ViewState["AddRowsCount"] = rowsCount;
        }

        /// <summary>
        /// Builds the remove table the same way as LoadAddTable. Each row has a number label and a
        /// name box with IDs that end in the row index, and rows are added after any already
        /// present.
        /// </summary>
        protected void LoadRemoveTable(int rowsCount, bool save)
        {
            for (int i = 0; i < rowsCount; i++)
            {
                TableRow tr = new TableRow();

                TableCell tc = new TableCell();
                Label lb = new Label();
                lb.ID = "txtRemNumber" + i.ToString();
                lb.EnableViewState = true;
                lb.Text = System.Convert.ToString(i + 1);
                lb.Width = Unit.Pixel(25);
                tc.Controls.Add(lb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                TextBox tb = new TextBox();
                tb.ID = "txtRemName" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = "";
                tb.Width = Unit.Pixel(150);
                tb.MaxLength = 40;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);

                RemoveTable.Rows.Add(tr);
            }

            if (!save)
            {
                // With save false, the posted names are carried into the rebuilt rows.
                SetPreviousRemoveData(rowsCount);
            }

            // As in the add table, at least two rows are needed before a row can be deleted.
            if (rowsCount > 1)
            {
                DeleteRemoveButton.Visible = true;
            }
            else
            {
                DeleteRemoveButton.Visible = false;
            }

            this.ViewState["RemoveRowsCount"] = rowsCount;
        }

        /// <summary>
        /// Fills AddTable with the stored add-rows for txtRequestID, in the order the procedure
        /// returns them. It sets AddRowsCount to the number of rows returned.
        /// </summary>
        private void LoadAddData()
        {

            DataSet ds = new DataSet();
            SqlConnection conn =
                    new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = new SqlCommand("GetResponderChangeAdd", conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(ds, "ResponderChangeAdd");

            //Load Data values into fields
            int rowsCount = ds.Tables["ResponderChangeAdd"].Rows.Count;

            // Control IDs use the loop index, so they line up with what the save and rebuild
            // methods look for, even when the stored numbers are not 1, 2, 3.
            for (int i = 0; i < rowsCount; i++)
            {
                TableRow tr = new TableRow();

                TableCell tc = new TableCell();
                Label lb = new Label();
                lb.ID = "txtAddNumber" + i.ToString();
                lb.EnableViewState = true;
                // The label shows the stored number, not the index. The next save renumbers the
                // rows by position.
                lb.Text = ds.Tables["ResponderChangeAdd"].Rows[i]["txtAddNumber"].ToString();
                lb.Width = Unit.Pixel(50);
                tc.Controls.Add(lb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                TextBox tb = new TextBox();
                tb.ID = "txtAddName" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = ds.Tables["ResponderChangeAdd"].Rows[i]["txtAddName"].ToString();
                tb.Width = Unit.Pixel(150);
                tb.MaxLength = 40;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                tb = new TextBox();
                tb.ID = "txtAddHomePhone" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = ds.Tables["ResponderChangeAdd"].Rows[i]["txtAddHomePhone"].ToString();
                tb.Width = Unit.Pixel(100);
                tb.MaxLength = 20;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                tb = new TextBox();
                tb.ID = "txtAddCellPhone" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = ds.Tables["ResponderChangeAdd"].Rows[i]["txtAddCellPhone"].ToString();
                tb.Width = Unit.Pixel(100);
                tb.MaxLength = 20;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                CheckBox ckb = new CheckBox();
                ckb.ID = "chkAddKeys" + i.ToString();
                ckb.EnableViewState = true;
                // The cast requires chkAddKeys to be a non-null bit in every returned row.
                ckb.Checked = (bool)ds.Tables["ResponderChangeAdd"].Rows[i]["chkAddKeys"];
                tc.Controls.Add(ckb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                tb = new TextBox();
                tb.ID = "txtAddETA" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = ds.Tables["ResponderChangeAdd"].Rows[i]["txtAddETA"].ToString();
                tb.Width = Unit.Pixel(100);
                tb.MaxLength = 15;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                tb = new TextBox();
                tb.ID = "txtAddRelationship" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = ds.Tables["ResponderChangeAdd"].Rows[i]["txtAddRelationship"].ToString();
                tb.Width = Unit.Pixel(100);
                tb.MaxLength = 15;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);


                AddTable.Rows.Add(tr);
            }

            // If nothing is stored, the count becomes 0, the table stays empty, and the delete
            // button is hidden. Pressing the add-row button then builds one blank row.
            if (rowsCount > 1)
            {
                DeleteAddButton.Visible = true;
            }
            else
            {
                DeleteAddButton.Visible = false;
            }

            this.ViewState["AddRowsCount"] = rowsCount;

        }

        /// <summary>
        /// Loads the stored remove-rows for txtRequestID into RemoveTable and stores their count.
        /// It mirrors LoadAddData.
        /// </summary>
        private void LoadRemoveData()
        {

            DataSet ds = new DataSet();
            SqlConnection conn =
                    new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = new SqlCommand("GetResponderChangeRemove", conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@RequestID", txtRequestID.Text);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(ds, "ResponderChangeRemove");

            //Load Data values into fields
            int rowsCount = ds.Tables["ResponderChangeRemove"].Rows.Count;

            for (int i = 0; i < rowsCount; i++)
            {
                TableRow tr = new TableRow();

                TableCell tc = new TableCell();
                Label lb = new Label();
                lb.ID = "txtRemNumber" + i.ToString();
                lb.EnableViewState = true;
                lb.Text = ds.Tables["ResponderChangeRemove"].Rows[i]["txtRemNumber"].ToString();
                lb.Width = Unit.Pixel(25);
                tc.Controls.Add(lb);
                tr.Cells.Add(tc);

                tc = new TableCell();
                TextBox tb = new TextBox();
                tb.ID = "txtRemName" + i.ToString();
                tb.EnableViewState = true;
                tb.Text = ds.Tables["ResponderChangeRemove"].Rows[i]["txtRemName"].ToString();
                tb.Width = Unit.Pixel(150);
                tb.MaxLength = 40;
                tc.Controls.Add(tb);
                tr.Cells.Add(tc);

                RemoveTable.Rows.Add(tr);
            }

            // A request with one stored remove-row or none shows no delete button.
            if (rowsCount > 1)
            {
                DeleteRemoveButton.Visible = true;
            }
            else
            {
                DeleteRemoveButton.Visible = false;
            }

            this.ViewState["RemoveRowsCount"] = rowsCount;

        }

        /// <summary>
        /// Copies posted values into the rows that LoadAddTable just built. For each row that
        /// exists, it renumbers the label and sets each box from Request.Form by its UniqueID. A
        /// field that was not posted leaves the TextBox showing empty text.
        /// </summary>
        private void SetPreviousAddData(int rowsCount)
        {
            for (int i = 0; i < rowsCount; i++)
            {
                // The search starts at Master, so the page must have a master page. Controls sit
                // inside its content containers.
                Label lb = (Label)FindControlRecursive(Master, "txtAddNumber" + i.ToString());
                if (lb != null)
                {
                    lb.Text = System.Convert.ToString(i + 1);

                    TextBox b = (TextBox)FindControlRecursive(Master, "txtAddName" + i.ToString());
                    b.Text = Request.Form[b.UniqueID];

                    b = (TextBox)FindControlRecursive(Master, "txtAddHomePhone" + i.ToString());
                    b.Text = Request.Form[b.UniqueID];

                    b = (TextBox)FindControlRecursive(Master, "txtAddCellPhone" + i.ToString());
                    b.Text = Request.Form[b.UniqueID];

                    CheckBox k = (CheckBox)FindControlRecursive(Master, "chkAddKeys" + i.ToString());
                    // The same "on" test as on save: an unchecked box is absent from the form.
                    k.Checked = Request.Form[k.UniqueID] != null && Request.Form[k.UniqueID] == "on";

                    b = (TextBox)FindControlRecursive(Master, "txtAddETA" + i.ToString());
                    b.Text = Request.Form[b.UniqueID];

                    b = (TextBox)FindControlRecursive(Master, "txtAddRelationship" + i.ToString());
                    b.Text = Request.Form[b.UniqueID];
                }
            }
        }
        /// <summary>
        /// Same as SetPreviousAddData for the remove table's name boxes.
        /// </summary>
        private void SetPreviousRemoveData(int rowsCount)
        {
            for (int i = 0; i < rowsCount; i++)
            {
                Label lb = (Label)FindControlRecursive(Master, "txtRemNumber" + i.ToString());
                if (lb != null)
                {
                    lb.Text = System.Convert.ToString(i + 1);

                    TextBox b = (TextBox)FindControlRecursive(Master, "txtRemName" + i.ToString());
                    b.Text = Request.Form[b.UniqueID];
                }
            }
        }

        /// <summary>
        /// Adds one row to the add table and rebuilds the remove table at its current size. Both
        /// are needed because controls built in code are not kept between requests, and a table
        /// that is not rebuilt would come back empty. Example: AddRowsCount 2 becomes 3, and the
        /// first two rows keep what was typed.
        /// </summary>
        protected void AddAddButton_Click(object sender, EventArgs e)
        {
            if (this.ViewState["AddRowsCount"] != null)
            {
                // The ViewState value is read back through its string form and converted to int.
                this._numAddRows = Convert.ToInt32(this.ViewState["AddRowsCount"].ToString());
                this._numAddRows++;
                LoadAddTable(this._numAddRows, false);
            }
            if (this.ViewState["RemoveRowsCount"] != null)
            {
                this._numRemoveRows = Convert.ToInt32(this.ViewState["RemoveRowsCount"].ToString());
                LoadRemoveTable(this._numRemoveRows, false);
            }
        }

        /// <summary>
        /// Adds one row to the remove table and rebuilds the add table unchanged, for the same
        /// reason as AddAddButton_Click.
        /// </summary>
        protected void AddRemoveButton_Click(object sender, EventArgs e)
        {
            if (this.ViewState["RemoveRowsCount"] != null)
            {
                this._numRemoveRows = Convert.ToInt32(this.ViewState["RemoveRowsCount"].ToString());
                this._numRemoveRows++;
                LoadRemoveTable(this._numRemoveRows, false);
            }
            if (this.ViewState["AddRowsCount"] != null)
            {
                this._numAddRows = Convert.ToInt32(this.ViewState["AddRowsCount"].ToString());
                LoadAddTable(this._numAddRows, false);
            }
        }

        /// <summary>
        /// Drops the last add-row. With 3 rows the count becomes 2, only rows 0 and 1 are rebuilt
        /// with their posted values, and what was typed in row 2 is discarded. The remove table is
        /// rebuilt unchanged.
        /// </summary>
        protected void DeleteAddButton_Click(object sender, EventArgs e)
        {
            if (this.ViewState["AddRowsCount"] != null)
            {
                this._numAddRows = System.Convert.ToInt32(this.ViewState["AddRowsCount"].ToString());
                this._numAddRows--;
                LoadAddTable(this._numAddRows, false);
            }
            if (this.ViewState["RemoveRowsCount"] != null)
            {
                this._numRemoveRows = Convert.ToInt32(this.ViewState["RemoveRowsCount"].ToString());
                LoadRemoveTable(this._numRemoveRows, false);
            }
        }

        /// <summary>
        /// Drops the last remove-row and rebuilds the add table at its current size. The button is
        /// shown only when there are at least two rows.
        /// </summary>
        protected void DeleteRemoveButton_Click(object sender, EventArgs e)
        {
            if (this.ViewState["RemoveRowsCount"] != null)
            {
                this._numRemoveRows = System.Convert.ToInt32(this.ViewState["RemoveRowsCount"].ToString());
                this._numRemoveRows--;
                LoadRemoveTable(this._numRemoveRows, false);
            }
            if (this.ViewState["AddRowsCount"] != null)
            {
                this._numAddRows = Convert.ToInt32(this.ViewState["AddRowsCount"].ToString());
                LoadAddTable(this._numAddRows, false);
            }
        }
        /// <summary>
        /// Builds an HTML message naming the request id and a link to the request form. It sends
        /// the message through Routines.SendEmail with a fixed address, the text of txtEmail, the
        /// subject and the body. Call this after saving, so that txtRequestID holds the real id.
        /// </summary>
        protected void EmailNotification()
        {
            String RequestID = txtRequestID.Text;
            String subject = "Responder Change Request #" + RequestID;
            String body = "<font face='TAHOMA' size='2'>" + Environment.NewLine + Environment.NewLine +
            @"<b>Responder Change</b> was submitted via <b>Responder Change Form</b><br/><br/>" +
            @"To view details click here:  <a href='https://webadmin.portal.example/contentpages/MedicalSecurity/ResponderChangeForm.aspx' target='_blank'>Responder Change #" + RequestID + @"</a></b> " + @"<b><br/>" +
            @"<br/><b>LANSARA IT</b><br/><br/>";

            Routines.SendEmail("centralstation@portal.example", txtEmail.Text, subject, body);

        }
        /// <summary>
        /// Searches depth-first, checking the root before its children in order, and returns the
        /// first control whose ID matches, or null if none does. IDs need only be unique within a
        /// naming container, so the first match in tree order wins. A null root throws.
        /// </summary>
        public static Control FindControlRecursive(Control root, string id)
        {
            if (root.ID == id)
            {
                return root;
            }

            foreach (Control c in root.Controls)
            {
                Control t = FindControlRecursive(c, id);
                if (t != null)
                {
                    return t;
                }
            }

            return null;
        }

    }


}
