// ReSharper disable InconsistentNaming

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


public partial class LanvoTix : System.Web.UI.MasterPage
{
    /// <summary>
    /// Holds the banner file names read in Page_Load, rebuilt on every request including postbacks.
    /// </summary>
    private List<string> _bannerImages = new List<string>();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Banner names are read and bound on every request, so files added to or removed from the
        // folder show on the next load.
        _bannerImages = GetBackGroundImages();
        BannerRepeater.DataSource = _bannerImages;
        BannerRepeater.DataBind();
    }

    /// <summary>
    /// Runs each time a control is added to the master page, so the user-agent check repeats for
    /// every child; a missing user agent counts as empty and leaves ClientTarget unchanged.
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
        // Only the typed search text varies and it is URL-encoded before becoming the q parameter;
        // the rest of the query string is fixed and already encoded.
        var url =
            "http://www.google.com/custom?ie=UTF-8&oe=UTF-8&q=" + HttpUtility.UrlEncode(SearchTextBox.Text) +
            "&btnG=Search&cof=S%3Ahttp%3A%2F%2Fwww.coop.example%3BAH%3Aleft%3BLH%3A120%3BL%3Ahttp%3A%2F%2Fwww.coop.example%2FCRCWeb%2FImages%2FCRCSearchLogo.jpg%3BBIMG%3Ahttp%3A%2F%2Fwww.coop.example%2FCRCWeb%2FImages%2Fbg.gif%3BLW%3A740%3BAWFID%3AYOUR_AWFID%3B&domains=web.coop.example&sitesearch=http%3A%2F%2Fwww.coop.example";

        Response.Redirect(url);
    }

    protected List<string> GetBackGroundImages()
    {
        // Returns bare file names, without the folder, in the order Directory.GetFiles gives them;
        // a missing folder makes it throw.
        return Directory.GetFiles(HttpContext.Current.Server.MapPath("~/Images/Banners")).Select(Path.GetFileName).ToList();
    }

    /// <summary>
    /// Handles one site map node per ListView item: builds an li with a fixed width, an active flag
    /// from CheckActive, and either a dropdown or a plain link, then appends it to the item.
    /// </summary>
    protected void MenuDataBound(object sender, ListViewItemEventArgs e)
    {
        var dataItem = (SiteMapNode)e.Item.DataItem;

        var isActivePage = CheckActive(dataItem);

        var listItem = new HtmlGenericControl("li") {};
        listItem.Attributes.Add("style", "width: 16.45%;");

        var classList = new List<string>();

        if (isActivePage)
        {
            classList.Add("active");
        }
        
        //Add a dropdown for any node with children (Name with options)
        if (dataItem.HasChildNodes) 
        {
            classList.Add("dropdown disabled");
            
            //Create the whole dropdown with the class name and data haschildnodes
            //Also the actual items in that node (nested items)
            
            GetDropdownItem(dataItem).ForEach(i => listItem.Controls.Add(i));
        }
        else //Link with no child nodes
        {
            var aLink = new HtmlGenericControl("a") { InnerText = dataItem.Title };
            aLink.Attributes.Add("href", dataItem.Url);
            
            listItem.Controls.Add(aLink);
        }

        // The class attribute is always written; with neither flag set it is empty, and with both
        // it reads active dropdown disabled.
        listItem.Attributes.Add("class", string.Join(" ", classList));

        e.Item.Controls.Add(listItem);

        //Add dividers after all but the last to menu links
        var divider = new HtmlGenericControl("li") { };
        divider.Attributes.Add("class", "divider-vertical");

        // Only items with DataItemIndex 0 to 4 get a divider, so with six top-level nodes the
        // sixth has none; six items at 16.45% take 98.7% together.
        if (e.Item.DataItemIndex < 5)
        {
            e.Item.Controls.Add(divider);    
        }
    }

    /// <summary>
    /// A node is active when its URL ends with the last segment of the request URL, ignoring case,
    /// or when any descendant is; for a request to /contentPages/Services.aspx the segment is
    /// Services.aspx, so a node with that URL matches and so does its parent.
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
    /// Returns two controls, the toggle link and its ul menu, which the caller appends in that
    /// order; children with their own children recurse with nested set, so depth follows the site
    /// map.
    /// </summary>
    private List<Control> GetDropdownItem(SiteMapNode dataItem, bool nested = false)
    {
        var items = new List<Control>();

        //Add dropdown, with Title for properties
        var aLink = new HtmlGenericControl("a") { InnerHtml = dataItem.Title + (!nested ? "<b class='caret'></b>" : string.Empty) };
        aLink.Attributes.Add("href", dataItem.Url);
        aLink.Attributes.Add("class", "dropdown-toggle disabled");
        aLink.Attributes.Add("data-toggle", "dropdown");
        aLink.Attributes.Add("data-hover", "dropdown");
        aLink.Attributes.Add("data-delay", "20");
        aLink.Attributes.Add("data-close-others", "false");

        if (!nested)
        {
            aLink.Attributes.Add("style", "cursor: pointer;");
        }
        
        var dropDown = new HtmlGenericControl("ul");
        dropDown.Attributes.Add("class", "dropdown-menu");
        dropDown.Attributes.Add("style", "z-index: 10000");

        //Add items of dropdown list
        foreach (SiteMapNode childDataItem in dataItem.ChildNodes)
        {
            var dropdownItem = new HtmlGenericControl("li");

            if (childDataItem.HasChildNodes)
            {
                dropdownItem.Attributes.Add("class", "dropdown-submenu");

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
}
