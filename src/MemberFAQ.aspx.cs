/*
 * Builds the member FAQ page as nested accordions. One query loads every FAQ with Del_Flag 0,
 * joined to its type. Page_Load then groups the rows by type ID into Faq objects, each with its
 * newest creation date, its type name and description, and a lazily evaluated sequence of FaqItem
 * objects. Each type becomes a pane of FAQAccordion whose content is an inner accordion with one
 * pane per question. FaqList is replaced on every load.
 */
using LANSARAUtilityServices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Web.UI.WebControls;

public partial class contentPages_Member_MemberFAQ : System.Web.UI.Page
{
    public class Faq
    {
        public string FaqID { get; set; }
        public string FaqName { get; set; }
        public string FaqDescription { get; set; }
        public int ItemCount
        {
            get
            {
                // Count() enumerates Items; when Items is the deferred query built in Page_Load,
                // each read runs the filter over the whole table again.
                return Items.Count();
            }
        }

        public DateTime LastUpdated { get; set; }
        public IEnumerable<FaqItem> Items { get; set; }

        public Faq()
        {
            // Items starts as an empty list so ItemCount returns 0 instead of throwing before
            // Page_Load assigns the real sequence; FaqDescription stays null until then.
            FaqID = string.Empty;
            FaqName = string.Empty;
            Items = new List<FaqItem>();
        }
    }

    public class FaqItem
    {
        public string ID { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
    }

    public List<Faq> FaqList { get; set; }

    protected void Page_Load(object sender, EventArgs e)
    {
        DataTable dt;

        using (SqlCommand sqlcmd = new SqlCommand())
        {
            sqlcmd.CommandType = CommandType.Text;

            sqlcmd.CommandText = @"SELECT [FAQID]
                                     ,A.[FAQTypeID]
                                     ,[FAQTypeName]
                                     ,[FaqTypeDescription]
                                     ,[FAQuestion]
                                     ,[FAQAnswer]
                                     ,[FAQCreatedDate]                                     
                                 FROM [FAQ] AS A 
                                 JOIN FaqType AS B 
                                   ON A.FaqTypeID = B.FaqTypeID
                                WHERE A.Del_Flag=0 
                                ORDER BY SortOrder,FAQuestion,FAQCreatedDate DESC";



            using (DataAccess da = new DataAccess("LanvoTixSQL"))
            {
                dt = da.runSqlCommand(sqlcmd);
            }
        }

        //Distinct by Faq Type Id
        FaqList = dt.AsEnumerable()
                    .Select(dr => dr.Field<int>("FAQTypeID")
                        .ToString(CultureInfo.InvariantCulture))
                    .Distinct()
                    .Select(i => new Faq { FaqID = i })
                    .ToList();

        // Type IDs are kept as invariant-culture strings so they can serve as comparison keys and
        // as control IDs; for example, type 3 gives outer pane ID "3" and inner accordion ID
        // "3Pane".
        foreach (Faq faq in FaqList)
        {
            var faqTypeID = faq.FaqID;

            // rows is deferred and is enumerated twice below, by Max and by First; neither can
            // meet an empty sequence because faqTypeID was taken from this same table.
            var rows = dt.AsEnumerable().Where(dr =>
                        dr.Field<int>("FAQTypeID")
                        .ToString(CultureInfo.InvariantCulture) == faqTypeID);

            faq.LastUpdated = rows.Max(dr => dr.Field<DateTime>("FAQCreatedDate"));
            // The name and description come from the first matching row, which is first in the SQL
            // ORDER BY among rows of this type.
            DataRow row = rows.First();
            faq.FaqName = row.Field<string>("FAQTypeName");
            faq.FaqDescription = row.Field<string>("FAQTypeDescription");
            // Items is not materialised: Where keeps the SQL order within the type, and the filter
            // runs again each time Items or ItemCount is enumerated, as in the loop below.
            faq.Items = dt.AsEnumerable()
                        .Where(dr =>
                               string.Equals(dr.Field<int>("FAQTypeID")
                                    .ToString(CultureInfo.InvariantCulture), faqTypeID, StringComparison.Ordinal))
                        .Select(dr =>
                            new FaqItem
                            {
                                ID = dr.Field<int>("FAQID").ToString(CultureInfo.InvariantCulture),
                                Question = dr.Field<string>("FAQuestion") ?? string.Empty,
                                Answer = dr.Field<string>("FAQAnswer") ?? string.Empty
                            });
            AjaxControlToolkit.AccordionPane pane = new AjaxControlToolkit.AccordionPane { ID = faqTypeID };
            pane.HeaderContainer.Controls.Add(new System.Web.UI.LiteralControl(faq.FaqName));

            // SelectedIndex -1 together with RequireOpenedPane false renders the inner accordion
            // with every question collapsed, and lets an opened question be closed again.
            AjaxControlToolkit.Accordion accordion = new AjaxControlToolkit.Accordion
            {
                ID = faqTypeID + "Pane",
                HeaderCssClass = "accordionHeader2",
                SelectedIndex = -1,
                RequireOpenedPane = false
            };

            foreach (FaqItem item in faq.Items)
            {
                AjaxControlToolkit.AccordionPane itemPane = new AjaxControlToolkit.AccordionPane { ID = item.ID };
                itemPane.HeaderContainer.Controls.Add(new System.Web.UI.LiteralControl(item.Question));
                // LiteralControl writes its text as is, so HTML stored in a question or answer
                // renders as markup; the answer is wrapped in a Bootstrap column div.
                itemPane.ContentContainer.Controls.Add(new System.Web.UI.LiteralControl("<div class=\"col-md-10 col-md-push-1\">" + item.Answer + "</div>"));
                accordion.Panes.Add(itemPane);
            }

            pane.ContentContainer.Controls.Add(accordion);
            FAQAccordion.Panes.Add(pane);
        }
    }
}
