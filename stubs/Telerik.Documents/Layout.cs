// Stand-in for Telerik document processing's layout: wraps block text into lines, sizes table
// columns and rows, and draws both with PDFsharp. Fonts come from files on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;

namespace Telerik.Windows.Documents.Fixed.Model.Editing
{
    internal sealed class BlockLayout
    {
        internal sealed class Line
        {
            internal readonly List<Piece> Items = new List<Piece>();
            internal readonly List<double> Xs = new List<double>();
            internal double Width, Height;

            internal void Add(Piece piece, double width, double height)
            {
                Piece last = Items.Count > 0 ? Items[Items.Count - 1] : null;
                if (piece.Text != null && last != null && last.Text != null && last.Font == piece.Font && last.Color == piece.Color)
                {
                    Items[Items.Count - 1] = new Piece { Text = last.Text + piece.Text, Font = last.Font, Color = last.Color, Width = last.Width + width, Height = height };
                }
                else
                {
                    Items.Add(new Piece { Text = piece.Text, Font = piece.Font, Color = piece.Color, Image = piece.Image, Width = width, Height = height });
                    Xs.Add(Width);
                }
                Width += width;
                Height = Math.Max(Height, height);
            }
        }

        internal readonly List<Line> Lines = new List<Line>();
        internal double Width, Height;
        private HorizontalAlignment alignment;
        internal VerticalAlignment VerticalAlignment;

        // Words go on a line while they fit in maxWidth; a word wider than maxWidth is broken
        // between characters.
        internal static BlockLayout Create(Block block, double maxWidth)
        {
            var layout = new BlockLayout { alignment = block.HorizontalAlignment, VerticalAlignment = block.VerticalAlignment };
            var line = new Line();
            foreach (Piece piece in block.Pieces)
            {
                if (piece.Image != null)
                {
                    if (line.Width + piece.Width > maxWidth && line.Items.Count > 0)
                    {
                        line = layout.Next(line);
                    }
                    line.Add(piece, piece.Width, piece.Height);
                }
                else if (piece.Text == null)
                {
                    line.Height = Math.Max(line.Height, piece.Font.GetHeight());
                    line = layout.Next(line);
                }
                else
                {
                    double height = piece.Font.GetHeight();
                    foreach (string word in Words(piece.Text))
                    {
                        double trimmed = PdfFonts.Measure(word.TrimEnd(), piece.Font);
                        if (line.Width + trimmed > maxWidth && line.Items.Count > 0)
                        {
                            line = layout.Next(line);
                        }
                        if (trimmed <= maxWidth)
                        {
                            line.Add(Text(piece, word), PdfFonts.Measure(word, piece.Font), height);
                            continue;
                        }
                        string part = "";
                        foreach (char c in word)
                        {
                            if (part.Length > 0 && PdfFonts.Measure(part + c, piece.Font) > maxWidth)
                            {
                                line.Add(Text(piece, part), PdfFonts.Measure(part, piece.Font), height);
                                line = layout.Next(line);
                                part = "";
                            }
                            part += c;
                        }
                        line.Add(Text(piece, part), PdfFonts.Measure(part, piece.Font), height);
                    }
                }
            }
            if (line.Items.Count > 0)
            {
                layout.Next(line);
            }
            return layout;
        }

        internal void Draw(XGraphics g, double x, double y, double areaWidth)
        {
            foreach (Line line in Lines)
            {
                double left = x;
                if (!double.IsInfinity(areaWidth) && alignment != HorizontalAlignment.Left)
                {
                    left += (areaWidth - line.Width) / (alignment == HorizontalAlignment.Center ? 2 : 1);
                }
                for (int i = 0; i < line.Items.Count; i++)
                {
                    Piece item = line.Items[i];
                    double top = y + line.Height - item.Height;
                    if (item.Image != null)
                    {
                        g.DrawImage(item.Image, left + line.Xs[i], top, item.Width, item.Height);
                    }
                    else if (item.Text.Trim().Length > 0)
                    {
                        g.DrawString(item.Text, item.Font, new XSolidBrush(item.Color), left + line.Xs[i], top, XStringFormats.TopLeft);
                    }
                }
                y += line.Height;
            }
        }

        private Line Next(Line line)
        {
            Lines.Add(line);
            Width = Math.Max(Width, line.Width);
            Height += line.Height;
            return new Line();
        }

        private static Piece Text(Piece piece, string text)
        {
            return new Piece { Text = text, Font = piece.Font, Color = piece.Color };
        }

