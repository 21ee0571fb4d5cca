/*
 * Code-behind with an empty Page_Load; no server logic runs.
 */
using System;

// ReSharper disable InconsistentNaming

public partial class contentPages_YouthDevelopment : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
