// ReSharper disable InconsistentNaming

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DaltaVia.Classes;

    public partial class LanvoTix2 : System.Web.UI.MasterPage
    {
        /// <summary>
        /// Filled in Page_Load with the banner file names after they pass through Shuffle.
        /// </summary>
        private List<string> _bannerImages = new List<string>();
        private List<string> _landingPageImages = new List<string>();

        protected void Page_Load(object sender, EventArgs e)
        {
            // On postbacks the menu is bound again so MenuDataBound rebuilds its dynamically added
            // list items for that request.
            if (Page.IsPostBack)
            {
                MenuListView.DataBind();
            }

            _bannerImages = GetBackGroundImages();
        }

        /// <summary>
        /// Same check as in LanvoTix: any user agent containing Safari, in any case, sets
        /// ClientTarget to uplevel before the control is added.
        /// </summary>
        protected override void AddedControl(Control control, int index)
        {
            if (((Request.ServerVariables["http_user_agent"] ?? string.Empty).IndexOf("Safari", StringComparison.CurrentCultureIgnoreCase) != -1))
            {
                Page.ClientTarget = "uplevel";
            }

            base.AddedControl(control, index);
        }

        protected void SearchButton_OnClick(object sender, EventArgs e)
        {
            // Only the search text varies and it is URL-encoded; the redirect ends the current
            // request.
            var url =
                "http://www.google.com/custom?ie=UTF-8&oe=UTF-8&q=" + HttpUtility.UrlEncode(SearchTextBox.Text) + 
                "&btnG=Search&cof=S%3Ahttp%3A%2F%2Fwww.coop.example%3BAH%3Aleft%3BLH%3A120%3BL%3Ahttp%3A%2F%2Fwww.coop.example%2FCRCWeb%2FImages%2FCRCSearchLogo.jpg%3BBIMG%3Ahttp%3A%2F%2Fwww.coop.example%2FCRCWeb%2FImages%2Fbg.gif%3BLW%3A740%3BAWFID%3AYOUR_AWFID%3B&domains=web.coop.example&sitesearch=http%3A%2F%2Fwww.coop.example";
            
            Response.Redirect(url);
        }

        protected List<string> GetBackGroundImages()
        {
            // File names only, without folders, passed through the Shuffle extension from
            // DaltaVia.Classes before listing; a missing folder throws.
            return Directory.GetFiles(HttpContext.Current.Server.MapPath("~/Images/Banners")).Select(Path.GetFileName).Shuffle().ToList();
        }

        protected List<string> GetLandingPageImages()
        {
           // Same as GetBackGroundImages but reads the LandingBanners folder.
           return Directory.GetFiles(HttpContext.Current.Server.MapPath("~/Images/LandingBanners")).Select(Path.GetFileName).Shuffle().ToList();
        }

        /// <summary>
        /// Builds one li per top-level site map node; unlike LanvoTix it adds no dividers and gives
        /// the node titled Home a narrow, icon-only link.
        /// </summary>
        protected void MenuDataBound(object sender, ListViewItemEventArgs e)
        {
            var item = e.Item;
            var dataItem = (SiteMapNode)e.Item.DataItem;

            var isActivePage = CheckActive(dataItem);

            var classList = new List<string>();

            var listItem = new HtmlGenericControl("li");

            // The title match is exact and case-sensitive; with Home plus six other nodes the
            // widths total 6 + 6 × 15.25 = 97.5%.
            if (dataItem.Title.Equals("Home"))
            {
                listItem.Attributes.Add("style", "width: 6%;");
            }
            else
            {
                listItem.Attributes.Add("style", "width: 15.25%;");
            }

            if (isActivePage)
            {
                classList.Add("active");
            }

            // Children are checked before the Home title, so a Home node with children becomes a
            // dropdown showing its title text, not the icon.
            if (dataItem.HasChildNodes) //Add a dropdown for any node with children (Name with options)
            {
                classList.Add("dropdown disabled");
                
                //Create the whole dropdown with the class name and data haschildnodes
                //Also the actual items in that node (nested items)
                GetDropdownItem(dataItem).ForEach(i => listItem.Controls.Add(i));   
            }
            else if (dataItem.Title.Equals("Home"))
            {
                var aLink = new HtmlGenericControl("a");
                aLink.Attributes.Add("href", dataItem.Url);

                // add the house picture
                var houseIcon = new HtmlGenericControl("i");
                houseIcon.Attributes.Add("class", "icon-home icon-large");
                aLink.Controls.Add(houseIcon);

                listItem.Controls.Add(aLink);
            }
            else //Link with no child nodes
            {
                var aLink = new HtmlGenericControl("a") { InnerText = dataItem.Title };
                aLink.Attributes.Add("href", dataItem.Url);

                listItem.Controls.Add(aLink);
            }

            // Written even when empty; an active node with children gets active dropdown disabled.
            listItem.Attributes.Add("class", string.Join(" ", classList));

            item.Controls.Add(listItem);
        }

        /// <summary>
        /// Same rule as in LanvoTix: a match on the last request URL segment, ignoring case, or any
        /// matching descendant found by recursion.
        /// </summary>
        private bool CheckActive(SiteMapNode dataItem)
        {
            var isActive = dataItem.Url.EndsWith(Request.Url.Segments[Request.Url.Segments.Length - 1], StringComparison.OrdinalIgnoreCase);

            //Check for nested active
            if (!isActive && dataItem.HasChildNodes)
            {
                isActive = dataItem.ChildNodes.Cast<SiteMapNode>().Any(CheckActive);
            }

            return isActive;
        }

        /// <summary>
        /// Yields the toggle link and its ul menu for the caller to append; compared with LanvoTix
        /// the toggle has no disabled class or hover data attributes, nested li elements carry both
        /// dropdown and dropdown-submenu, and menu text is centred.
        /// </summary>
        private List<Control> GetDropdownItem(SiteMapNode dataItem, bool nested = false)
        {
            var items = new List<Control>();

            //Add dropdown, with Title for properties
            var aLink = new HtmlGenericControl("a") { InnerHtml = dataItem.Title + (!nested ? "<b class='caret'></b>" : string.Empty) };
            aLink.Attributes.Add("href", dataItem.Url);
            aLink.Attributes.Add("class", "dropdown-toggle");
            aLink.Attributes.Add("data-toggle", "dropdown");

            if (!nested)
            {
                aLink.Attributes.Add("style", "cursor: pointer");
            }

            var dropDown = new HtmlGenericControl("ul");
            dropDown.Attributes.Add("class", "dropdown-menu");
            dropDown.Attributes.Add("style", "z-index: 10000; text-align: center");

            //Add items of dropdown list
            foreach (SiteMapNode childDataItem in dataItem.ChildNodes)
            {
                var dropdownItem = new HtmlGenericControl("li");

                if (childDataItem.HasChildNodes)
                {
                    dropdownItem.Attributes.Add("class", "dropdown dropdown-submenu");

                    GetDropdownItem(childDataItem, true).ForEach(i => dropdownItem.Controls.Add(i));
                }
                else
                {
                    var childLink = new HtmlGenericControl("a") { InnerText = childDataItem.Title };
                    childLink.Attributes.Add("href", childDataItem.Url);

                    dropdownItem.Controls.Add(childLink);
                }

                dropDown.Controls.Add(dropdownItem);
            }

            items.Add(aLink);
            items.Add(dropDown);

            return items;
        }

        /// <summary>
        /// Each of these three accessors builds a new LandingPage, so every call scans the landing
        /// page directory again; nothing is cached between calls.
        /// </summary>
        public string GetLandingPageUrl()
        {
            var landingpage = new LandingPage();

            return landingpage.LandingPageUrl;
        }

        public string GetLandingPageGraphic()
        {
            var landingpage = new LandingPage();

            return landingpage.LandingPageGraphic;
        }

        public string GetLandingPageTitle()
        {
            var landingpage = new LandingPage();

            return landingpage.LandingPageTitle;
        }

        protected void LandingPageRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
        }

        /// <summary>
        /// Exposes the landing page link, graphic and title by scanning a fixed directory on each
        /// property read and mapping file names onto a fixed HTTP base path;
        /// Directory.EnumerateFiles throws if the directory can't be reached.
        /// </summary>
        public class LandingPage
        {
            private string LandingPageDirectory
            {
                get { return @"\\fileserver.example\uploads\MARKETING\WebLandingPage\TechAdvantage"; }
            }
            private string LandingPageHttpPath
            {
                get { return @"https://web.coop.example/LandingPage/TechAdvantage/"; }
            }

            /// <summary>
            /// Returns the HTTP path of the first .html file whose full path has no ._ in it, or an
            /// empty string when there is none.
            /// </summary>
            public string LandingPageUrl
            {
                get
                {
                    var landingPageUrl = "";
                    var repsonse = "";
                    // check for html files in LandingPageDirectory
                    var htmlFiles = Directory.EnumerateFiles(LandingPageDirectory, "*.html").AsEnumerable().Where(file => !file.Contains("._"));

                    foreach (string item in htmlFiles)
                    {
                        landingPageUrl = item;
                        break;
                    }

                    if (!string.IsNullOrWhiteSpace(landingPageUrl))
                    {
                        repsonse = LandingPageHttpPath + Path.GetFileName(landingPageUrl);
                    }

                    return repsonse;
                }
            }
            /// <summary>
            /// Picks a file by extension priority jpg, then png, then pdf, then ico; a later type
            /// is looked at only when every earlier one found nothing.
            /// </summary>
            public string LandingPageGraphic
            {
                get
                {
                    var imageFile = "";
                    // check for image files in LandingPageDirectory
                    IEnumerable<string> imageFiles = Directory.EnumerateFiles(LandingPageDirectory, "*.jpg").ToList();
                    if (!imageFiles.Any())
                        imageFiles = Directory.EnumerateFiles(LandingPageDirectory, "*.png").ToList();
                    if (!imageFiles.Any())
                        imageFiles = Directory.EnumerateFiles(LandingPageDirectory, "*.pdf").ToList();
                    if (!imageFiles.Any())
                        imageFiles = Directory.EnumerateFiles(LandingPageDirectory, "*.ico");

                    // With no file of any of the four types, imageFile stays empty and the bare
                    // HTTP base path is returned.
                    if (imageFiles.Any())
                    {
                        imageFile = imageFiles.First();
                    }

                    return LandingPageHttpPath + Path.GetFileName(imageFile);
                }
            }
            /// <summary>
            /// Returns the full text of the first .txt file in the directory, or an empty string
            /// when there is none.
            /// </summary>
            public string LandingPageTitle
            {
                get
                {
                    var headerText = "";
                    var headerTextFile = (Directory.EnumerateFiles(LandingPageDirectory, "*.txt")).ToList();
                    if (headerTextFile.Any())
                    {
                        headerText = File.ReadAllText(headerTextFile.First());    
                    }

                    return headerText;
                }
            }
        }
    }