        // Each word keeps the spaces that follow it; leading spaces form a word of their own.
        private static IEnumerable<string> Words(string text)
        {
            int start = 0;
            for (int i = 1; i <= text.Length; i++)
            {
                if (i == text.Length || (text[i] != ' ' && text[i - 1] == ' '))
                {
                    yield return text.Substring(start, i - start);
                    start = i;
                }
            }
        }
    }

    internal sealed class TableLayout
    {
        internal sealed class CellBox
        {
            internal double X, Width;
            internal Thickness Padding;
            internal TableCellBorders Borders;
            internal List<BlockLayout> Blocks;
        }

        internal sealed class RowBox
        {
            internal readonly List<CellBox> Cells = new List<CellBox>();
            internal double Height;
        }

        internal readonly List<RowBox> Rows = new List<RowBox>();
        internal double Width;
        private Table table;

        internal double Height => Rows.Sum(r => r.Height);

        // Cells sit on a grid of columns, each cell taking ColumnSpan of them. A cell needs its
        // preferred width, or else its unwrapped content width; narrow cells are served first and
        // a wider need is spread evenly over the columns it spans.
        internal static TableLayout Create(Table table, double availableWidth)
        {
            var layout = new TableLayout { table = table };
            TableCellProperties defaults = table.DefaultCellProperties;
            var cells = new List<(TableCell Cell, int Row, int Start, int Span)>();
            int columns = 0;
            for (int r = 0; r < table.Rows.Items.Count; r++)
            {
                int column = 0;
                foreach (TableCell cell in table.Rows.Items[r].Cells.Items)
                {
                    int span = Math.Max(1, cell.ColumnSpan);
                    cells.Add((cell, r, column, span));
                    column += span;
                }
                columns = Math.Max(columns, column);
            }
            var widths = new double[columns];
            foreach (var c in cells.OrderBy(e => e.Span))
            {
                Thickness pad = c.Cell.Padding ?? defaults.Padding ?? new Thickness(0);
                double need = c.Cell.PreferredWidth > 0 ? c.Cell.PreferredWidth.Value
                    : c.Cell.Blocks.Items.Select(b => BlockLayout.Create(b, double.PositiveInfinity).Width).DefaultIfEmpty(0).Max() + pad.Left + pad.Right;
                double have = widths.Skip(c.Start).Take(c.Span).Sum();
                for (int i = c.Start; i < c.Start + c.Span && need > have; i++)
                {
                    widths[i] += (need - have) / c.Span;
                }
            }
            double total = widths.Sum();
            double scale = total > availableWidth && total > 0 ? availableWidth / total : 1;
            layout.Width = total * scale;
            for (int r = 0; r < table.Rows.Items.Count; r++)
            {
                var row = new RowBox();
                foreach (var c in cells.Where(e => e.Row == r))
                {
                    Thickness pad = c.Cell.Padding ?? defaults.Padding ?? new Thickness(0);
                    var box = new CellBox
                    {
                        X = widths.Take(c.Start).Sum() * scale,
                        Width = widths.Skip(c.Start).Take(c.Span).Sum() * scale,
                        Padding = pad,
                        Borders = c.Cell.Borders ?? defaults.Borders
                    };
                    double contentWidth = Math.Max(0, box.Width - pad.Left - pad.Right);
                    box.Blocks = c.Cell.Blocks.Items.Select(b => BlockLayout.Create(b, contentWidth)).ToList();
                    row.Height = Math.Max(row.Height, box.Blocks.Sum(b => b.Height) + pad.Top + pad.Bottom);
                    row.Cells.Add(box);
                }
                layout.Rows.Add(row);
            }
            return layout;
        }

