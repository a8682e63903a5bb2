// Stand-in for Telerik document processing's fixed-document model and editors: a document of
// pages, an editor that flows tables over pages inside the section margins, and a content editor
// that draws blocks and tables at a position on one page. Each page keeps its drawing as a list of
// steps that PdfFormatProvider replays onto PDFsharp pages.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using Telerik.Documents.Core.Fonts;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Fixed.Model.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Resources;

namespace Telerik.Windows.Documents.Fixed.Model
{
    public class RadFixedDocument
    {
        internal readonly List<RadFixedPage> PageList = new List<RadFixedPage>();

        public IReadOnlyList<RadFixedPage> Pages => PageList;
    }

    public class RadFixedPage
    {
        // US Letter, 8.5 x 11 inches.
        internal const double Width = 816, Height = 1056;
        internal readonly List<Action<XGraphics>> Content = new List<Action<XGraphics>>();
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Editing
{
    public class SectionProperties
    {
        public Thickness PageMargins { get; set; }
    }

    // Lays content out as it is inserted; pages exist as soon as InsertTable returns.
    public class RadFixedDocumentEditor : IDisposable
    {
        private RadFixedPage page;
        private double y;

        public RadFixedDocumentEditor(RadFixedDocument document)
        {
            Document = document;
        }

        public RadFixedDocument Document { get; }
        public SectionProperties SectionProperties { get; } = new SectionProperties();

        // Rows are kept whole: a row that does not fit above the bottom margin starts a new page.
        public void InsertTable(Table table)
        {
            Thickness m = SectionProperties.PageMargins;
            TableLayout layout = TableLayout.Create(table, RadFixedPage.Width - m.Left - m.Right);
            if (page == null)
            {
                NewPage();
            }
            var part = new List<TableLayout.RowBox>();
            double top = y;
            foreach (TableLayout.RowBox row in layout.Rows)
            {
                if (y + row.Height > RadFixedPage.Height - m.Bottom && y > m.Top)
                {
                    Place(layout, part, top);
                    NewPage();
                    part = new List<TableLayout.RowBox>();
                    top = y;
                }
                part.Add(row);
                y += row.Height;
            }
            Place(layout, part, top);
        }

        public void Dispose()
        {
        }

        private void Place(TableLayout layout, List<TableLayout.RowBox> rows, double top)
        {
            double left = SectionProperties.PageMargins.Left;
            if (rows.Count > 0)
            {
                page.Content.Add(g => layout.Draw(g, left, top, rows));
            }
        }

        private void NewPage()
        {
            page = new RadFixedPage();
            Document.PageList.Add(page);
            y = SectionProperties.PageMargins.Top;
        }
    }

    public class MatrixPosition
    {
        internal double X, Y, Angle;

        public void Translate(double offsetX, double offsetY)
        {
            X += offsetX;
            Y += offsetY;
        }

        // Degrees, turning about the translated origin; negative turns anticlockwise.
        public void Rotate(double angle)
        {
            Angle += angle;
        }
    }

    public class FixedContentEditor
    {
        private readonly RadFixedPage page;

        public FixedContentEditor(RadFixedPage page)
        {
            this.page = page;
        }

        public MatrixPosition Position { get; } = new MatrixPosition();

        public void DrawTable(Table table)
        {
            double room = RadFixedPage.Width - Position.X;
            TableLayout layout = TableLayout.Create(table, room > 0 ? room : RadFixedPage.Width);
            Draw(g => layout.Draw(g, 0, 0, layout.Rows));
        }

        public void DrawBlock(Block block)
        {
            BlockLayout layout = BlockLayout.Create(block, double.PositiveInfinity);
            Draw(g => layout.Draw(g, 0, 0, layout.Width));
        }

        public void DrawText(string text)
        {
            var block = new Block();
            block.InsertText(text);
            DrawBlock(block);
        }

        private void Draw(Action<XGraphics> draw)
        {
            double x = Position.X, y = Position.Y, angle = Position.Angle;
            page.Content.Add(g =>
            {
                g.TranslateTransform(x, y);
                g.RotateTransform(angle);
                draw(g);
            });
        }
    }

    public class TextProperties
    {
        public double FontSize { get; set; } = 12;
        public FontBase Font { get; set; } = FontsRepository.Helvetica;
    }

    public class GraphicProperties
    {
        // The colour text is filled with.
        public RgbColor FillColor { get; set; } = new RgbColor(0, 0, 0);
    }

    // One run of text, one image or one line break, with the font and colour current when it was
    // inserted.
    internal sealed class Piece
    {
        internal string Text;
        internal XFont Font;
        internal XColor Color;
        internal XImage Image;
        internal double Width, Height;
    }

    public class Block
    {
        internal readonly List<Piece> Pieces = new List<Piece>();

        public TextProperties TextProperties { get; } = new TextProperties();
        public GraphicProperties GraphicProperties { get; } = new GraphicProperties();
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }

        public void InsertText(string text)
        {
            Add(text, TextProperties.Font.Family, false);
        }

        public void InsertText(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, string text)
        {
            Add(text, fontFamily.Name, fontWeight.IsBold);
        }

        public void InsertImage(ImageSource source, Size size)
        {
            Pieces.Add(new Piece { Image = source.Image, Width = size.Width, Height = size.Height });
        }

        public void InsertLineBreak()
        {
            Pieces.Add(new Piece { Font = PdfFonts.Get(TextProperties.Font.Family, TextProperties.FontSize, false) });
        }

        // The size the block takes when no line is wrapped.
        public Size Measure()
        {
            BlockLayout layout = BlockLayout.Create(this, double.PositiveInfinity);
            return new Size(layout.Width, layout.Height);
        }

        private void Add(string text, string family, bool bold)
        {
            Pieces.Add(new Piece
            {
                Text = text ?? "",
                Font = PdfFonts.Get(family, TextProperties.FontSize, bold),
                Color = GraphicProperties.FillColor.Color
            });
        }
    }

