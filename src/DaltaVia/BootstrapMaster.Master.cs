/*
 * Code-behind for the Bootstrap master page; its load handler does no work.
 */
using System;
using System.Web.UI;

namespace DaltaVia
{
    public partial class BootstrapMaster : MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
