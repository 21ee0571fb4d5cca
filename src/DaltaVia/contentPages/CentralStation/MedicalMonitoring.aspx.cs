/*
 * Code-behind for the Medical Monitoring page. Page_Load is empty, so the four images and the
 * contact link render purely from markup.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services.Protocols;
using System.Web.Configuration;
using DaltaVia;
namespace DaltaVia.contentPages.CentralStation
{
    public partial class MedicalMonitoring : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
}
}