    // A single solid black line one unit wide.
    public class Border
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Editing.Tables
{
    // The same border on all four outer sides of the table; null draws none.
    public class TableBorders
    {
        internal readonly Border All;

        public TableBorders(Border all)
        {
            All = all;
        }
    }

    // A side given as null draws no line there.
    public class TableCellBorders
    {
        internal readonly Border Left, Top, Right, Bottom;

        public TableCellBorders(Border all) : this(all, all, all, all)
        {
        }

        public TableCellBorders(Border left, Border top, Border right, Border bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    // What a cell uses where it sets nothing of its own.
    public class TableCellProperties
    {
        public Thickness? Padding { get; set; }
        public TableCellBorders Borders { get; set; }
        public RgbColor Background { get; set; }
    }

    public class BlockCollection
    {
        internal readonly List<Block> Items = new List<Block>();

        public Block AddBlock()
        {
            var block = new Block();
            Items.Add(block);
            return block;
        }
    }

    public class TableCellCollection
    {
        internal readonly List<TableCell> Items = new List<TableCell>();

        public TableCell AddTableCell()
        {
            var cell = new TableCell();
            Items.Add(cell);
            return cell;
        }
    }

    public class TableRowCollection
    {
        internal readonly List<TableRow> Items = new List<TableRow>();

        public TableRow AddTableRow()
        {
            var row = new TableRow();
            Items.Add(row);
            return row;
        }
    }

    public class TableCell
    {
        public BlockCollection Blocks { get; } = new BlockCollection();
        public TableCellBorders Borders { get; set; }
        public Thickness? Padding { get; set; }
        public int ColumnSpan { get; set; } = 1;
        // The whole cell width, padding included; unset or 0 means the width of the content.
        public double? PreferredWidth { get; set; }
    }

    public class TableRow
    {
        public TableCellCollection Cells { get; } = new TableCellCollection();
    }

    public class Table
    {
        public TableRowCollection Rows { get; } = new TableRowCollection();
        public TableBorders Borders { get; set; }
        public TableLayoutType LayoutType { get; set; }
        public TableCellProperties DefaultCellProperties { get; } = new TableCellProperties();

        // The size the table takes when given at most the width of availableSize.
        public Size Measure(Size availableSize)
        {
            TableLayout layout = TableLayout.Create(this, availableSize.Width);
            return new Size(layout.Width, layout.Height);
        }
    }
}
