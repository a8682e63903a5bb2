// Stand-in for CommunityToolkit.Maui's DrawingView and drawing lines: a signature pad holding lines of
// points; GetImageStream draws them with SkiaSharp into a PNG.
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SkiaSharp;

namespace CommunityToolkit.Maui.Core
{
    public interface IDrawingLine
    {
        ObservableCollection<PointF> Points { get; set; }
        Color? LineColor { get; set; }
        float LineWidth { get; set; }
    }
}

namespace CommunityToolkit.Maui.Views
{
    public class DrawingLine : IDrawingLine
    {
        public ObservableCollection<PointF> Points { get; set; } = new();
        public Color? LineColor { get; set; }
        public float LineWidth { get; set; }
    }

    /// <summary>
    /// Shows nothing and takes no touch input here, unlike the toolkit's view where the user draws,
    /// so Lines change only through code and IsMultiLineModeEnabled has no effect.
    /// </summary>
    public class DrawingView : View
    {
        /// <summary>
        /// Lines, LineColor and LineWidth are plain properties here, not bindable properties as in
        /// the toolkit.
        /// </summary>
        public ObservableCollection<IDrawingLine> Lines { get; } = new();

        public Color LineColor { get; set; } = Colors.Black;

        public float LineWidth { get; set; } = 5;

        public bool IsMultiLineModeEnabled { get; set; }

        public void Clear() => Lines.Clear();

        // The lines' bounds are scaled to fit the desired size; no points gives an empty stream.
        public Task<Stream> GetImageStream(double desiredWidth, double desiredHeight)
        {
            var points = Lines.SelectMany(l => l.Points).ToList();
            if (points.Count == 0 || desiredWidth < 1 || desiredHeight < 1)
            {
                return Task.FromResult<Stream>(new MemoryStream());
            }
            float pad = Lines.Max(WidthOf);
            float left = points.Min(p => p.X) - pad, top = points.Min(p => p.Y) - pad;
            float width = points.Max(p => p.X) + pad - left, height = points.Max(p => p.Y) + pad - top;
            float scale = (float)Math.Min(desiredWidth / width, desiredHeight / height);
            var info = new SKImageInfo(Math.Max(1, (int)Math.Round(width * scale)), Math.Max(1, (int)Math.Round(height * scale)));
            using var surface = SKSurface.Create(info);
            var canvas = surface.Canvas;
            canvas.Clear(BackgroundColor == null ? SKColors.Transparent : ToSk(BackgroundColor));
            canvas.Scale(scale);
            canvas.Translate(-left, -top);
            foreach (var line in Lines.Where(l => l.Points.Count > 0))
            {
                using var paint = new SKPaint
                {
                    Color = ToSk(line.LineColor ?? LineColor),
                    StrokeWidth = WidthOf(line),
                    Style = SKPaintStyle.Stroke,
                    StrokeCap = SKStrokeCap.Round,
                    StrokeJoin = SKStrokeJoin.Round,
                    IsAntialias = true
                };
                using var path = new SKPath();
                path.MoveTo(line.Points[0].X, line.Points[0].Y);
                foreach (var p in line.Points.Skip(1))
                {
                    path.LineTo(p.X, p.Y);
                }
                if (line.Points.Count == 1)
                {
                    path.LineTo(line.Points[0].X, line.Points[0].Y);
                }
                canvas.DrawPath(path, paint);
            }
            using var image = surface.Snapshot();
            using var data = image.Encode(SKEncodedImageFormat.Png, 100);
            return Task.FromResult<Stream>(new MemoryStream(data.ToArray()));
        }

        float WidthOf(IDrawingLine line) => line.LineWidth > 0 ? line.LineWidth : LineWidth;

        static SKColor ToSk(Color c)
        {
            c.ToRgba(out byte r, out byte g, out byte b, out byte a);
            return new SKColor(r, g, b, a);
        }
    }
}
