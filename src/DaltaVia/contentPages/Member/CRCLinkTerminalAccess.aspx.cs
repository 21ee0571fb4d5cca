/*
 * Builds a nested FAQ accordion on every load from the rows of one FAQ type category, read through
 * DataAccess. Rows are grouped by FAQTypeID into Faq objects that hold FaqItem questions and
 * answers. Each group becomes an outer pane whose content is an inner accordion with one pane per
 * question. The panes are rebuilt on each request because dynamically added controls are not kept
 * across postbacks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using AjaxControlToolkit;
using CRCUtilityServices;

namespace DaltaVia.contentPages.Member
{
    public partial class CRCLinkTerminalAccess : Page
    {
        /// <summary>
        /// Filled in Page_Load; null until it runs.
        /// </summary>
        public List<Faq> FaqList { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            DataTable dt;
            using (var oCmd = new SqlCommand())
            {
                oCmd.CommandType = CommandType.Text;
                // Only rows with Del_Flag 0 are read. The ordering is by SortOrder, then question,
                // then newest date, and it carries into the panes because the filters below keep
                // row order.
                oCmd.CommandText = @"SELECT [FAQID]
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
								and FaqTypeName = 'CRC Terminal Services'
                                ORDER BY SortOrder,FAQuestion,FAQCreatedDate DESC";

                // The argument names the connection to use, and the using block disposes
                // DataAccess once the table is filled.
                using (DataAccess oData = new DataAccess("LanvoTixSQL"))
                {
                    dt = oData.runSqlCommand(oCmd);
                }
            }

            //Get all distinct FAQ types
            FaqList = (from i in dt.AsEnumerable().Select(dr => dr.Field<int>("FAQTypeID").ToString(CultureInfo.InvariantCulture)).Distinct() select new Faq { FaqID = i }).ToList();

            // Type ids are compared as invariant-culture text, so FaqID and the row filters always
            // agree.
            foreach (Faq faq in FaqList)
            {
                string faqTypeID = faq.FaqID;
                var faqRows = dt.AsEnumerable().Where(dr => dr.Field<int>("FAQTypeID").ToString(CultureInfo.InvariantCulture) == faqTypeID);

                // LastUpdated is the newest FAQCreatedDate in the group. Max and First never see
                // an empty set, because every type id came from an existing row.
                faq.LastUpdated = faqRows.Max(dr => dr.Field<DateTime>("FAQCreatedDate"));
                var f = faqRows.First();
                // Name and description come from the group's first row, since the join gives every
                // row of a type the same values.
                faq.FaqName = f.Field<string>("FAQTypeName") + " FAQ";
                faq.FaqDescription = f.Field<string>("FAQTypeDescription");

                //Get all Question Answers for current FAQ Type
                faq.Items = dt.AsEnumerable().Where(dr => string.Equals(dr.Field<int>("FAQTypeID").ToString(CultureInfo.InvariantCulture), faqTypeID, StringComparison.Ordinal)).Select(dr => new FaqItem
                {
                    ID = dr.Field<int>("FAQID").ToString(CultureInfo.InvariantCulture),
                    Question = dr.Field<string>("FAQuestion") ?? string.Empty,
                    Answer = dr.Field<string>("FAQAnswer") ?? string.Empty,
                });

                //Create a pane for each FAQ category
                AccordionPane catPane = new AccordionPane { ID = faqTypeID };
                // The pane ID is the type id, so category panes stay distinct.
                catPane.HeaderContainer.Controls.Add(new LiteralControl(faq.FaqName));

                // SelectedIndex -1 together with RequireOpenedPane false starts every question
                // closed and lets the user close them all.
                Accordion ansAccordion = new Accordion
                {
                    ID = faqTypeID + "Pane",
                    HeaderCssClass = "accordionHeader2",
                    SelectedIndex = -1,
                    RequireOpenedPane = false
                };

                //Create pane for each FAQ
                foreach (var item in faq.Items)
                {
                    //Question Answer Pane
                    AccordionPane ansPane = new AccordionPane { ID = item.ID };
                    // faq.Items is a deferred query over dt, so this loop, and every ItemCount
                    // read, runs the filter again.
                    ansPane.HeaderContainer.Controls.Add(new LiteralControl(item.Question));
                    // The answer text is inserted as raw HTML inside a layout div, while the
                    // question is shown as given.
                    ansPane.ContentContainer.Controls.Add(new LiteralControl("<div class=\"col-md-10 col-md-push-1\">" + item.Answer + "</div>"));

                    ansAccordion.Panes.Add(ansPane);
                }

                catPane.ContentContainer.Controls.Add(ansAccordion);

                // Category panes are appended in FaqList order, which is the order each type first
                // appears in the sorted rows.
                FAQAccordion.Panes.Add(catPane);
            }
        }

        /// <summary>
        /// Groups one FAQ type: its id as text, its name with " FAQ" appended, its description, its
        /// newest date and its questions.
        /// </summary>
        public class Faq
        {
            public Faq()
            {
                FaqID = string.Empty;
                FaqName = string.Empty;
                Items = new List<FaqItem>();
            }

            public string FaqID { get; set; }
            public string FaqName { get; set; }
            public string FaqDescription { get; set; }
            /// <summary>
            /// Counts by enumerating Items each time it is read.
            /// </summary>
            public int ItemCount => Items.Count();
            public DateTime LastUpdated { get; set; }
            public IEnumerable<FaqItem> Items { get; set; }
        }

        public class FaqItem
        {
            public string ID { get; set; }
            public string Question { get; set; }
            public string Answer { get; set; }
        }
    }
}
