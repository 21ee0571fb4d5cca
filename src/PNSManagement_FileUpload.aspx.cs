/*
 * Accepts one uploaded phone list, saves it to a shared path named after the utility in session,
 * and stores that path in Session["PNSFile"] for a later step.
 */
using System;
using System.Linq;

public partial class contentPages_Member_PNSManagement_FileUpload : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both rejections return status 500 with a plain-text message and save nothing.
        if (Request.Files.Count < 1)
        {
            Context.Response.StatusCode = 500;
            Context.Response.ContentType = "text/plain";
            Response.Write("No File Provided");
            return;
        }

        var file = Request.Files[0];

        // The content type sent by the browser is lowercased first, so "Text/CSV" passes.
        if (!new[] { "text/csv", "text/txt", "text/sql" }.Contains(file.ContentType.ToLower()))
        {
            Context.Response.StatusCode = 500;
            Context.Response.ContentType = "text/plain";
            Response.Write("Invalid File Type for Phone List - CSV,TXT only");
            return;
        }
        // Each upload for the same utility overwrites the same file; a missing Utilityid leaves
        // the name as "- PNS.csv".
        string filePath = @"//uploadhost.example/uploads/TEMP FILES/" + Session["Utilityid"]?.ToString() + "- PNS.csv";
        file.SaveAs(filePath);                //where to save
        Session.Add("PNSFile", filePath);

    }
}
