// Spire.Doc replacement (stubs/Spire.Doc): tables. Table wraps a w:tbl, TableRow a w:tr, TableCell
// a w:tc (a Body of paragraphs and tables); ITable is what table collections hand out; the row and
// cell collections are live views over the OpenXml elements.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Spire.Doc.Documents;
using Spire.Doc.Interface;
using Spire.Doc.Tables;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc.Interface
{
    /// <summary>
    /// A table as the table collections hand it out.
    /// </summary>
    public interface ITable
    {
        RowCollection Rows { get; }

        TableCell this[int row, int column] { get; }

        int Replace(string matchString, string newValue, bool caseSensitive, bool wholeWord);
    }
}

namespace Spire.Doc
{
    /// <summary>
    /// A table (w:tbl).
    /// </summary>
    public class Table : DocumentObject, ITable
    {
        internal Table(Document document, W.Table element) : base(document)
        {
            Element = element;
        }

        internal W.Table Element { get; }

        public RowCollection Rows
        {
            get { return new RowCollection(Document, Element); }
        }

        public TableCell this[int row, int column]
        {
            get { return Rows[row].Cells[column]; }
        }

        /// <summary>
        /// Adds a row after the last one, with the last row's row and cell formatting and no
        /// paragraphs in its cells.
        /// </summary>
        public TableRow AddRow()
        {
            return AddRow(true);
        }

        /// <summary>
        /// Adds a row after the last one with as many cells as the last row. With isCopyFormat the
        /// row and cell formatting of the last row is copied. The new cells hold no paragraphs.
        /// </summary>
        public TableRow AddRow(bool isCopyFormat)
        {
            var last = Element.Elements<W.TableRow>().LastOrDefault();
            W.TableRow row;
            if (last == null)
            {
                row = new W.TableRow();
            }
            else if (isCopyFormat)
            {
                row = (W.TableRow)last.CloneNode(true);
                foreach (var cell in row.Elements<W.TableCell>())
                    foreach (var child in cell.ChildElements.Where(x => !(x is W.TableCellProperties)).ToList())
                        child.Remove();
            }
            else
            {
                row = new W.TableRow(last.Elements<W.TableCell>().Select(x => new W.TableCell()));
            }
            if (last == null)
                Element.AppendChild(row);
            else
                last.InsertAfterSelf(row);
            return new TableRow(Document, row);
        }

        /// <summary>
        /// A deep copy of the table, not yet placed in the document.
        /// </summary>
        public Table Clone()
        {
            return new Table(Document, (W.Table)Element.CloneNode(true));
        }

        /// <summary>
        /// Replaces text within this table only.
        /// </summary>
        public int Replace(string matchString, string newValue, bool caseSensitive, bool wholeWord)
        {
            return Replace(WordText.MakeRegex(matchString, caseSensitive, wholeWord), newValue);
        }

        public int Replace(Regex pattern, string replace)
        {
            if (pattern == null)
                return 0;
            return Element.Descendants<W.Paragraph>().ToList().Sum(x => WordText.Replace(x, pattern, replace));
        }
    }

    /// <summary>
    /// A table row (w:tr).
    /// </summary>
    public class TableRow : DocumentObject
    {
        internal TableRow(Document document, W.TableRow element) : base(document)
        {
            Element = element;
        }

        internal W.TableRow Element { get; }

        public CellCollection Cells
        {
            get { return new CellCollection(Document, Element); }
        }

        /// <summary>
        /// The row height in points (at least this high), 0 when not set.
        /// </summary>
        public float Height
        {
            get
            {
                var height = Element.TableRowProperties?.GetFirstChild<W.TableRowHeight>();
                return height?.Val == null ? 0f : height.Val.Value / 20f;
            }
            set
            {
                var properties = Element.TableRowProperties;
                if (properties == null)
                {
                    properties = new W.TableRowProperties();
                    var firstCell = Element.GetFirstChild<W.TableCell>();
                    if (firstCell != null)
                        firstCell.InsertBeforeSelf(properties);
                    else
                        Element.AppendChild(properties);
                }
                properties.RemoveAllChildren<W.TableRowHeight>();
                properties.AppendChild(new W.TableRowHeight { Val = (uint)System.Math.Round(value * 20f) });
            }
        }
    }

    /// <summary>
    /// A table cell (w:tc): a body of paragraphs and tables.
    /// </summary>
    public class TableCell : Body
    {
        internal TableCell(Document document, W.TableCell element) : base(document, element)
        {
        }
    }
}

namespace Spire.Doc.Tables
{
    /// <summary>
    /// The rows of a table, in order.
    /// </summary>
    public class RowCollection
    {
        private readonly Document _document;
        private readonly W.Table _table;

        internal RowCollection(Document document, W.Table table)
        {
            _document = document;
            _table = table;
        }

        private List<W.TableRow> Items
        {
            get { return _table.Elements<W.TableRow>().ToList(); }
        }

        public TableRow this[int index]
        {
            get { return new TableRow(_document, Items[index]); }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public void RemoveAt(int index)
        {
            Items[index].Remove();
        }
    }

    /// <summary>
    /// The cells of a row, in order.
    /// </summary>
    public class CellCollection
    {
        private readonly Document _document;
        private readonly W.TableRow _row;

        internal CellCollection(Document document, W.TableRow row)
        {
            _document = document;
            _row = row;
        }

        private List<W.TableCell> Items
        {
            get { return _row.Elements<W.TableCell>().ToList(); }
        }

        public TableCell this[int index]
        {
            get { return new TableCell(_document, Items[index]); }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public void RemoveAt(int index)
        {
            Items[index].Remove();
        }
    }
}
