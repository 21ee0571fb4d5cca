/*
 * Reveals a survey panel only after the visitor submits the expected passcode.
 */
using System;
using System.Web.UI.WebControls;

// ReSharper disable InconsistentNaming

public partial class Surveys : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public void CheckPassCode(object s, EventArgs e)
    {
        // The match is exact and case-sensitive; a wrong entry just clears the box.
        if (PassCode.Text.Equals("SURVEY_PASSCODE_PLACEHOLDER"))
        {
            pnlMyPanel.Visible = true;
        }
        else
        {
            PassCode.Text = null;
        }
    }
}
