/*
 * Code-behind for a test page whose load handler does no work.
 */
using System;

namespace DaltaVia
{
    public partial class BootstrapTest : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
