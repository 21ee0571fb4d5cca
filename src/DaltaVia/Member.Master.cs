/*
 * Master page for the members area, built on the member object kept in Session["Member"]. On each
 * load it sends visitors without that entry to the login page. On the first request it chooses the
 * side-bar site map provider: dealers get DealerSiteMap and everyone else gets MemberSiteMap.
 * While MenuListView binds, MenuDataBound turns each site map node into Bootstrap-style list
 * markup, using CheckActive to highlight the branch that holds the current page and
 * GetDropdownItem to build nested dropdowns. GetSitenodeDescription gives the page a title from
 * the same side-bar provider, and the logout handler clears both the forms ticket and the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaltaVia.Classes;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DaltaVia
{
    public partial class Member : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing member entry means the visitor is not signed in; Response.Redirect(string)
            // ends the current response, so the code below only runs for signed-in members.
            if (Session["Member"] == null)
            {
                Response.Redirect("~/contentpages/MemberLogin.aspx");
            }

            // Items added from code are not kept between requests, so on postback the menu is
            // rebound to rebuild them; the provider assignment below only runs on the first
            // request.
            if (IsPostBack)
            {
                MenuListView.DataBind();
                return;
            }

            var member = (MemberInfo)Session["Member"];
            // A member with IsDealer set sees the DealerSiteMap tree in the side bar; all other
            // members see MemberSiteMap.
            SideBarSiteDataSource.SiteMapProvider = member != null && member.IsDealer
                ? "DealerSiteMap"
                : "MemberSiteMap";
        }

        public void LogoutLink_OnClick(object sender, EventArgs args)
        {
            // Both the forms ticket and the session are cleared before the redirect, so the next
            // request carries neither.
            FormsAuthentication.SignOut();
            Session.Abandon();
            FormsAuthentication.RedirectToLoginPage();
        }

        /// <summary>
        /// Databind event handler for the primary menu view; determines whether each menu item should be
        /// a dropdown link or simple link and whether it should display as the current item.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments containing the databinding arguments.</param>
        protected void MenuDataBound(object sender, ListViewItemEventArgs e)
        {
            var currentItem = e.Item;
            var dataItem = (SiteMapNode)e.Item.DataItem;
            // The node counts as active when it or any of its descendants points at the current
            // page, so a dropdown parent is highlighted while one of its child pages is open.
            var isActiveMenu = CheckActive(dataItem);
            
            var listItem = new HtmlGenericControl("li");
            var cssClass = new List<string>();
            if (isActiveMenu)
            {
                cssClass.Add("active");
            }

            if (dataItem.HasChildNodes)
            {
                // Both classes go into one entry, so an active parent node renders as class
                // "active dropdown disabled" after the join below.
                cssClass.Add("dropdown disabled");
                // A dropdown adds two controls, the toggle link and its ul, and both go inside
                // this li.
                var dropdownItems = GetDropdownItem(dataItem);
                dropdownItems.ForEach(i => listItem.Controls.Add(i));
            }
            else
            {
                var link = new HtmlGenericControl("a") { InnerText = dataItem.Title };
                link.Attributes.Add("href", dataItem.Url);
                listItem.Controls.Add(link);
            }
            listItem.Attributes.Add("class", string.Join(" ", cssClass));

            currentItem.Controls.Add(listItem);

            // add a divider after each menu item and only if this index is less than 5
            var divider = new HtmlGenericControl("li");
            divider.Attributes.Add("class", "divider-vertical");
            // DataItemIndex is zero-based, so items 0 to 4 each get a trailing divider and the
            // sixth item onward gets none.
            if (currentItem.DataItemIndex < 5) { currentItem.Controls.Add(divider); }
        }

        /// <summary>
        /// Walks the tree of SiteMapNode's and determines if any node is pointing at the current page. This
        /// allows parent/intermediate nodes to easily mark themselves as the current "active" page; used by the
        /// dropdown menus.
        /// </summary>
        /// <param name="dataItem">Current node to check.</param>
        /// <returns>True if the current node is pointing at the current page or has some child node pointing at the same page.</returns>
        private bool CheckActive(SiteMapNode dataItem)
        {
            // Only the last path segment of the request is compared, ignoring case, as a suffix of
            // the node URL; folders are not checked, so two Billing.aspx pages in different
            // folders would both match.
            var active = dataItem.Url.EndsWith(Request.Url.Segments[Request.Url.Segments.Length - 1],
                                               StringComparison.OrdinalIgnoreCase);

            // if current node isn't pointing to the current page, but has children then walk those
            // to determine if any of them are.
            if (!active && dataItem.HasChildNodes)
            {
                // Any stops at the first active descendant; the recursion goes as deep as the site
                // map tree.
                active = dataItem.ChildNodes.Cast<SiteMapNode>().Any(CheckActive);
            }

            return active;
        }

        /// <summary>
        /// Recursively constructs a set of nested dropdown values based on the site map.
        /// </summary>
        /// <param name="dataItem">Node to check for nested dropdown items.</param>
        /// <param name="nested">If true the node is the second item in a nested structure, make the HTML slightly different to match.</param>
        private List<Control> GetDropdownItem(SiteMapNode dataItem, bool nested = false)
        {
            var dropdownControls = new List<Control>();

            // Only the top-level toggle gets the caret markup and the pointer style below; nested
            // toggles sit inside a dropdown-submenu item.
            var link = new HtmlGenericControl("a") { InnerHtml = dataItem.Title + (!nested ? "<b class='caret'></b>" : string.Empty) };
            link.Attributes.Add("href", dataItem.Url);
            link.Attributes.Add("class", "dropdown-toggle disabled");
            link.Attributes.Add("data-toggle", "dropdown");
            link.Attributes.Add("data-hover", "dropdown");
            link.Attributes.Add("data-delay", "20");
            link.Attributes.Add("data-close-others", "false");
            if (!nested) { link.Attributes.Add("style", "cursor: pointer;"); }

            var list = new HtmlGenericControl("ul");
            list.Attributes.Add("class", "dropdown-menu");
            // The large z-index keeps the opened menu above other positioned content on the page.
            list.Attributes.Add("style", "z-index: 10000");
            // loop through possible children and build the HTML to represent the list
            foreach (SiteMapNode child in dataItem.ChildNodes)
            {
                var dropdownItem = new HtmlGenericControl("li");
                if (child.HasChildNodes)
                {
                    // if a sub-sub item; build a nested dropdown menu 
                    dropdownItem.Attributes.Add("class", "dropdown-submenu");
                    // A child with its own children becomes a submenu li holding another link and
                    // ul pair built with nested set, so the nesting depth follows the site map.
                    GetDropdownItem(child, true).ForEach(i => dropdownItem.Controls.Add(i));
                }
                else
                {
                    // otherwise add a plain link
                    var itemLink = new HtmlGenericControl("a") { InnerText = child.Title };
                    itemLink.Attributes.Add("href", child.Url);
                    dropdownItem.Controls.Add(itemLink);
                }
                list.Controls.Add(dropdownItem);
            }

            // The link is added before the list, so the toggle renders ahead of its menu inside
            // the caller's li.
            dropdownControls.Add(link);
            dropdownControls.Add(list);

            return dropdownControls;
        }

        /// <summary>
        /// Tries to retrieve the long title for the current URL; falls back to using the URL filename if it can't be found
        /// in the site-map-provider.
        /// </summary>
        /// <returns>Friendly title for the page.</returns>
        protected string GetSitenodeDescription()
        {
            // all page URLs are appended with an empty anchor so that all menu links
            // can be highlighted, having this makes comparing them easier
            var requestUrl = "~" + Request.RawUrl + "#member";
            SiteMapNode sitenode = null;

            if (SideBarSiteDataSource.Provider.RootNode != null)
            {
                // Only the root's direct children are searched, using exact, case-sensitive
                // equality against the ~-prefixed RawUrl. A deeper page, or a request whose RawUrl
                // carries a query string, finds no node and falls back below.
                sitenode = SideBarSiteDataSource.Provider.RootNode.ChildNodes
                                                .Cast<SiteMapNode>()
                                                .FirstOrDefault(n => n.Url == requestUrl);
            }

            if (sitenode == null)
            {
                // if nothing can be found, return the URL filename (strip off the extension)
                return Request.Url.Segments[Request.Url.Segments.Length - 1].Split('.')[0];
            }

            return sitenode.Title;
        }
    }
}
