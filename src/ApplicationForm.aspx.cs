/*
 * Code-behind with an empty Page_Load; the declared image button and hyperlink get no handlers or
 * settings from this class.
 */
using System;
using System.Web.UI.WebControls;

/// <summary>
/// Code Behind for Online Application
/// </summary>
public class contentPages_ApplicationForm : System.Web.UI.Page
{
    protected ImageButton btnApplyNow;
    protected HyperLink HyperLink3;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
