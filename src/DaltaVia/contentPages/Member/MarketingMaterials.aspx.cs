/*
 * Builds three link lists for an accordion from files on a network share. Accordion1_Load walks
 * each marketing subfolder recursively and appends one anchor per file to the matching literal.
 * processFile builds each anchor by mapping the share path to the public web path, and it drops
 * system files.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

namespace DaltaVia.contentPages.Member
{
    public partial class MarketingMaterials : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {


        }
        protected void Accordion1_Load(object sender, EventArgs e)
        {
            
            // LOAD BILL STUFFERS
            DirectoryInfo dinfo = new DirectoryInfo(@"\\fileserver.example\uploads\MARKETING\ServiceExcellenceMarketing\Bill Stuffers");

            // Text is appended with +=, so each load adds to whatever the literal already holds.
            // GetFiles throws if the folder can't be reached.
            foreach (var item in dinfo.GetFiles("*", SearchOption.AllDirectories))
            {
                billStuffers.Text += processFile(item.DirectoryName, item.Name);
            }

            // LOAD PRINT ADS
            DirectoryInfo pinfo = new DirectoryInfo(@"\\fileserver.example\uploads\MARKETING\ServiceExcellenceMarketing\Print Ads");
            foreach (var item in pinfo.GetFiles("*", SearchOption.AllDirectories))
            {
                printAds.Text += processFile(item.DirectoryName, item.Name);
            }

            // LOAD WEB ADS
            DirectoryInfo winfo = new DirectoryInfo(@"\\fileserver.example\uploads\MARKETING\ServiceExcellenceMarketing\Web Ads");
            foreach (var item in winfo.GetFiles("*", SearchOption.AllDirectories))
            {
                webAds.Text += processFile(item.DirectoryName, item.Name);
            }
        }

        private string processFile(string fileDirectoryName, string fileName)
        {
            // .DS_Store and Thumbs.db return an empty string, so they add nothing to the list.
            if (fileName != ".DS_Store" && fileName != "Thumbs.db")
            {
                // Example: a file "A B.pdf" in the Print Ads folder becomes the web prefix plus
                // "/Print%20Ads/A%20B.pdf", after backslashes turn into slashes and spaces into
                // %20. Its link text is "A B", the name without the extension.
                var newPath = fileDirectoryName.Replace(@"\\fileserver.example\uploads\MARKETING\ServiceExcellenceMarketing", @"https://portal.example/uploads/MARKETING/ServiceExcellenceMarketing") + @"/" + fileName;
                newPath = newPath.Replace(@"\", @"/");
                newPath = newPath.Replace(@" ", @"%20");
                fileName = System.IO.Path.GetFileNameWithoutExtension(fileName);
                return "<a href=" + newPath + ">" + fileName + "</a><br>";
            }
            return string.Empty;
        }
    }
}