        internal void Draw(XGraphics g, double x, double y, List<RowBox> rows)
        {
            var pen = new XPen(XColors.Black, 1);
            double top = y;
            foreach (RowBox row in rows)
            {
                foreach (CellBox cell in row.Cells)
                {
                    double left = x + cell.X, right = left + cell.Width, bottom = top + row.Height;
                    if (table.DefaultCellProperties.Background != null)
                    {
                        g.DrawRectangle(new XSolidBrush(table.DefaultCellProperties.Background.Color), left, top, cell.Width, row.Height);
                    }
                    double room = row.Height - cell.Padding.Top - cell.Padding.Bottom - cell.Blocks.Sum(b => b.Height);
                    VerticalAlignment align = cell.Blocks.Count > 0 ? cell.Blocks[0].VerticalAlignment : VerticalAlignment.Top;
                    double blockTop = top + cell.Padding.Top + (align == VerticalAlignment.Top ? 0 : align == VerticalAlignment.Center ? room / 2 : room);
                    foreach (BlockLayout block in cell.Blocks)
                    {
                        block.Draw(g, left + cell.Padding.Left, blockTop, Math.Max(0, cell.Width - cell.Padding.Left - cell.Padding.Right));
                        blockTop += block.Height;
                    }
                    TableCellBorders b = cell.Borders;
                    if (b == null)
                    {
                        continue;
                    }
                    if (b.Left != null)
                    {
                        g.DrawLine(pen, left, top, left, bottom);
                    }
                    if (b.Top != null)
                    {
                        g.DrawLine(pen, left, top, right, top);
                    }
                    if (b.Right != null)
                    {
                        g.DrawLine(pen, right, top, right, bottom);
                    }
                    if (b.Bottom != null)
                    {
                        g.DrawLine(pen, left, bottom, right, bottom);
                    }
                }
                top += row.Height;
            }
            if (table.Borders?.All != null && rows.Count > 0)
            {
                g.DrawRectangle(pen, x, y, Width, top - y);
            }
        }
    }

    // Every family name is served by one sans-serif face found on this machine (Liberation Sans,
    // DejaVu Sans or Arial), in the bold or italic file where there is one, else simulated.
    internal sealed class SystemFontResolver : IFontResolver
    {
        private static readonly string[][] Families =
        {
            new[] { "LiberationSans-Regular.ttf", "LiberationSans-Bold.ttf", "LiberationSans-Italic.ttf", "LiberationSans-BoldItalic.ttf" },
            new[] { "DejaVuSans.ttf", "DejaVuSans-Bold.ttf", "DejaVuSans-Oblique.ttf", "DejaVuSans-BoldOblique.ttf" },
            new[] { "arial.ttf", "arialbd.ttf", "ariali.ttf", "arialbi.ttf" }
        };

        private readonly Lazy<string[]> files = new Lazy<string[]>(Find);

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            string[] found = files.Value;
            int wanted = (bold ? 1 : 0) + (italic ? 2 : 0);
            foreach (int face in new[] { wanted, wanted & 1, 0 })
            {
                if (found[face] != null)
                {
                    return new FontResolverInfo("face" + face, bold && (face & 1) == 0, italic && (face & 2) == 0);
                }
            }
            throw new InvalidOperationException("No font file found for PDF text: install the Debian package fonts-dejavu-core.");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(files.Value[faceName[4] - '0']);
        }

        private static string[] Find()
        {
            var paths = new Dictionary<string, string>();
            string[] roots = { "/usr/share/fonts", "/usr/local/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) };
            foreach (string root in roots.Where(r => r.Length > 0 && Directory.Exists(r)))
            {
                foreach (string path in Directory.EnumerateFiles(root, "*.ttf", SearchOption.AllDirectories))
                {
                    paths.TryAdd(Path.GetFileName(path).ToLowerInvariant(), path);
                }
            }
            foreach (string[] family in Families)
            {
                if (paths.ContainsKey(family[0].ToLowerInvariant()))
                {
                    return family.Select(f => paths.TryGetValue(f.ToLowerInvariant(), out string p) ? p : null).ToArray();
                }
            }
            return new string[4];
        }
    }

    internal static class PdfFonts
    {
        private static readonly Dictionary<(string, double, bool), XFont> Fonts = new Dictionary<(string, double, bool), XFont>();
        private static readonly XGraphics Measurer;

        static PdfFonts()
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new SystemFontResolver();
            }
            Measurer = XGraphics.CreateMeasureContext(new XSize(RadFixedPage.Width, RadFixedPage.Height), XGraphicsUnit.Point, XPageDirection.Downwards);
        }

        internal static XFont Get(string family, double size, bool bold)
        {
            lock (Fonts)
            {
                if (!Fonts.TryGetValue((family, size, bold), out XFont font))
                {
                    // Only a regular or bold face is ever requested here, so an italic FontStyle
                    // passed to Block.InsertText has no effect in this stub, whereas Telerik's
                    // InsertText draws the text in the style it is given.
                    font = new XFont(family, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
                    Fonts.Add((family, size, bold), font);
                }
                return font;
            }
        }

        internal static double Measure(string text, XFont font)
        {
            lock (Fonts)
            {
                return text.Length == 0 ? 0 : Measurer.MeasureString(text, font).Width;
            }
        }
    }
}
