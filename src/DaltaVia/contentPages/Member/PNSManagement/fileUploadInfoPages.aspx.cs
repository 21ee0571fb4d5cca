/*
 * Accepts an uploaded file, saves it into a per-utility folder on a file share under a timestamped
 * name, and records each saved path in the session's FileLocations list. A request without files
 * gets a 500 status and a plain-text message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace DaltaVia.contentPages.Member.PNSManagement
{
    public class FileUploadInfoPages : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.Files.Count < 1)
            {
                this.Context.Response.StatusCode = 500;
                this.Context.Response.ContentType = "text/plain";
                Response.Write("No File Provided");
                return;
            }


            if (Session["FileLocations"] == null)
            {
                // Created on the first upload, the list then grows across requests in the same
                // session.
                Session.Add("FileLocations", new List<string>());
            }
            var files = (List<string>)Session["FileLocations"];

            // Only the first file in the request is handled.
            HttpPostedFile file = Request.Files[0];
            // Splitting on both separators keeps only the last segment, so a client that sends
            // "C:\docs\a.pdf" is saved as "a.pdf".
            string[] filenameSplit = file.FileName.Split('\\', '/');

            string filename = filenameSplit[filenameSplit.Length - 1];

            // A missing UtilityId or UtilityName becomes empty text in the folder name.
            string folderpath = @"//fileserver.example/uploads/Member Uploaded Files/" + Session["UtilityId"]?.ToString() + " - " + Session["UtilityName"]?.ToString();

            if (!Directory.Exists(folderpath))
            {
                Directory.CreateDirectory(folderpath);
            }

            // The 17-digit millisecond timestamp prefix keeps repeated uploads of the same name
            // apart.
            var filepath = folderpath + "/" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + " " + filename;

            // A path already in the session list is neither added nor saved again.
            if (!files.Contains(filepath))
            {
                files.Add(filepath);
                file.SaveAs(filepath);


            }

            Session["FileLocations"] = files;
        }
    }
}
