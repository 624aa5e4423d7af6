// Spire.Doc replacement (stubs/Spire.Doc): internal helpers over DocumentFormat.OpenXml for the
// text of paragraphs (reading, replacing across runs, writing line breaks and tabs) and for
// placing property elements in schema order.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc
{
    internal static class WordText
    {
        internal static readonly string[] RunPropertiesOrder =
        {
            "rStyle", "rFonts", "b", "bCs", "i", "iCs", "caps", "smallCaps", "strike", "dstrike", "outline",
            "shadow", "emboss", "imprint", "noProof", "snapToGrid", "vanish", "webHidden", "color", "spacing",
            "w", "kern", "position", "sz", "szCs", "highlight", "u", "effect", "bdr", "shd", "fitText",
            "vertAlign", "rtl", "cs", "em", "lang", "eastAsianLayout", "specVanish", "oMath"
        };

        internal static readonly string[] ParagraphPropertiesOrder =
        {
            "pStyle", "keepNext", "keepLines", "pageBreakBefore", "framePr", "widowControl", "numPr",
            "suppressLineNumbers", "pBdr", "shd", "tabs", "suppressAutoHyphens", "kinsoku", "wordWrap",
            "overflowPunct", "topLinePunct", "autoSpaceDE", "autoSpaceDN", "bidi", "adjustRightInd",
            "snapToGrid", "spacing", "ind", "contextualSpacing", "mirrorIndents", "suppressOverlap", "jc",
            "textDirection", "textAlignment", "textboxTightWrap", "outlineLvl", "divId", "cnfStyle", "rPr",
            "sectPr", "pPrChange"
        };

        /// <summary>
        /// Puts child into properties in its schema place, in place of one of the same name.
        /// </summary>
        internal static void SetChild(OpenXmlCompositeElement properties, OpenXmlElement child, string[] order)
        {
            foreach (var old in properties.ChildElements.Where(x => x.LocalName == child.LocalName).ToList())
                old.Remove();
            int rank = Array.IndexOf(order, child.LocalName);
            var next = properties.ChildElements.FirstOrDefault(x => Array.IndexOf(order, x.LocalName) > rank);
            if (next != null)
                next.InsertBeforeSelf(child);
            else
                properties.AppendChild(child);
        }

        internal static W.ParagraphProperties GetProperties(W.Paragraph paragraph)
        {
            return paragraph.ParagraphProperties ?? (paragraph.ParagraphProperties = new W.ParagraphProperties());
        }

        /// <summary>
        /// A copy of the paragraph mark's formatting as run properties, or null.
        /// </summary>
        internal static W.RunProperties MarkRunProperties(W.Paragraph paragraph)
        {
            var mark = paragraph.ParagraphProperties?.ParagraphMarkRunProperties;
            if (mark == null)
                return null;
            var skip = new[] { "ins", "del", "moveFrom", "moveTo", "rPrChange" };
            var properties = new W.RunProperties(mark.ChildElements.Where(x => !skip.Contains(x.LocalName)).Select(x => x.CloneNode(true)));
            return properties.HasChildren ? properties : null;
        }

        /// <summary>
        /// The text an element of a run stands for.
        /// </summary>
        internal static string TextOf(OpenXmlElement element)
        {
            switch (element)
            {
                case W.Text text: return text.Text;
                case W.TabChar _: return "\t";
                case W.Break _:
                case W.CarriageReturn _: return "\v";
                default: return "";
            }
        }

        /// <summary>
        /// The runs of the paragraph itself (not of paragraphs nested in its pictures or boxes).
        /// </summary>
        private static IEnumerable<W.Run> Runs(W.Paragraph paragraph)
        {
            return paragraph.Descendants<W.Run>().Where(x => x.Ancestors<W.Paragraph>().FirstOrDefault() == paragraph);
        }

        private static List<(OpenXmlElement Element, int Start, int Length)> Segments(W.Paragraph paragraph)
        {
            var segments = new List<(OpenXmlElement, int, int)>();
            int position = 0;
            foreach (var run in Runs(paragraph))
            {
                foreach (var child in run.ChildElements)
                {
                    string text = TextOf(child);
                    if (text.Length == 0)
                        continue;
                    segments.Add((child, position, text.Length));
                    position += text.Length;
                }
            }
            return segments;
        }

        internal static string GetText(W.Paragraph paragraph)
        {
            return string.Concat(Runs(paragraph).SelectMany(x => x.ChildElements).Select(TextOf));
        }

        internal static Regex MakeRegex(string matchString, bool caseSensitive, bool wholeWord)
        {
            if (string.IsNullOrEmpty(matchString))
                return null;
            string pattern = Regex.Escape(matchString);
            if (wholeWord && IsWordChar(matchString[0]))
                pattern = @"(?<![\p{L}\p{N}_])" + pattern;
            if (wholeWord && IsWordChar(matchString[matchString.Length - 1]))
                pattern += @"(?![\p{L}\p{N}_])";
            return new Regex(pattern, caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        /// <summary>
        /// Replaces each match of pattern in the paragraph's text, also where a match spans runs:
        /// the replacement goes into the run where the match starts, the rest of the match is cut
        /// from the runs after it. Returns the number of replacements.
        /// </summary>
        internal static int Replace(W.Paragraph paragraph, Regex pattern, string replacement)
        {
            replacement = replacement ?? "";
            var segments = Segments(paragraph);
            if (segments.Count == 0)
                return 0;
            string text = string.Concat(segments.Select(x => TextOf(x.Element)));
            var matches = pattern.Matches(text).Cast<Match>().Where(x => x.Length > 0).ToList();
            if (matches.Count == 0)
                return 0;

            // Right to left, so the offsets of the text before each match stay valid.
            for (int m = matches.Count - 1; m >= 0; m--)
            {
                int start = matches[m].Index;
                int end = start + matches[m].Length;
                bool placed = false;
                foreach (var segment in segments.Where(x => x.Start < end && x.Start + x.Length > start))
                {
                    int from = Math.Max(start, segment.Start) - segment.Start;
                    int to = Math.Min(end, segment.Start + segment.Length) - segment.Start;
                    if (segment.Element is W.Text textElement)
                    {
                        string current = textElement.Text;
                        textElement.Text = current.Substring(0, from) + (placed ? "" : replacement) + current.Substring(to);
                        textElement.Space = SpaceProcessingModeValues.Preserve;
                        placed = true;
                    }
                    else
                    {
                        if (!placed)
                            segment.Element.InsertBeforeSelf(new W.Text(replacement) { Space = SpaceProcessingModeValues.Preserve });
                        placed = true;
                        segment.Element.Remove();
                    }
                }
            }

            // Line breaks and tabs in the new text become w:br and w:tab.
            foreach (var textElement in Runs(paragraph).SelectMany(x => x.Elements<W.Text>()).Where(x => x.Text.IndexOfAny(new[] { '\v', '\r', '\n', '\t' }) >= 0).ToList())
            {
                foreach (var element in MakeContent(textElement.Text))
                    textElement.InsertBeforeSelf(element);
                textElement.Remove();
            }
            return matches.Count;
        }

        /// <summary>
        /// Appends text to a run, with line breaks as w:br and tabs as w:tab.
        /// </summary>
        internal static void AppendText(W.Run run, string text)
        {
            foreach (var element in MakeContent(text ?? ""))
                run.AppendChild(element);
        }

        private static List<OpenXmlElement> MakeContent(string text)
        {
            var result = new List<OpenXmlElement>();
            var current = new StringBuilder();
            text = text.Replace("\r\n", "\v").Replace('\r', '\v').Replace('\n', '\v');
            foreach (char c in text)
            {
                if (c == '\v' || c == '\t')
                {
                    if (current.Length > 0)
                        result.Add(new W.Text(current.ToString()) { Space = SpaceProcessingModeValues.Preserve });
                    current.Clear();
                    result.Add(c == '\t' ? (OpenXmlElement)new W.TabChar() : new W.Break());
                }
                else
                {
                    current.Append(c);
                }
            }
            if (current.Length > 0 || result.Count == 0)
                result.Add(new W.Text(current.ToString()) { Space = SpaceProcessingModeValues.Preserve });
            return result;
        }

        /// <summary>
        /// Word wants every table cell to end with a paragraph; cells left without one (new rows)
        /// get an empty paragraph.
        /// </summary>
        internal static void CompleteCells(OpenXmlElement block)
        {
            var cells = new List<W.TableCell>();
            if (block is W.TableCell self)
                cells.Add(self);
            cells.AddRange(block.Descendants<W.TableCell>());
            foreach (var cell in cells)
            {
                var last = cell.ChildElements.LastOrDefault(x => !(x is W.TableCellProperties));
                if (!(last is W.Paragraph))
                    cell.AppendChild(new W.Paragraph());
            }
        }

        internal static string ColorHex(Color color)
        {
            return color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }

        internal static Color ParseColor(string hex)
        {
            if (hex == null || hex.Length != 6 || !int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int value))
                return Color.Empty;
            return Color.FromArgb((value >> 16) & 0xFF, (value >> 8) & 0xFF, value & 0xFF);
        }
    }
}
