/*
 * Renders a two-level tab menu from a site map. Page_Load points the data source at the provider
 * named by SiteMapName. GenerateMenu, which handles a ListView item event, turns each bound node
 * and its direct children into li elements. A node counts as active when its URL ends with the
 * last segment of the request URL. The first active node in a row gets the "active" class. If that
 * node is a child with children of its own, those children are rendered into the SubMenu literal
 * as a second pill row, with divider items between them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DaltaVia.Controls
{
    public partial class Level2Tabs : UserControl
    {
        /// <summary>
        /// {0} receives the li markup that has already been rendered and joined with dividers.
        /// </summary>
        private const string SubmenuTemplate = "<div style='width: 100%; text-align: center;'><ul class='nav nav-pills submenu'>{0}</ul></div>";
        /// <summary>
        /// {0} is the node URL and {1} its title, both inserted as they are.
        /// </summary>
        private const string ListItemTemplate = "<a href='{0}'>{1}</a>";


        /// <summary>
        /// Must be set before Page_Load runs, since Page_Load copies it into the data source's
        /// provider name.
        /// </summary>
        public string SiteMapName { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            SiteMapDataSource.SiteMapProvider = SiteMapName;
        }

        protected void GenerateMenu(object sender, EventArgs e)
        {
            var item = ((ListViewItemEventArgs) e).Item;
            // Index 0 is the bound node and the rest are its direct children. If the bound node's
            // whole subtree has no match for the current page, the method returns before adding
            // anything, so only the active branch produces tabs.
            var nodeList = GetNodeList(item).ToArray();

            // Top level item
            if (!CheckActive(nodeList.First(), true))
                return;

            // Makes sure only the first matching node in the row is marked active, even when more
            // than one node qualifies.
            var activeSet = false;
            foreach (var node in nodeList)
            {
                var li = GetListItem(node);
                var isTop = Equals(node, nodeList[0]);
                // A child counts as active if it or any of its descendants matches. The top node
                // counts only if its own URL matches (checkSubItems false). Example: for a request
                // ending in Billing.aspx, a top node Account.aspx with a child Billing.aspx fails
                // the top test, so the child becomes active.
                if ((!isTop && CheckActive(node)) || CheckActive(node, false))
                {
                    // need to set the correct row as current
                    if (!activeSet)
                    {
                        li.Attributes.Add("class", "active");
                        activeSet = true;
                        // A submenu is built only under a child node. HasChildNodes ensures that
                        // Aggregate, which has no seed, gets at least one element.
                        if (!isTop && node.HasChildNodes)
                            SubMenu.Text = string.Format(SubmenuTemplate,
                                node.ChildNodes.Cast<SiteMapNode>()
                                    .Select(subNode => RenderControlToHtml(GetListItem(subNode, CheckActive(subNode))))
                                    .Aggregate(
                                        (current, next) =>
                                            string.Format("{0} <li class='disabled submenu-divider'>\r\n                                                                                                          <a style='padding-left: 0; padding-right: 0; margin-left: 0; margin-right: 0;'>|</a></li> {1}",
                                                current, next)));
                    }
                }
                // Every li is added, active or not, so the whole row renders in site-map order.
                item.Controls.Add(li);
            }
        }

        /// <summary>
        /// Renders the control through an HtmlTextWriter into a StringBuilder and returns the
        /// markup. This is how the submenu li controls become text for the literal.
        /// </summary>
        public string RenderControlToHtml(Control controlToRender)
        {
            var sb = new StringBuilder();
            var tw = new HtmlTextWriter(new StringWriter(sb));

            controlToRender.RenderControl(tw);

            return sb.ToString();
        }

        /// <summary>
        /// Wraps an anchor in an li. The "active" class is added only when the caller asks for it.
        /// </summary>
        private static HtmlGenericControl GetListItem(SiteMapNode node, bool active = false)
        {
            var li = new HtmlGenericControl("li")
            {
                InnerHtml = string.Format(ListItemTemplate, node.Url, node.Title)
            };

            if (active)
                li.Attributes.Add("class", "active");
            return li;
        }

        /// <summary>
        /// Compares by suffix, ignoring case. Example: for the request path
        /// /contentPages/Contact.aspx the last segment is Contact.aspx, so a node URL ending in
        /// Contact.aspx matches. With checkSubItems true, the method recurses through all
        /// descendants.
        /// </summary>
        private bool CheckActive(SiteMapNode dataItem, bool checkSubItems = true)
        {
            var result = dataItem.Url.EndsWith(Request.Url.Segments[Request.Url.Segments.Length - 1],
                StringComparison.OrdinalIgnoreCase);
            if (!result && dataItem.HasChildNodes && checkSubItems)
                result = dataItem.ChildNodes.Cast<SiteMapNode>().Any(n => CheckActive(n));
            return result;
        }

        /// <summary>
        /// Assumes the item's data item is a SiteMapNode; the cast fails otherwise.
        /// </summary>
        private static IEnumerable<SiteMapNode> GetNodeList(IDataItemContainer item)
        {
            var dataItem = (SiteMapNode) item.DataItem;
            var nodeList = new List<SiteMapNode> {dataItem};
            if (dataItem.HasChildNodes)
                nodeList.AddRange(dataItem.ChildNodes.Cast<SiteMapNode>());
            return nodeList;
        }
    }
}
