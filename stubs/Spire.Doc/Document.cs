// Spire.Doc replacement (stubs/Spire.Doc): Document and FileFormat. A small working Word document
// model over DocumentFormat.OpenXml: it loads a .docx, splits its body into sections, replaces
// text (also in tables, headers and footers), appends further files as new sections and saves
// .docx. Output that needs a page renderer is a plain stand-in: SaveToFile with PDF, XPS, Rtf or
// Doc, SaveToImages and PrintDocument throw NotSupportedException, so callers take their error path.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Spire.Doc.Collections;
using Spire.Doc.Documents;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc
{
    /// <summary>
    /// The file formats callers name. Only the Word (.docx) formats are written.
    /// </summary>
    public enum FileFormat
    {
        Doc,
        Docx,
        Docx2010,
        Docx2013,
        PDF,
        XPS,
        Rtf
    }

    /// <summary>
    /// A Word document: its sections, the styles added to it, and the package it was loaded from.
    /// </summary>
    public class Document
    {
        private MemoryStream _stream;

        /// <summary>
        /// The open package (in memory) that holds the parts other than the body: styles,
        /// headers, footers, images. Null until a file is loaded.
        /// </summary>
        internal WordprocessingDocument Package { get; private set; }

        public SectionCollection Sections { get; }

        public StyleCollection Styles { get; }

        /// <summary>
        /// The print dialog whose choices apply to PrintDocument.
        /// </summary>
        public System.Windows.Forms.PrintDialog PrintDialog { get; set; }

        /// <summary>
        /// Printing needs a page renderer, which this replacement does not have.
        /// </summary>
        public System.Drawing.Printing.PrintDocument PrintDocument
        {
            get { throw new NotSupportedException("Printing needs a page renderer, which is not available."); }
        }

        public Document()
        {
            Sections = new SectionCollection(this);
            Styles = new StyleCollection(this);
        }

        /// <summary>
        /// Loads a .docx file, replacing whatever the document held.
        /// </summary>
        public void LoadFromFile(string fileName)
        {
            Close();
            _stream = new MemoryStream(File.ReadAllBytes(fileName));
            Package = WordprocessingDocument.Open(_stream, true);
            Sections.Items.AddRange(ReadSections(Package.MainDocumentPart.Document.Body));
        }

        /// <summary>
        /// Appends the sections of a .docx file after the existing ones. Into an empty document
        /// the file is loaded whole, keeping the styles already added.
        /// </summary>
        public void InsertTextFromFile(string fileName, FileFormat fileFormat)
        {
            if (Package == null)
            {
                var styles = Styles.Items.ToList();
                LoadFromFile(fileName);
                foreach (var style in styles)
                    Styles.Add(style);
                return;
            }

            using (var source = WordprocessingDocument.Open(new MemoryStream(File.ReadAllBytes(fileName)), false))
            {
                var body = (W.Body)source.MainDocumentPart.Document.Body.CloneNode(true);
                var copiedParts = new Dictionary<string, string>();
                foreach (Section section in ReadSections(body))
                {
                    var elements = new List<OpenXmlElement> { section.Body.Container };
                    if (section.SectionProperties != null)
                        elements.Add(section.SectionProperties);
                    foreach (var element in elements)
                        RemapRelationships(element, source.MainDocumentPart, copiedParts);
                    Sections.Items.Add(section);
                }
            }
        }

        /// <summary>
        /// Replaces every occurrence of matchString in the document's text with newValue and
        /// returns how many were replaced. With wholeWord, a match must not touch a letter or digit
        /// on a side where matchString itself starts or ends with one.
        /// </summary>
        public int Replace(string matchString, string newValue, bool caseSensitive, bool wholeWord)
        {
            return Replace(WordText.MakeRegex(matchString, caseSensitive, wholeWord), newValue);
        }

        /// <summary>
        /// Replaces every match of pattern in the document's text with the literal replace text.
        /// </summary>
        public int Replace(Regex pattern, string replace)
        {
            if (pattern == null)
                return 0;
            int count = 0;
            foreach (var paragraph in AllParagraphs())
                count += WordText.Replace(paragraph, pattern, replace);
            return count;
        }

        private IEnumerable<W.Paragraph> AllParagraphs()
        {
            var result = new List<W.Paragraph>();
            foreach (Section section in Sections.Items)
                result.AddRange(section.Body.Container.Descendants<W.Paragraph>());
            if (Package != null)
            {
                foreach (var header in Package.MainDocumentPart.HeaderParts)
                    result.AddRange(header.Header.Descendants<W.Paragraph>());
                foreach (var footer in Package.MainDocumentPart.FooterParts)
                    result.AddRange(footer.Footer.Descendants<W.Paragraph>());
            }
            return result;
        }

        /// <summary>
        /// Saves the document. Only the Word formats are written; the others need a renderer.
        /// </summary>
        public void SaveToFile(string fileName, FileFormat fileFormat)
        {
            if (fileFormat != FileFormat.Docx && fileFormat != FileFormat.Docx2010 && fileFormat != FileFormat.Docx2013)
                throw new NotSupportedException("Saving as " + fileFormat + " needs a renderer, which is not available.");

            EnsurePackage();
            var main = Package.MainDocumentPart;
            var body = main.Document.Body ?? (main.Document.Body = new W.Body());
            body.RemoveAllChildren();
            for (int i = 0; i < Sections.Count; i++)
            {
                Section section = Sections[i];
                var blocks = section.Body.Container.ChildElements.Select(x => x.CloneNode(true)).ToList();
                foreach (var block in blocks)
                    WordText.CompleteCells(block);
                bool last = i == Sections.Count - 1;
                if (!last && section.SectionProperties != null)
                {
                    var paragraph = blocks.LastOrDefault() as W.Paragraph;
                    if (paragraph == null)
                    {
                        paragraph = new W.Paragraph();
                        blocks.Add(paragraph);
                    }
                    WordText.GetProperties(paragraph).AppendChild(section.SectionProperties.CloneNode(true));
                }
                if (last && blocks.Count == 0)
                    blocks.Add(new W.Paragraph());
                foreach (var block in blocks)
                    body.AppendChild(block);
                if (last && section.SectionProperties != null)
                    body.AppendChild(section.SectionProperties.CloneNode(true));
            }
            if (!body.HasChildren)
                body.AppendChild(new W.Paragraph());

            // Pictures need ids unique in the document; appended copies of a template repeat them.
            uint pictureId = 1;
            var drawingParts = new OpenXmlElement[] { main.Document }.Concat(main.HeaderParts.Select(x => x.Header)).Concat(main.FooterParts.Select(x => x.Footer));
            foreach (var properties in drawingParts.SelectMany(x => x.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties>()).ToList())
                properties.Id = pictureId++;

            Styles.WriteTo(main);
            main.Document.Save();
            foreach (var header in main.HeaderParts)
                header.Header.Save();
            foreach (var footer in main.FooterParts)
                footer.Footer.Save();

            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            using (Package.Clone(file))
            {
            }
        }

        /// <summary>
        /// Rendering a page to an image needs a renderer, which this replacement does not have.
        /// </summary>
        public Image SaveToImages(int pageIndex, ImageType type)
        {
            throw new NotSupportedException("Saving as an image needs a renderer, which is not available.");
        }

        /// <summary>
        /// Closes the document: drops its sections, styles and package.
        /// </summary>
        public void Close()
        {
            Sections.Clear();
            Styles.Clear();
            Package?.Dispose();
            Package = null;
            _stream?.Dispose();
            _stream = null;
        }

        /// <summary>
        /// Makes an empty package for a document that was never loaded.
        /// </summary>
        internal void EnsurePackage()
        {
            if (Package != null)
                return;
            _stream = new MemoryStream();
            Package = WordprocessingDocument.Create(_stream, WordprocessingDocumentType.Document);
            var main = Package.AddMainDocumentPart();
            main.Document = new W.Document(new W.Body());
        }

        /// <summary>
        /// Splits a body into sections at each paragraph that holds section properties; the body's
        /// children move into the sections.
        /// </summary>
        private IEnumerable<Section> ReadSections(W.Body body)
        {
            var result = new List<Section>();
            var current = new Section(this);
            foreach (var child in body.ChildElements.ToList())
            {
                child.Remove();
                if (child is W.SectionProperties finalProperties)
                {
                    current.SectionProperties = finalProperties;
                    continue;
                }
                current.Body.Container.AppendChild(child);
                var properties = (child as W.Paragraph)?.ParagraphProperties?.GetFirstChild<W.SectionProperties>();
                if (properties != null)
                {
                    properties.Remove();
                    current.SectionProperties = properties;
                    result.Add(current);
                    current = new Section(this);
                }
            }
            if (current.Body.Container.HasChildren || current.SectionProperties != null || result.Count == 0)
                result.Add(current);
            return result;
        }

        /// <summary>
        /// Points the relationship ids in an element taken from another package at copies of the
        /// parts (headers, footers, images) and links in this package.
        /// </summary>
        private void RemapRelationships(OpenXmlElement root, MainDocumentPart source, Dictionary<string, string> copied)
        {
            const string relationshipsNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            var main = Package.MainDocumentPart;
            foreach (var element in new[] { root }.Concat(root.Descendants()))
            {
                foreach (var attribute in element.GetAttributes().Where(x => x.NamespaceUri == relationshipsNamespace).ToList())
                {
                    string oldId = attribute.Value;
                    if (!copied.TryGetValue(oldId, out string newId))
                    {
                        newId = null;
                        var part = source.Parts.Where(x => x.RelationshipId == oldId).Select(x => x.OpenXmlPart).FirstOrDefault();
                        if (part != null)
                        {
                            newId = main.GetIdOfPart(main.AddPart(part));
                        }
                        else
                        {
                            var link = source.HyperlinkRelationships.FirstOrDefault(x => x.Id == oldId);
                            if (link != null)
                                newId = main.AddHyperlinkRelationship(link.Uri, link.IsExternal).Id;
                            var external = source.ExternalRelationships.FirstOrDefault(x => x.Id == oldId);
                            if (external != null)
                                newId = main.AddExternalRelationship(external.RelationshipType, external.Uri).Id;
                        }
                        copied[oldId] = newId;
                    }
                    if (newId != null)
                        element.SetAttribute(new OpenXmlAttribute(attribute.Prefix, attribute.LocalName, attribute.NamespaceUri, newId));
                }
            }
        }
    }
}
