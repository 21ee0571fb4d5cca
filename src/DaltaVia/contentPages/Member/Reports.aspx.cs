/*
 * Code-behind for the reports page: it exposes ChartData and ChartTheme as string properties and
 * does nothing on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Security;
using System.Security.Permissions;


namespace DaltaVia.contentPages.Member
{
    public partial class Reports : System.Web.UI.Page
    {
        public string ChartData { get; set; }
        public string ChartTheme { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
