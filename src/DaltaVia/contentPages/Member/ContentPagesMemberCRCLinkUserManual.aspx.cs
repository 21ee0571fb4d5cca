/*
 * Page with an empty load handler; its markup supplies all output.
 */
using System;

namespace DaltaVia.contentPages.Member
{
    public class ContentPagesMemberCRCLinkUserManual : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
