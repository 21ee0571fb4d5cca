/*
 * Serves the event calendar to client script through a static page method; Page_Load does nothing.
 * GetEvents runs the GetEvents stored procedure and maps each result row into an events object. It
 * returns them as a list, which ASP.NET serializes for script callers.
 */
using System;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;
using System.Web.Services;
using System.Linq;

public class contentPages_events : System.Web.UI.Page
{
    #region Page Value
    /// <summary>
    /// Shape returned to the client for each event. Start and End are strings made by
    /// Convert.ToString on the stored values, so for date columns their format follows the server
    /// culture.
    /// </summary>
    public class events
    {
        public int EventID { get; set; }
        public string EventName { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public bool IsFullDay { get; set; }
    }
    #endregion

    #region Page Events
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    #endregion

    #region WebMethod
    /// <summary>
    /// As a static WebMethod on a page, this can be called from script without any page instance or
    /// view state.
    /// </summary>
    [WebMethod]
    public static List<events> GetEvents()
    {
        using (DataTable dt = new DataTable())
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetEvents", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    con.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(cmd);
                    sda.Fill(dt);
                    con.Close();
                }
            }
            // Column names must match the procedure's result exactly. A null EventId or AllDay
            // throws on conversion, while null text columns become empty strings. An empty result
            // gives an empty list.
            return (from DataRow dr in dt.AsEnumerable()
                    select new events()
                    {
                        EventID = Convert.ToInt32(dr["EventId"]),
                        EventName = Convert.ToString(dr["EventName"]),
                        Description = Convert.ToString(dr["EventDescription"]),
                        Location = Convert.ToString(dr["EventLocation"]),
                        Start = Convert.ToString(dr["EventStartTime"]),
                        End = Convert.ToString(dr["EventEndTime"]),
                        IsFullDay = Convert.ToBoolean(dr["AllDay"]),
                    }).ToList();
        }
    }
    #endregion

}
