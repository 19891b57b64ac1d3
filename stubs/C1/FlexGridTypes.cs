// Stand-in for the ComponentOne WinForms grid's helper types (own code written from the callers):
// rows, columns, cell styles, cell ranges, event arguments and enums, with only the members the launcher uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    public enum AllowDraggingEnum { None, Rows }
    public enum BorderDirEnum { Both, Horizontal, Vertical }
    public enum BorderStyleEnum { Flat, Double }
    [Flags] public enum DrawCellFlags { Border = 1 }
    public enum DrawModeEnum { Normal, OwnerDraw }
    public enum FocusRectEnum { Solid }
    public enum ImageAlignEnum { LeftCenter, CenterCenter }
    public enum TextAlignEnum { LeftCenter, CenterCenter }
    public enum SelectionModeEnum { Default, ListBox }

    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class RowColEventArgs : EventArgs
    {
        internal RowColEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }

    /// <summary>Raised for each visible cell in OwnerDraw mode; when Handled stays false the grid draws the cell itself.</summary>
    public class OwnerDrawCellEventArgs : EventArgs
    {
        private readonly C1FlexGrid grid;

        internal OwnerDrawCellEventArgs(C1FlexGrid grid, Graphics g, int row, int col, Rectangle bounds, string text)
        {
            this.grid = grid;
            Graphics = g;
            Row = row;
            Col = col;
            Bounds = bounds;
            Text = text;
        }

        public int Row { get; }
        public int Col { get; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public string Text { get; }
        public bool Handled { get; set; }

        /// <summary>
        /// Only the Border flag exists here, and it only draws the grid lines. In C1FlexGrid,
        /// DrawCellFlags also has Background and Content flags, so DrawCell can paint the whole
        /// cell.
        /// </summary>
        public void DrawCell(DrawCellFlags flags)
        {
            if ((flags & DrawCellFlags.Border) != 0)
                grid.DrawGridLines(Graphics, Bounds);
        }
    }

    public class CellBorder
    {
        public Color Color { get; set; } = Color.LightGray;
        public BorderDirEnum Direction { get; set; } = BorderDirEnum.Both;
        public BorderStyleEnum Style { get; set; } = BorderStyleEnum.Flat;
        public int Width { get; set; } = 1;
    }

    /// <summary>A cell style; a property left unset falls back to the column's style, then to Styles.Normal.</summary>
    public class CellStyle
    {
        internal Color? backColor;
        internal Color? foreColor;
        internal Image backgroundImage;
        internal ImageAlignEnum? backgroundImageLayout;
        internal TextAlignEnum? textAlign;
        internal ImageAlignEnum? imageAlign;

        internal CellStyle() { }

        public CellBorder Border { get; } = new CellBorder();
        public Color BackColor { get { return backColor ?? Color.Empty; } set { backColor = value; } }
        public Image BackgroundImage { get { return backgroundImage; } set { backgroundImage = value; } }
        public ImageAlignEnum BackgroundImageLayout { get { return backgroundImageLayout ?? ImageAlignEnum.LeftCenter; } set { backgroundImageLayout = value; } }
        public TextAlignEnum TextAlign { get { return textAlign ?? TextAlignEnum.LeftCenter; } set { textAlign = value; } }
        public ImageAlignEnum ImageAlign { get { return imageAlign ?? ImageAlignEnum.LeftCenter; } set { imageAlign = value; } }
        /// <summary>typeof(bool) shows the cell as a check box that a click toggles.</summary>
        public Type DataType { get; set; }
    }

    public class CellStyleCollection
    {
        private readonly Dictionary<string, CellStyle> styles = new Dictionary<string, CellStyle>();

        internal CellStyleCollection()
        {
            Normal = Add("Normal");
            Normal.BackColor = SystemColors.Window;
            Normal.foreColor = SystemColors.WindowText;
            Normal.TextAlign = TextAlignEnum.LeftCenter;
            Normal.ImageAlign = ImageAlignEnum.LeftCenter;
            Normal.BackgroundImageLayout = ImageAlignEnum.LeftCenter;
            Focus = Add("Focus");
            Focus.Border.Color = SystemColors.Highlight;
            Highlight = Add("Highlight");
            Highlight.BackColor = SystemColors.Highlight;
        }

        public CellStyle Normal { get; }
        public CellStyle Focus { get; }
        public CellStyle Highlight { get; }

        /// <summary>Returns the style of that name, creating it the first time.</summary>
        public CellStyle Add(string name)
        {
            CellStyle s;
            if (!styles.TryGetValue(name, out s))
            {
                s = new CellStyle();
                styles[name] = s;
            }
            return s;
        }

        public CellStyle this[string name] { get { return styles[name]; } }
    }

    public class Row
    {
        private readonly C1FlexGrid grid;
        private int height = -1;
        internal object[] data;
        internal CellStyle[] styles;
        internal Image[] images;

        internal Row(C1FlexGrid grid, int index, int cols)
        {
            this.grid = grid;
            Index = index;
            Resize(cols);
        }

        internal void Resize(int cols)
        {
            Array.Resize(ref data, cols);
            Array.Resize(ref styles, cols);
            Array.Resize(ref images, cols);
        }

        public int Index { get; }

        /// <summary>True for the rows of the current selection (the clicked row in ListBox mode).</summary>
        public bool Selected { get { return grid.IsRowSelected(Index); } }

        public int Height
        {
            get { return height >= 0 ? height : grid.Rows.DefaultSize; }
            set
            {
                if (height == value) return;
                height = value;
                grid.Invalidate();
            }
        }
    }

    public class RowCollection : IEnumerable
    {
        private readonly C1FlexGrid grid;
        internal readonly List<Row> list = new List<Row>();
        private int defaultSize = 18;
        private int fixedRows = 1;

        internal RowCollection(C1FlexGrid grid) { this.grid = grid; }

        public int Count
        {
            get { return list.Count; }
            set
            {
                if (value < 0) value = 0;
                if (value == list.Count) return;
                if (value < list.Count) list.RemoveRange(value, list.Count - value);
                while (list.Count < value) list.Add(new Row(grid, list.Count, grid.Cols.Count));
                grid.OnLayoutChanged();
            }
        }

        public int Fixed { get { return fixedRows; } set { fixedRows = value; grid.OnLayoutChanged(); } }
        public int DefaultSize { get { return defaultSize; } set { defaultSize = value; grid.Invalidate(); } }
        public Row this[int index] { get { return list[index]; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class Column
    {
        private readonly C1FlexGrid grid;
        private int width = 64;
        private bool visible = true;
        private CellStyle style;

        internal Column(C1FlexGrid grid) { this.grid = grid; }

        public int Width { get { return width; } set { width = value; grid.Invalidate(); } }
        public bool Visible { get { return visible; } set { visible = value; grid.Invalidate(); } }
        /// <summary>The column's own style, or null when it has none.</summary>
        public CellStyle Style { get { return style; } }
        /// <summary>The column's own style, created when it has none.</summary>
        public CellStyle StyleNew { get { grid.Invalidate(); return style ?? (style = new CellStyle()); } }
    }

    /// <summary>
    /// Fixed is always 1 in this stub and cannot be set. In C1FlexGrid, Cols.Fixed is a public
    /// read/write property, like Rows.Fixed.
    /// </summary>
    public class ColumnCollection
    {
        private readonly C1FlexGrid grid;
        internal readonly List<Column> list = new List<Column>();

        internal ColumnCollection(C1FlexGrid grid) { this.grid = grid; }

        /// <summary>Column 0 is the fixed row-header column.</summary>
        internal int Fixed { get { return 1; } }

        public int Count
        {
            get { return list.Count; }
            set
            {
                if (value < 0) value = 0;
                if (value == list.Count) return;
                if (value < list.Count) list.RemoveRange(value, list.Count - value);
                while (list.Count < value) list.Add(new Column(grid));
                foreach (Row r in grid.Rows.list) r.Resize(value);
                grid.OnLayoutChanged();
            }
        }

        public Column this[int index] { get { return list[index]; } }
    }

    public class CellRange
    {
        private readonly C1FlexGrid grid;
        private readonly int r1, c1, r2, c2;

        internal CellRange(C1FlexGrid grid, int r1, int c1, int r2, int c2)
        {
            this.grid = grid;
            this.r1 = Math.Min(r1, r2); this.r2 = Math.Max(r1, r2);
            this.c1 = Math.Min(c1, c2); this.c2 = Math.Max(c1, c2);
        }

        /// <summary>The first cell's own style (null when none); setting it gives every cell of the range that style.</summary>
        public CellStyle Style
        {
            get { return grid.Rows[r1].styles[c1]; }
            set
            {
                for (int r = r1; r <= r2; r++)
                    for (int c = c1; c <= c2; c++)
                        grid.SetCellStyle(r, c, value);
            }
        }

        /// <summary>The first cell's own style, created (and given to the whole range) when it has none.</summary>
        public CellStyle StyleNew
        {
            get
            {
                CellStyle s = Style;
                if (s == null) Style = s = new CellStyle();
                grid.Invalidate();
                return s;
            }
        }
    }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle }
}
