// Stand-in for Microsoft.Office.Interop.Excel (Excel can't be had here): a sheet held in memory as its
// non-empty cells, merged areas and row heights.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        private Dictionary<(int Row, int Column), Cell> _cells = new Dictionary<(int Row, int Column), Cell>();
        private readonly List<Range> _merges = new List<Range>();
        private Dictionary<int, double> _rowHeights = new Dictionary<int, double>();

        public string Name { get; set; }

        /// <summary>
        /// One cell; row and column are 1-based.
        /// </summary>
        public Range Cells(int row, int column)
        {
            // Row and column are not checked: 0 or a negative index still gives a Range, unlike
            // Excel, which raises an error for a cell outside the sheet.
            return new Range(this, row, column, row, column);
        }

        /// <summary>
        /// The rectangle between two corner cells, in either order.
        /// </summary>
        public Range Range(int row1, int column1, int row2, int column2)
        {
            return new Range(this, row1, column1, row2, column2);
        }

        internal Cell Cell(int row, int column)
        {
            Cell cell;
            if (!_cells.TryGetValue((row, column), out cell))
            {
                cell = new Cell();
                _cells.Add((row, column), cell);
            }
            return cell;
        }

        internal Cell Find(int row, int column)
        {
            Cell cell;
            return _cells.TryGetValue((row, column), out cell) ? cell : null;
        }

        internal double? RowHeight(int row)
        {
            double height;
            return _rowHeights.TryGetValue(row, out height) ? height : (double?)null;
        }

        /// <summary>
        /// Sets a row's height in points; null lets the row fit its text.
        /// </summary>
        internal void SetRowHeight(int row, double? height)
        {
            if (height.HasValue)
            {
                _rowHeights[row] = height.Value;
            }
            else
            {
                _rowHeights.Remove(row);
            }
        }

        /// <summary>
        /// Merges the area; a merged area it overlaps becomes part of it.
        /// </summary>
        internal void Merge(Range area)
        {
            var merged = area;
            Range overlapping;
            while ((overlapping = _merges.FirstOrDefault(m => m.Intersects(merged))) != null)
            {
                _merges.Remove(overlapping);
                merged = new Range(this, Math.Min(merged.Row, overlapping.Row), Math.Min(merged.Column, overlapping.Column),
                    Math.Max(merged.LastRow, overlapping.LastRow), Math.Max(merged.LastColumn, overlapping.LastColumn));
            }
            // Only the area is recorded; the cells the area covers keep their values, unlike
            // Excel, which keeps only the top-left cell's value when it merges.
            _merges.Add(merged);
        }

        /// <summary>
        /// Inserts <paramref name="count"/> whole rows at <paramref name="row"/>: everything from that row
        /// down moves down, a merged area that spans the row grows, and the new rows take the height of
        /// the row pushed down and, over the given columns, its cells' format.
        /// </summary>
        internal void InsertRows(int row, int count, int column1, int column2)
        {
            // Every cell from the row down moves, whatever its column, unlike Excel, where
            // inserting at a range that does not span whole rows shifts only the cells inside that
            // range.
            _cells = _cells.ToDictionary(c => c.Key.Row >= row ? (c.Key.Row + count, c.Key.Column) : c.Key, c => c.Value);
            _rowHeights = _rowHeights.ToDictionary(h => h.Key >= row ? h.Key + count : h.Key, h => h.Value);
            for (var i = 0; i < _merges.Count; i++)
            {
                var m = _merges[i];
                if (m.Row >= row)
                {
                    _merges[i] = new Range(this, m.Row + count, m.Column, m.LastRow + count, m.LastColumn);
                }
                else if (m.LastRow >= row)
                {
                    _merges[i] = new Range(this, m.Row, m.Column, m.LastRow + count, m.LastColumn);
                }
            }
            // The new rows copy the format of the row below them, unlike Excel, whose default is
            // to copy the format of the row above.
            var template = row + count;
            for (var r = row; r < template; r++)
            {
                SetRowHeight(r, RowHeight(template));
                for (var c = column1; c <= column2; c++)
                {
                    Cell format;
                    if (_cells.TryGetValue((template, c), out format))
                    {
                        _cells[(r, c)] = format.CopyFormat();
                    }
                }
            }
        }

        /// <summary>
        /// The sheet as an HTML table: a heading row of column names in the application's reference
        /// style, then one row per sheet row headed by its number. Each cell is a td with id
        /// "R{row}C{column}"; a merged area is its top-left cell with colspan/rowspan.
        /// </summary>
        internal void WriteHtml(StringBuilder html, XlReferenceStyle style)
        {
            var lastRow = _cells.Keys.Select(k => k.Row).Concat(_merges.Select(m => m.LastRow)).Concat(_rowHeights.Keys).DefaultIfEmpty(0).Max();
            var lastColumn = _cells.Keys.Select(k => k.Column).Concat(_merges.Select(m => m.LastColumn)).DefaultIfEmpty(0).Max();
            var covered = new HashSet<(int, int)>();
            var mergeAt = new Dictionary<(int, int), Range>();
            foreach (var m in _merges)
            {
                mergeAt[(m.Row, m.Column)] = m;
                for (var r = m.Row; r <= m.LastRow; r++)
                {
                    for (var c = m.Column; c <= m.LastColumn; c++)
                    {
                        if (r != m.Row || c != m.Column)
                        {
                            covered.Add((r, c));
                        }
                    }
                }
            }

            html.AppendLine("<h2>" + Html(Name) + "</h2>");
            html.AppendLine("<table>");
            html.Append("<tr><th></th>");
            for (var c = 1; c <= lastColumn; c++)
            {
                html.Append("<th>" + (style == XlReferenceStyle.xlR1C1 ? c.ToString() : ColumnLetters(c)) + "</th>");
            }
            html.AppendLine("</tr>");
            for (var r = 1; r <= lastRow; r++)
            {
                var height = RowHeight(r);
                html.Append(height.HasValue ? "<tr style=\"height:" + height.Value.ToString(CultureInfo.InvariantCulture) + "pt\">" : "<tr>");
                html.Append("<th>" + r + "</th>");
                for (var c = 1; c <= lastColumn; c++)
                {
                    if (covered.Contains((r, c)))
                    {
                        continue;
                    }
                    html.Append("<td id=\"R" + r + "C" + c + "\"");
                    Range merge;
                    if (mergeAt.TryGetValue((r, c), out merge))
                    {
                        html.Append(" colspan=\"" + (merge.LastColumn - merge.Column + 1) + "\" rowspan=\"" + (merge.LastRow - merge.Row + 1) + "\"");
                    }
                    Cell cell;
                    if (_cells.TryGetValue((r, c), out cell))
                    {
                        var css = cell.Css();
                        if (css.Length > 0)
                        {
                            html.Append(" style=\"" + css + "\"");
                        }
                        html.Append(">" + Html(Convert.ToString(cell.Value, CultureInfo.CurrentCulture)).Replace("\n", "<br>"));
                    }
                    else
                    {
                        html.Append(">");
                    }
                    html.Append("</td>");
                }
                html.AppendLine("</tr>");
            }
            html.AppendLine("</table>");
        }

        /// <summary>
        /// The text with the characters that HTML reserves escaped; other characters stay as they are.
        /// </summary>
        internal static string Html(string text)
        {
            return (text ?? string.Empty).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }

        private static string ColumnLetters(int column)
        {
            var letters = string.Empty;
            for (; column > 0; column = (column - 1) / 26)
            {
                letters = (char)('A' + (column - 1) % 26) + letters;
            }
            return letters;
        }
    }

    /// <summary>
    /// A cell's value and format.
    /// </summary>
    internal class Cell
    {
        public object Value;
        public bool Bold;
        public double Size;
        public XlHAlign HorizontalAlignment = XlHAlign.xlHAlignGeneral;
        public XlVAlign VerticalAlignment = XlVAlign.xlVAlignBottom;
        public bool WrapText;
        public Color? Fill;
        public bool BorderTop;
        public bool BorderBottom;
        public bool BorderLeft;
        public bool BorderRight;

        public Cell CopyFormat()
        {
            var copy = (Cell)MemberwiseClone();
            copy.Value = null;
            return copy;
        }

        public string Css()
        {
            var css = new StringBuilder();
            if (Bold)
            {
                css.Append("font-weight:bold;");
            }
            if (Size > 0)
            {
                css.Append("font-size:" + Size.ToString(CultureInfo.InvariantCulture) + "pt;");
            }
            switch (HorizontalAlignment)
            {
                case XlHAlign.xlHAlignLeft:
                    css.Append("text-align:left;");
                    break;
                case XlHAlign.xlHAlignCenter:
                    css.Append("text-align:center;");
                    break;
                case XlHAlign.xlHAlignRight:
                    css.Append("text-align:right;");
                    break;
            }
            switch (VerticalAlignment)
            {
                case XlVAlign.xlVAlignTop:
                    css.Append("vertical-align:top;");
                    break;
                case XlVAlign.xlVAlignCenter:
                    css.Append("vertical-align:middle;");
                    break;
            }
            if (WrapText)
            {
                css.Append("white-space:pre-wrap;");
            }
            if (Fill.HasValue)
            {
                css.Append("background:" + ColorTranslator.ToHtml(Fill.Value) + ";");
            }
            if (BorderTop)
            {
                css.Append("border-top:1px solid #000;");
            }
            if (BorderBottom)
            {
                css.Append("border-bottom:1px solid #000;");
            }
            if (BorderLeft)
            {
                css.Append("border-left:1px solid #000;");
            }
            if (BorderRight)
            {
                css.Append("border-right:1px solid #000;");
            }
            return css.ToString();
        }
    }
}
