// Stand-in for Microsoft.Office.Interop.Excel (Excel can't be had here): a rectangle of cells of a sheet
// and the formats set through it.
using System;
using System.Drawing;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign
    {
        xlHAlignGeneral = 1,
        xlHAlignCenter = -4108,
        xlHAlignLeft = -4131,
        xlHAlignRight = -4152
    }

    public enum XlVAlign
    {
        xlVAlignBottom = -4107,
        xlVAlignCenter = -4108,
        xlVAlignTop = -4160
    }

    public class Range
    {
        private readonly Worksheet _sheet;

        internal Range(Worksheet sheet, int row1, int column1, int row2, int column2)
        {
            _sheet = sheet;
            Row = Math.Min(row1, row2);
            LastRow = Math.Max(row1, row2);
            Column = Math.Min(column1, column2);
            LastColumn = Math.Max(column1, column2);
        }

        public int Row { get; }

        public int Column { get; }

        public int LastRow { get; }

        public int LastColumn { get; }

        /// <summary>
        /// The top-left cell's value. Setting a two-dimensional array writes it from the top-left cell
        /// as far as both the array and the range reach (a null element empties its cell); setting
        /// anything else writes it into every cell.
        /// </summary>
        public object Value
        {
            get { return _sheet.Find(Row, Column)?.Value; }
            set
            {
                var values = value as object[,];
                if (values == null)
                {
                    Each(cell => cell.Value = value);
                    return;
                }
                var rows = Math.Min(LastRow - Row + 1, values.GetLength(0));
                var columns = Math.Min(LastColumn - Column + 1, values.GetLength(1));
                for (var r = 0; r < rows; r++)
                {
                    for (var c = 0; c < columns; c++)
                    {
                        _sheet.Cell(Row + r, Column + c).Value = values[r, c];
                    }
                }
            }
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        public Interior Interior
        {
            get { return new Interior(this); }
        }

        public XlHAlign HorizontalAlignment
        {
            set { Each(cell => cell.HorizontalAlignment = value); }
        }

        public XlVAlign VerticalAlignment
        {
            set { Each(cell => cell.VerticalAlignment = value); }
        }

        public bool WrapText
        {
            set { Each(cell => cell.WrapText = value); }
        }

        /// <summary>
        /// The height in points of every row of the range.
        /// </summary>
        public double RowHeight
        {
            set
            {
                for (var r = Row; r <= LastRow; r++)
                {
                    _sheet.SetRowHeight(r, value);
                }
            }
        }

        public void Merge()
        {
            if (LastRow > Row || LastColumn > Column)
            {
                _sheet.Merge(this);
            }
        }

        /// <summary>
        /// Inserts as many whole rows as the range has at its first row, pushing the rows below down;
        /// the new cells over the range's columns take the format of the row pushed down.
        /// </summary>
        public void Insert()
        {
            _sheet.InsertRows(Row, LastRow - Row + 1, Column, LastColumn);
        }

        /// <summary>
        /// Draws a thin line around the range.
        /// </summary>
        public void BorderAround()
        {
            for (var c = Column; c <= LastColumn; c++)
            {
                _sheet.Cell(Row, c).BorderTop = true;
                _sheet.Cell(LastRow, c).BorderBottom = true;
            }
            for (var r = Row; r <= LastRow; r++)
            {
                _sheet.Cell(r, Column).BorderLeft = true;
                _sheet.Cell(r, LastColumn).BorderRight = true;
            }
        }

        /// <summary>
        /// Draws a thin line around every cell of the range.
        /// </summary>
        public void BorderGrid()
        {
            Each(cell => cell.BorderTop = cell.BorderBottom = cell.BorderLeft = cell.BorderRight = true);
        }

        /// <summary>
        /// Lets the rows of the range take the height of their text.
        /// </summary>
        public void AutoFitRows()
        {
            for (var r = Row; r <= LastRow; r++)
            {
                _sheet.SetRowHeight(r, null);
            }
        }

        /// <summary>
        /// Widens the columns to the text of the range's cells, so their text is no longer wrapped.
        /// </summary>
        public void AutoFitColumns()
        {
            WrapText = false;
        }

        internal bool Intersects(Range other)
        {
            return Row <= other.LastRow && other.Row <= LastRow && Column <= other.LastColumn && other.Column <= LastColumn;
        }

        internal void Each(Action<Cell> action)
        {
            for (var r = Row; r <= LastRow; r++)
            {
                for (var c = Column; c <= LastColumn; c++)
                {
                    action(_sheet.Cell(r, c));
                }
            }
        }
    }

    public class Font
    {
        private readonly Range _range;

        internal Font(Range range)
        {
            _range = range;
        }

        public bool Bold
        {
            set { _range.Each(cell => cell.Bold = value); }
        }

        /// <summary>
        /// The size in points.
        /// </summary>
        public double Size
        {
            set { _range.Each(cell => cell.Size = value); }
        }
    }

    public class Interior
    {
        private readonly Range _range;

        internal Interior(Range range)
        {
            _range = range;
        }

        public Color Color
        {
            set { _range.Each(cell => cell.Fill = value); }
        }
    }
}
