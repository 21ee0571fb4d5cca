/*
 * Drives a multi-view page for listing, finding and adding DNP billing notices for the utility in
 * Session["UtilityId"]. View 0 lists notices through SqlDataSource1. View 2 shows member search
 * results through SqlDataSource2. View 3 shows one consumer's details through SqlDataSource3, and
 * its form posts a new notice through AddDnp. Each handler sets a data source command and then the
 * active view index, and the bound controls in the markup run the queries.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaltaVia.contentPages.Member
{
    public partial class CRCLinkDNPOld : System.Web.UI.Page
    {
        /// <summary>
        /// Runs on every request, postbacks included, so the list command is reassigned whenever
        /// view 0 is active.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (MultiViewContent.ActiveViewIndex == 0)
                PopulateList();
        }

        /// <summary>
        /// Event handlers run after Page_Load, so this calls Page_Load again with the new index.
        /// For example, a command argument of "0" sets the list command before the list binds.
        /// </summary>
        protected void ShowView(object sender, CommandEventArgs e)
        {
            MultiViewContent.ActiveViewIndex = Convert.ToInt32(e.CommandArgument);
            Page_Load(sender, e);
        }

        /// <summary>
        /// Nothing from this page's state goes with the redirect.
        /// </summary>
        protected void ExportButton_OnClick(object sender, EventArgs e)
        {
            Response.Redirect("./CRCLinkDNPExport.aspx");
        }

        /// <summary>
        /// The delete command's two named parameters are filled by the data source when a grid row
        /// is deleted.
        /// </summary>
        private void PopulateList()
        {
            SqlDataSource1.SelectCommand = "EXEC GetWebDnpBillingNoticeList @UtilityId='" + Convert.ToString(Session["UtilityId"]) + "'";
            SqlDataSource1.DeleteCommand = "EXEC DeleteWebDnpBillingNotice @ConsumerId, @UtilityId";
        }

        /// <summary>
        /// Gives each data row's delete button a browser confirm naming the account and name.
        /// Choosing Cancel returns false, which stops the postback. JavaScriptStringEncode escapes
        /// quotes, so a name like O'Neil keeps the script intact.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Every data row must contain a ButtonDelete ImageButton; otherwise lb is null and
                // the next line throws.
                ImageButton lb = (ImageButton)e.Row.FindControl("ButtonDelete");            
                lb.Attributes.Add("onclick", "javascript:return " + "confirm('Are you sure you want to delete DNP for " + HttpUtility.JavaScriptStringEncode(DataBinder.Eval(e.Row.DataItem, "Account") + " " + DataBinder.Eval(e.Row.DataItem, "Name")) + "')");
            }
        }

        /// <summary>
        /// This command carries only the utility argument, not the account, phone or name arguments
        /// that SearchButton_OnClick appends, and it keeps the results view shown.
        /// </summary>
        protected void GridView2_OnSorting(object sender, EventArgs e)
        {
            SqlDataSource2.SelectCommand = "EXEC GetWebDnpFindMember @UtilityId='" + Convert.ToString(Session["UtilityId"]) + "' ";
            MultiViewContent.ActiveViewIndex = 2;
        }

        protected void SearchButton_OnClick(object sender, EventArgs e)
        {
            SqlDataSource2.SelectCommand = "EXEC GetWebDnpFindMember @UtilityId='" + Convert.ToString(Session["UtilityId"]) + "' ";

            // If all three boxes are blank, it alerts and returns with the command already set to
            // the utility-only call.
            if (AccountTextBox.Text.Trim().Length == 0 && PhoneTextBox.Text.Trim().Length == 0 && NameTextBox.Text.Trim().Length == 0)
            {
                alert("Please enter a search criteria");
                return;
            }
            // The blank check trims the text, but the untrimmed text is appended. Doubling single
            // quotes turns O'Neil into O''Neil inside the literal.
            if (AccountTextBox.Text.Trim().Length > 0)
                SqlDataSource2.SelectCommand = SqlDataSource2.SelectCommand + ", @Account='" + AccountTextBox.Text.Replace("'", "''") + "'";
            if (PhoneTextBox.Text.Trim().Length > 0)
                SqlDataSource2.SelectCommand = SqlDataSource2.SelectCommand + ", @Phone='" + PhoneTextBox.Text.Replace("'", "''") + "'";
            if (NameTextBox.Text.Trim().Length > 0)
                SqlDataSource2.SelectCommand = SqlDataSource2.SelectCommand + ", @Name='" + NameTextBox.Text.Replace("'", "''") + "'";  

            MultiViewContent.ActiveViewIndex = 2;
        }

        /// <summary>
        /// Gets the clicked link's grid row through NamingContainer and takes that row's first data
        /// key as the consumer id. The details query is aimed at that consumer before view 3 binds.
        /// </summary>
        protected void SelectConsumerButton_OnClick(object sender, EventArgs e)
        {
            GridViewRow row = (GridViewRow) ((LinkButton) sender).NamingContainer;
            String consumerId = Convert.ToString(GridView2.DataKeys[row.RowIndex].Values[0]);
            MultiViewContent.ActiveViewIndex = 3;
            SqlDataSource3.SelectCommand = "EXEC GetWebDnpConsumerDetails @ConsumerId='" + consumerId.Replace("'", "''") + "'";        
        }

        /// <summary>
        /// Takes the consumer id from the details view's data key and the notice text from
        /// DNPNoticeTextBox1 inside the view. It then inserts the notice with the session's utility
        /// and member contact ids.
        /// </summary>
        protected void AddDNPButton_OnClick(object sender, EventArgs e)
        {
            DetailsView details = (DetailsView)((Button)sender).NamingContainer;
            String consumerId = Convert.ToString(AddDNPDetailsView1.DataKey.Value);            
            String notice = ((TextBox)details.FindControl("DNPNoticeTextBox1")).Text;
            String utilityId = Convert.ToString(Session["UtilityId"]);
            String memberContactId = Convert.ToString(Session["MemberContactId"]);
            AddDnp(consumerId, notice,utilityId,memberContactId);
            // Redirecting to the same URL makes the browser issue a fresh GET request.
            Response.Redirect(Request.Url.ToString());
        }
      
        /// <summary>
        /// Passes all four values as SQL parameters, and a null argument is sent as DBNull. The
        /// caller's member contact id arrives as createUserName.
        /// </summary>
        protected void AddDnp(String consumerId,String notice,String utilityId,String createUserName)
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CRCLinkSQL"].ToString());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            string strSQL = "EXEC InsertWebDnpBillingNotice @UtilityId=@UtilityId, @ConsumerId=@ConsumerId, @Notice=@Notice, @CreateUserName=@CreateUserName";
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = strSQL;
            cmd.Parameters.AddWithValue("@UtilityId", (object)utilityId ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@ConsumerId", (object)consumerId ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@Notice", (object)notice ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@CreateUserName", (object)createUserName ?? DBNull.Value);
            conn.Open();
            cmd.ExecuteNonQuery();
            conn.Close();
            alert("Notice added successfully");
        }

        /// <summary>
        /// Registers the script under the fixed key "Alert", so only the first alert registered in
        /// a request is emitted. The message goes between single quotes as given, and callers here
        /// pass fixed text.
        /// </summary>
        protected void alert(string message)
        {
            string javascript = "<script language=JavaScript>alert('" + message + "');</script>";
            ClientScript.RegisterClientScriptBlock(this.GetType(), "Alert", javascript);
        }

        /// <summary>
        /// Hides any row whose first cell reads prkey in any letter case, so the key field stays
        /// out of the displayed details.
        /// </summary>
        protected void AddDNPDetailsView1_RowDataBound(object sender, EventArgs e)
        {
            DetailsViewRowCollection rowCollection = ((DetailsView)sender).Rows;
            int rowcount = 0;
            foreach (DetailsViewRow row in rowCollection)
            {
                if (row.Cells[0].Text.ToLower() == "prkey")
                    row.Visible = false;
                rowcount += 1;
            }
        }
    }
}
