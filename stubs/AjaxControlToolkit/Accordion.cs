// Stand-in for the AjaxControlToolkit accordion: renders each pane as a header div and a content
// div in plain HTML; clicking a header shows or hides its content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    [ParseChildren(true), PersistChildren(false)]
    public class Accordion : WebControl, INamingContainer
    {
        private AccordionPaneCollection panes;

        public Accordion() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
        public AccordionPaneCollection Panes => panes ?? (panes = new AccordionPaneCollection(this));

        public string HeaderCssClass { get; set; }
        public string ContentCssClass { get; set; }

        // Index of the pane shown open; -1 shows none unless RequireOpenedPane opens the first.
        public int SelectedIndex { get; set; }
        public bool RequireOpenedPane { get; set; } = true;

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var open = SelectedIndex < 0 && RequireOpenedPane ? 0 : SelectedIndex;
            var index = 0;
            foreach (var pane in Panes)
            {
                if (!pane.Visible) continue;
                var selected = index++ == open;
                if (!string.IsNullOrEmpty(HeaderCssClass)) writer.AddAttribute(HtmlTextWriterAttribute.Class, HeaderCssClass);
                writer.AddAttribute("onclick", "var c=this.nextElementSibling;c.style.display=c.style.display=='none'?'':'none';");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                pane.HeaderContainer.RenderControl(writer);
                writer.RenderEndTag();
                if (!string.IsNullOrEmpty(ContentCssClass)) writer.AddAttribute(HtmlTextWriterAttribute.Class, ContentCssClass);
                if (!selected) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                pane.ContentContainer.RenderControl(writer);
                writer.RenderEndTag();
            }
        }
    }

    // The panes of an accordion; each pane added also becomes a child control of the accordion.
    public class AccordionPaneCollection : ICollection, IEnumerable<AccordionPane>
    {
        private readonly Accordion owner;
        private readonly List<AccordionPane> items = new List<AccordionPane>();

        internal AccordionPaneCollection(Accordion owner) { this.owner = owner; }

        public AccordionPane this[int index] => items[index];
        public int Count => items.Count;

        public void Add(AccordionPane pane)
        {
            items.Add(pane);
            owner.Controls.Add(pane);
        }

        public IEnumerator<AccordionPane> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        void ICollection.CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;
    }

    // One accordion pane: a header and a content, declared as templates in markup or filled in
    // code through HeaderContainer and ContentContainer.
    [ParseChildren(true), PersistChildren(false)]
    public class AccordionPane : WebControl
    {
        public AccordionPane()
        {
            Controls.Add(HeaderContainer = new AccordionContentPanel());
            Controls.Add(ContentContainer = new AccordionContentPanel());
        }

        [Browsable(false)]
        public AccordionContentPanel HeaderContainer { get; }

        [Browsable(false)]
        public AccordionContentPanel ContentContainer { get; }

        [Browsable(false), DefaultValue(null), PersistenceMode(PersistenceMode.InnerProperty),
         TemplateContainer(typeof(AccordionContentPanel)), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Header { get; set; }

        [Browsable(false), DefaultValue(null), PersistenceMode(PersistenceMode.InnerProperty),
         TemplateContainer(typeof(AccordionContentPanel)), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Content { get; set; }

        protected override void OnInit(EventArgs e)
        {
            Header?.InstantiateIn(HeaderContainer);
            Content?.InstantiateIn(ContentContainer);
            base.OnInit(e);
        }
    }

    // Holds the controls of a pane's header or content.
    public class AccordionContentPanel : Control
    {
    }
}
