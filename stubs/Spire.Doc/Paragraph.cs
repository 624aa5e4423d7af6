// Spire.Doc replacement (stubs/Spire.Doc): paragraphs and what they hold. Paragraph wraps a w:p,
// TextRange a text run (w:r), DocPicture a run with an inline picture; ParagraphStyle is a
// paragraph style written into the style part on save; the enums are the values callers name.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Spire.Doc.Fields;
using Spire.Doc.Formatting;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc.Documents
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    public enum ImageType
    {
        Bitmap,
        Metafile
    }

    public enum UnderlineStyle
    {
        None,
        Single
    }

    /// <summary>
    /// A paragraph (w:p).
    /// </summary>
    public class Paragraph : DocumentObject
    {
        /// <summary>
        /// A new empty paragraph, not yet placed in the document.
        /// </summary>
        public Paragraph(Document document) : this(document, new W.Paragraph())
        {
        }

        internal Paragraph(Document document, W.Paragraph element) : base(document)
        {
            Element = element;
        }

        internal W.Paragraph Element { get; }

        /// <summary>
        /// The paragraph's text. Setting it replaces all its content by one run of text that
        /// keeps the formatting of the first run (or of the paragraph mark).
        /// </summary>
        public string Text
        {
            get { return WordText.GetText(Element); }
            set
            {
                var firstRun = Element.Elements<W.Run>().FirstOrDefault();
                var runProperties = (W.RunProperties)firstRun?.RunProperties?.CloneNode(true) ?? WordText.MarkRunProperties(Element);
                foreach (var child in Element.ChildElements.Where(x => !(x is W.ParagraphProperties)).ToList())
                    child.Remove();
                var run = new W.Run();
                if (runProperties != null)
                    run.AppendChild(runProperties);
                WordText.AppendText(run, value);
                Element.AppendChild(run);
            }
        }

        public ParagraphFormat Format
        {
            get { return new ParagraphFormat(() => WordText.GetProperties(Element)); }
        }

        /// <summary>
        /// Adds a run of text at the end of the paragraph, formatted like the paragraph mark.
        /// </summary>
        public TextRange AppendText(string text)
        {
            var run = new W.Run();
            var runProperties = WordText.MarkRunProperties(Element);
            if (runProperties != null)
                run.AppendChild(runProperties);
            WordText.AppendText(run, text);
            Element.AppendChild(run);
            return new TextRange(Document, run);
        }

        /// <summary>
        /// Adds the image, in its own size, as an inline picture at the end of the paragraph.
        /// </summary>
        public DocPicture AppendPicture(Image image)
        {
            Document.EnsurePackage();
            var main = Document.Package.MainDocumentPart;
            var part = main.AddImagePart(ImagePartType.Png);
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                part.FeedData(stream);
            }
            string relationshipId = main.GetIdOfPart(part);
            float dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96f;
            float dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 96f;
            long width = (long)(image.Width * 914400L / dpiX);
            long height = (long)(image.Height * 914400L / dpiY);
            // Document.SaveToFile numbers the pictures.
            int id = 1;
            string xml =
                "<w:drawing xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"" +
                " xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\"" +
                " xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\"" +
                " xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"" +
                " xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                "<wp:inline distT=\"0\" distB=\"0\" distL=\"0\" distR=\"0\">" +
                $"<wp:extent cx=\"{width}\" cy=\"{height}\"/>" +
                $"<wp:docPr id=\"{id}\" name=\"Picture {id}\"/>" +
                "<wp:cNvGraphicFramePr><a:graphicFrameLocks noChangeAspect=\"1\"/></wp:cNvGraphicFramePr>" +
                "<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\">" +
                $"<pic:pic><pic:nvPicPr><pic:cNvPr id=\"{id}\" name=\"Picture {id}.png\"/><pic:cNvPicPr/></pic:nvPicPr>" +
                $"<pic:blipFill><a:blip r:embed=\"{relationshipId}\"/><a:stretch><a:fillRect/></a:stretch></pic:blipFill>" +
                $"<pic:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"{width}\" cy=\"{height}\"/></a:xfrm>" +
                "<a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></pic:spPr></pic:pic>" +
                "</a:graphicData></a:graphic></wp:inline></w:drawing>";
            var run = new W.Run(new W.Drawing(xml));
            Element.AppendChild(run);
            return new DocPicture(Document, run);
        }

        /// <summary>
        /// Gives the paragraph the named style: a style added to the document, one in the loaded
        /// style part, or else the name as style id.
        /// </summary>
        public void ApplyStyle(string styleName)
        {
            string styleId = Document?.Styles.FindByName(styleName)?.StyleId;
            if (styleId == null)
            {
                var styles = Document?.Package?.MainDocumentPart?.StyleDefinitionsPart?.Styles;
                styleId = styles?.Elements<W.Style>().FirstOrDefault(x => x.StyleName?.Val?.Value == styleName)?.StyleId?.Value
                    ?? ParagraphStyle.MakeStyleId(styleName);
            }
            WordText.SetChild(WordText.GetProperties(Element), new W.ParagraphStyleId { Val = styleId }, WordText.ParagraphPropertiesOrder);
        }
    }

    /// <summary>
    /// A paragraph style: its name and its paragraph and character formatting.
    /// </summary>
    public class ParagraphStyle
    {
        private readonly W.StyleParagraphProperties _paragraphProperties = new W.StyleParagraphProperties();
        private readonly W.StyleRunProperties _runProperties = new W.StyleRunProperties();

        public ParagraphStyle(Document document)
        {
            CharacterFormat = new CharacterFormat(() => _runProperties);
            ParagraphFormat = new ParagraphFormat(() => _paragraphProperties);
        }

        public string Name { get; set; }

        public CharacterFormat CharacterFormat { get; }

        public ParagraphFormat ParagraphFormat { get; }

        internal string StyleId
        {
            get { return MakeStyleId(Name); }
        }

        internal static string MakeStyleId(string name)
        {
            return new string((name ?? "").Where(char.IsLetterOrDigit).ToArray());
        }

        internal W.Style ToOpenXml()
        {
            var style = new W.Style { Type = W.StyleValues.Paragraph, StyleId = StyleId, CustomStyle = true };
            style.AppendChild(new W.StyleName { Val = Name });
            style.AppendChild(new W.BasedOn { Val = "Normal" });
            style.AppendChild(new W.PrimaryStyle());
            style.AppendChild(_paragraphProperties.CloneNode(true));
            style.AppendChild(_runProperties.CloneNode(true));
            return style;
        }
    }
}

namespace Spire.Doc.Fields
{
    /// <summary>
    /// A run of text (w:r).
    /// </summary>
    public class TextRange : ParagraphBase
    {
        internal TextRange(Document document, W.Run element) : base(document)
        {
            Element = element;
        }

        internal W.Run Element { get; }

        public string Text
        {
            get { return string.Concat(Element.ChildElements.Select(WordText.TextOf)); }
            set
            {
                foreach (var child in Element.ChildElements.Where(x => !(x is W.RunProperties)).ToList())
                    child.Remove();
                WordText.AppendText(Element, value);
            }
        }

        public override CharacterFormat CharacterFormat
        {
            get { return new CharacterFormat(() => Element.RunProperties ?? (Element.RunProperties = new W.RunProperties())); }
        }
    }

    /// <summary>
    /// A run holding an inline picture.
    /// </summary>
    public class DocPicture : DocumentObject
    {
        internal DocPicture(Document document, W.Run element) : base(document)
        {
            Element = element;
        }

        internal W.Run Element { get; }
    }
}
