// Spire.Doc replacement (stubs/Spire.Doc): Section and Body. A section owns its blocks (paragraphs
// and tables) in a detached OpenXml w:body, and its section properties; Document.SaveToFile joins
// the sections into the package's body again. Body wraps any block container (a section's body or
// a table cell).
using DocumentFormat.OpenXml;
using Spire.Doc.Collections;
using Spire.Doc.Documents;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc
{
    /// <summary>
    /// An object of a document.
    /// </summary>
    public abstract class DocumentObject
    {
        protected DocumentObject(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    /// <summary>
    /// An item inside a paragraph that carries character formatting.
    /// </summary>
    public abstract class ParagraphBase : DocumentObject
    {
        protected ParagraphBase(Document document) : base(document) { }

        public abstract Formatting.CharacterFormat CharacterFormat { get; }
    }

    /// <summary>
    /// A container of paragraphs and tables.
    /// </summary>
    public class Body : DocumentObject
    {
        internal Body(Document document, OpenXmlCompositeElement container) : base(document)
        {
            Container = container;
        }

        internal OpenXmlCompositeElement Container { get; }

        /// <summary>
        /// The paragraphs directly in this body.
        /// </summary>
        public ParagraphCollection Paragraphs
        {
            get { return new ParagraphCollection(Document, Container); }
        }

        /// <summary>
        /// The tables directly in this body.
        /// </summary>
        public TableCollection Tables
        {
            get { return new TableCollection(Document, Container); }
        }

        /// <summary>
        /// Adds an empty paragraph at the end of the body.
        /// </summary>
        public Paragraph AddParagraph()
        {
            var paragraph = new Paragraph(Document);
            Container.AppendChild(paragraph.Element);
            return paragraph;
        }
    }

    /// <summary>
    /// A section of a document: its body and its page settings.
    /// </summary>
    public class Section : DocumentObject
    {
        internal Section(Document document) : base(document)
        {
            Body = new Body(document, new W.Body());
        }

        public Body Body { get; }

        /// <summary>
        /// The w:sectPr of the section (page size, margins, headers, footers), or null.
        /// </summary>
        internal W.SectionProperties SectionProperties { get; set; }

        public ParagraphCollection Paragraphs
        {
            get { return Body.Paragraphs; }
        }

        public TableCollection Tables
        {
            get { return Body.Tables; }
        }

        public Paragraph AddParagraph()
        {
            return Body.AddParagraph();
        }
    }
}
