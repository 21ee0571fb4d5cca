/*
 * Redirects every request to the contact form page.
 */
using System;
using System.Web.UI;

namespace DaltaVia.contentPages
{
    public partial class ContactUs : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Redirect("~/contentPages/Contact.aspx");
        }
    }
}
