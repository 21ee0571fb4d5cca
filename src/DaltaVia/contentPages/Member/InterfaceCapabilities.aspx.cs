/*
 * Does no work of its own; Page_Load is empty.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaltaVia.contentPages.Member
{
    public partial class InterfaceCapabilities : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
