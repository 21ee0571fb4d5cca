/*
 * On every load, sends the disconnect-for-non-pay billing notice list as a downloaded
 * BillingNotice.xls. The file is really an HTML table that Excel opens. GetExcelString runs one
 * stored procedure for the session's utility and writes a header row from its columns. It extends
 * that header with consumer detail column names from GetConsumerColumns. Each notice row is then
 * followed, in the same table row, by that consumer's detail cells from GetConsumerData. Both
 * consumer helpers skip the same columns, which keeps headers and cells aligned.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;

public class contentPages_Member_LANSARALinkDNPExport : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        ExportToExcel("BillingNotice.xls");
    }

    /// <summary>
    /// ClearContent drops anything already buffered, the headers mark the body as an attachment,
    /// and End stops the rest of the page lifecycle so only the table is sent.
    /// </summary>
    protected void ExportToExcel(string strFileName)
    {
        string strFile = "attachment; filename=" + strFileName;
        Response.ClearContent();
        Response.Buffer = true;
        Response.AddHeader("content-disposition",
         strFile);
        Response.ContentType = "application/vnd.ms-excel";
        Response.Write(GetExcelString());
        Response.End();
    }

    private string GetExcelString()
    {
        SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LANSARALinkSQL"].ConnectionString);
        objConnection.Open();
        SqlDataAdapter adap = new SqlDataAdapter("EXEC GetWebDnpBillingNoticeList @UtilityId=@UtilityId", objConnection);
        // A missing UtilityId session value is sent as an empty string.
        adap.SelectCommand.Parameters.AddWithValue("@UtilityId", Convert.ToString(Session["UtilityId"]));
        DataTable dt = new DataTable();
        adap.Fill(dt);
        objConnection.Close();

        System.Text.StringBuilder ExcelString = new System.Text.StringBuilder();
        ExcelString.Append("<table>");
        ExcelString.Append("<tr>");
        // The title cell always spans 20 columns, whatever the real column count.
        ExcelString.Append("<td bgcolor=Silver align=center colspan=20>");
        ExcelString.Append("<h2>Disconnects for Non Pay</h2>");
        ExcelString.Append("</td>");
        ExcelString.Append("</tr>");
        ExcelString.Append("<tr>");


        // The header skips ConsumerId by name, while the data loop below skips column 0 by
        // position. The two line up only when ConsumerId is the first column.
        foreach (DataColumn column in dt.Columns)
        {
            if (column.ColumnName != "ConsumerId")
            {
                ExcelString.Append("<td bgcolor=#C0C0C0 align=center><b>");
                ExcelString.Append(column.ColumnName);
                ExcelString.Append("</b></td>");
            }
        }

        // Detail headers come from the first row's consumer only, so every consumer's detail
        // result is assumed to share those columns. With no rows, the table holds just the title
        // and notice headers.
        if (dt.Rows.Count > 0)
        {
            DataRow drow = dt.Rows[0];
            ExcelString.Append(GetConsumerColumns(drow[0].ToString()));
        }
        ExcelString.Append("</tr>");

        // consumerId is captured from column 0 of each row. drowCount drives the shading: row 0 is
        // grey (#EDEDED), row 1 white, row 2 grey again.
        string consumerId = "";
        int drowCount = 0;
        foreach (DataRow row in dt.Rows)
        {
            ExcelString.Append("<tr>");
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (i == 0)
                {
                    consumerId = row[i].ToString();
                }
                else
                {
                    if (drowCount % 2 == 0)
                    {
                        ExcelString.Append("<td  align=center bgcolor=#EDEDED>");
                    }
                    else
                    {
                        ExcelString.Append("<td align=center bgcolor=#FFFFFF>");
                    }
                    ExcelString.Append(row[i].ToString());
                    ExcelString.Append("</td>");
                }
            }
            // Detail cells use the same drowCount as the notice cells, so the whole row shares one
            // shade. This makes one extra database call per notice row.
            ExcelString.Append(GetConsumerData(consumerId, drowCount));
            ExcelString.Append("</tr>");
            drowCount++;
        }
        ExcelString.Append("</table>");



        return ExcelString.ToString();
    }


    /// <summary>
    /// Runs the detail procedure for one consumer and returns table cells only, with no row tags.
    /// If a consumer has two detail rows, both sets of cells join the same table row; with none, no
    /// cells are added.
    /// </summary>
    private string GetConsumerData(string consumerId, int row)
    {
        SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LANSARALinkSQL"].ConnectionString);
        objConnection.Open();
        SqlDataAdapter adap = new SqlDataAdapter("EXEC GetWebDnpConsumerDetails @Consumerid=@Consumerid", objConnection);
        adap.SelectCommand.Parameters.AddWithValue("@Consumerid", (object)consumerId ?? DBNull.Value);
        DataTable dt = new DataTable();
        adap.Fill(dt);
        objConnection.Close();

        System.Text.StringBuilder ExcelString = new System.Text.StringBuilder();

        foreach (DataRow row2 in dt.Rows)
        {
            // i advances for every column, including skipped ones, so row2[i] stays on the column
            // being tested.
            int i = 0;
            foreach (DataColumn column in dt.Columns)
            {
                // The comparison uses lowercase, so prkey, account and name are skipped whatever
                // their case. This list must match GetConsumerColumns.
                if (column.ColumnName.ToLower() != "prkey" && column.ColumnName.ToLower() != "account" && column.ColumnName.ToLower() != "name")
                {
                    if (row % 2 == 0)
                    {
                        ExcelString.Append("<td align=center bgcolor=#EDEDED>");
                    }
                    else
                    {
                        ExcelString.Append("<td align=center bgcolor=#FFFFFF>");
                    }
                    ExcelString.Append(row2[i].ToString());
                    ExcelString.Append("</td>");



                }
                i++;
            }
        }

        return ExcelString.ToString();
    }

    /// <summary>
    /// Runs the same detail procedure as GetConsumerData and returns its column names as bold
    /// header cells, skipping the same three columns so headers match the cells written per row.
    /// </summary>
    private string GetConsumerColumns(string consumerId)
    {
        SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LANSARALinkSQL"].ConnectionString);
        objConnection.Open();
        SqlDataAdapter adap = new SqlDataAdapter("EXEC GetWebDnpConsumerDetails @Consumerid=@Consumerid", objConnection);
        adap.SelectCommand.Parameters.AddWithValue("@Consumerid", (object)consumerId ?? DBNull.Value);
        DataTable dt = new DataTable();
        adap.Fill(dt);
        objConnection.Close();

        System.Text.StringBuilder ExcelString = new System.Text.StringBuilder();

        foreach (DataColumn column in dt.Columns)
        {
            if (column.ColumnName.ToLower() != "prkey" && column.ColumnName.ToLower() != "account" && column.ColumnName.ToLower() != "name")
            {
                ExcelString.Append("<td bgcolor=#C0C0C0 align=center><b>");
                ExcelString.Append(column.ColumnName);
                ExcelString.Append("</b></td>");
            }
        }

        return ExcelString.ToString();
    }
}
