// Spire.Doc replacement (stubs/Spire.Doc): character and paragraph formatting, read from and
// written straight into the OpenXml run properties (w:rPr) or paragraph properties (w:pPr) of a
// run, paragraph or style.
using System;
using System.Drawing;
using System.Globalization;
using DocumentFormat.OpenXml;
using Spire.Doc.Documents;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc.Formatting
{
    /// <summary>
    /// The character formatting of a run or style.
    /// </summary>
    public class CharacterFormat
    {
        private readonly Func<OpenXmlCompositeElement> _properties;

        internal CharacterFormat(Func<OpenXmlCompositeElement> properties)
        {
            _properties = properties;
        }

        private T Get<T>() where T : OpenXmlElement
        {
            return _properties().GetFirstChild<T>();
        }

        private void Set(OpenXmlElement child)
        {
            WordText.SetChild(_properties(), child, WordText.RunPropertiesOrder);
        }

        public bool Bold
        {
            get { var bold = Get<W.Bold>(); return bold != null && (bold.Val == null || bold.Val.Value); }
            set { Set(new W.Bold { Val = value }); Set(new W.BoldComplexScript { Val = value }); }
        }

        public bool Italic
        {
            get { var italic = Get<W.Italic>(); return italic != null && (italic.Val == null || italic.Val.Value); }
            set { Set(new W.Italic { Val = value }); Set(new W.ItalicComplexScript { Val = value }); }
        }

        /// <summary>
        /// The font size in points, 0 when not set.
        /// </summary>
        public float FontSize
        {
            get
            {
                var size = Get<W.FontSize>()?.Val?.Value;
                return size == null ? 0f : float.Parse(size, CultureInfo.InvariantCulture) / 2f;
            }
            set
            {
                string halfPoints = ((int)Math.Round(value * 2f)).ToString(CultureInfo.InvariantCulture);
                Set(new W.FontSize { Val = halfPoints });
                Set(new W.FontSizeComplexScript { Val = halfPoints });
            }
        }

        public string FontName
        {
            get { return Get<W.RunFonts>()?.Ascii?.Value; }
            set { Set(new W.RunFonts { Ascii = value, HighAnsi = value, ComplexScript = value, EastAsia = value }); }
        }

        public Color TextColor
        {
            get { return WordText.ParseColor(Get<W.Color>()?.Val?.Value); }
            set { Set(new W.Color { Val = WordText.ColorHex(value) }); }
        }

        /// <summary>
        /// The highlight: one of Word's highlight colours where it has it, else a shading.
        /// </summary>
        public Color HighlightColor
        {
            get
            {
                var highlight = Get<W.Highlight>()?.Val;
                if (highlight != null)
                    return Color.FromName(highlight.Value.ToString());
                return WordText.ParseColor(Get<W.Shading>()?.Fill?.Value);
            }
            set
            {
                if (Enum.TryParse(value.Name, true, out W.HighlightColorValues named))
                    Set(new W.Highlight { Val = named });
                else
                    Set(new W.Shading { Val = W.ShadingPatternValues.Clear, Color = "auto", Fill = WordText.ColorHex(value) });
            }
        }

        public UnderlineStyle UnderlineStyle
        {
            get
            {
                var underline = Get<W.Underline>()?.Val;
                // Any underline other than none, such as double or dotted, reads as Single in this
                // stub, unlike Spire.Doc, whose UnderlineStyle also names the other kinds of
                // underline.
                return underline == null || underline.Value == W.UnderlineValues.None ? UnderlineStyle.None : UnderlineStyle.Single;
            }
            set
            {
                Set(new W.Underline { Val = value == UnderlineStyle.Single ? W.UnderlineValues.Single : W.UnderlineValues.None });
            }
        }
    }

    /// <summary>
    /// The paragraph formatting of a paragraph or style.
    /// </summary>
    public class ParagraphFormat
    {
        private readonly Func<OpenXmlCompositeElement> _properties;

        internal ParagraphFormat(Func<OpenXmlCompositeElement> properties)
        {
            _properties = properties;
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                var justification = _properties().GetFirstChild<W.Justification>()?.Val;
                if (justification == null)
                    return HorizontalAlignment.Left;
                switch (justification.Value)
                {
                    case W.JustificationValues.Center: return HorizontalAlignment.Center;
                    case W.JustificationValues.Right:
                    case W.JustificationValues.End: return HorizontalAlignment.Right;
                    // Justified and distributed text reads as Left here, because this stub's
                    // alignment has only Left, Center and Right; Spire.Doc also has Justify and
                    // Distribute.
                    default: return HorizontalAlignment.Left;
                }
            }
            set
            {
                var justification = value == HorizontalAlignment.Center ? W.JustificationValues.Center
                    : value == HorizontalAlignment.Right ? W.JustificationValues.Right : W.JustificationValues.Left;
                WordText.SetChild(_properties(), new W.Justification { Val = justification }, WordText.ParagraphPropertiesOrder);
            }
        }
    }
}
