// Spire.Doc replacement (stubs/Spire.Doc): the collections of sections, paragraphs, tables and
// styles, as live views over the OpenXml elements.
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Spire.Doc.Documents;
using Spire.Doc.Interface;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc.Collections
{
    /// <summary>
    /// The sections of a document, in order.
    /// </summary>
    public class SectionCollection
    {
        internal SectionCollection(Document document)
        {
        }

        internal List<Section> Items { get; } = new List<Section>();

        public Section this[int index]
        {
            get { return Items[index]; }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        internal void Clear()
        {
            Items.Clear();
        }
    }

    /// <summary>
    /// The paragraphs directly in a body or cell, in order.
    /// </summary>
    public class ParagraphCollection
    {
        private readonly Document _document;
        private readonly OpenXmlCompositeElement _container;

        internal ParagraphCollection(Document document, OpenXmlCompositeElement container)
        {
            _document = document;
            _container = container;
        }

        private List<W.Paragraph> Items
        {
            get { return _container.Elements<W.Paragraph>().ToList(); }
        }

        public Paragraph this[int index]
        {
            get { return new Paragraph(_document, Items[index]); }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// Inserts the paragraph so that it becomes the paragraph at index.
        /// </summary>
        public void Insert(int index, Paragraph paragraph)
        {
            if (paragraph.Element.Parent != null)
                paragraph.Element.Remove();
            var items = Items;
            if (index < 0 || index > items.Count)
                throw new ArgumentOutOfRangeException(nameof(index));
            if (index == items.Count)
                _container.AppendChild(paragraph.Element);
            else
                items[index].InsertBeforeSelf(paragraph.Element);
        }

    }

    /// <summary>
    /// The tables directly in a body or cell, in order.
    /// </summary>
    public class TableCollection
    {
        private readonly Document _document;
        private readonly OpenXmlCompositeElement _container;

        internal TableCollection(Document document, OpenXmlCompositeElement container)
        {
            _document = document;
            _container = container;
        }

        private List<W.Table> Items
        {
            get { return _container.Elements<W.Table>().ToList(); }
        }

        public ITable this[int index]
        {
            get { return new Table(_document, Items[index]); }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// Adds the table at the end of the body.
        /// </summary>
        public int Add(ITable table)
        {
            var element = ((Table)table).Element;
            if (element.Parent != null)
                element.Remove();
            _container.AppendChild(element);
            return Count - 1;
        }

        public void Remove(ITable table)
        {
            var element = ((Table)table).Element;
            if (element.Parent == _container)
                element.Remove();
        }

        public void RemoveAt(int index)
        {
            Items[index].Remove();
        }
    }

    /// <summary>
    /// The styles added to a document. They are written into the document's style part when it
    /// is saved.
    /// </summary>
    public class StyleCollection
    {
        private readonly List<ParagraphStyle> _styles = new List<ParagraphStyle>();

        internal StyleCollection(Document document)
        {
        }

        internal IEnumerable<ParagraphStyle> Items
        {
            get { return _styles; }
        }

        public int Add(ParagraphStyle style)
        {
            _styles.Add(style);
            return _styles.Count - 1;
        }

        internal void Clear()
        {
            _styles.Clear();
        }

        internal ParagraphStyle FindByName(string name)
        {
            return _styles.LastOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// Writes each added style (the last added under a name wins) into the style part.
        /// </summary>
        internal void WriteTo(MainDocumentPart main)
        {
            if (_styles.Count == 0)
                return;
            var part = main.StyleDefinitionsPart ?? main.AddNewPart<StyleDefinitionsPart>();
            if (part.Styles == null)
                part.Styles = new W.Styles();
            foreach (var style in _styles.GroupBy(x => x.StyleId).Select(x => x.Last()))
            {
                foreach (var old in part.Styles.Elements<W.Style>().Where(x => x.StyleId == style.StyleId).ToList())
                    old.Remove();
                part.Styles.AppendChild(style.ToOpenXml());
            }
            part.Styles.Save();
        }
    }
}
