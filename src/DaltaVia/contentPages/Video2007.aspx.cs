/*
 * Sets the protected VideoSource field on every load to a fixed video URL that the page markup can
 * read.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaltaVia.contentPages
{
    public partial class ContentPagesVideo2007 : Page
    {
        protected string VideoSource;

        protected void Page_Load(object sender, EventArgs e)
        {
            VideoSource = "https://web.company.example/uploads/video/ItsNotEasyBeingMe.wmv";
        }
    }
}
