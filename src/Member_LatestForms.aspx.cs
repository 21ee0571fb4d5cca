/*
 * Code-behind whose Page_Load is empty. The many image and hyperlink fields are only control
 * references, so each link and image keeps whatever the page declares for it.
 */
using System;
using System.Web.UI.WebControls;

public class contentPages_Member_LatestForms : System.Web.UI.Page
{
    protected Image imgMemberInfo;
    protected HyperLink HyperLink1;
    protected Image Image1;
    protected HyperLink HyperLink2;
    protected Image Image2;
    protected HyperLink HyperLink3;
    protected Image Image4;
    protected HyperLink HyperLink4;
    protected Image Image3;
    protected HyperLink HyperLink5;
    protected Image Image5;
    protected HyperLink HyperLink7;
    protected Image Image7;
    protected HyperLink HyperLink8;
    protected Image Image8;

    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
