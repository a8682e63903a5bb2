// Stand-in for Telerik document processing: the value types, fonts, colours, images and
// alignment enums the PDF builders use. Lengths are in device-independent units (96 per inch).
using System.IO;
using PdfSharp.Drawing;

namespace Telerik.Documents.Primitives
{
    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
    }

    public struct Thickness
    {
        internal readonly double Left, Top, Right, Bottom;

        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}

namespace Telerik.Documents.Core.Fonts
{
    public class FontFamily
    {
        internal readonly string Name;

        public FontFamily(string familyName)
        {
            Name = familyName;
        }
    }

    public struct FontStyle
    {
    }

    public static class FontStyles
    {
        public static FontStyle Normal => new FontStyle();
    }

    public struct FontWeight
    {
        internal readonly bool IsBold;

        internal FontWeight(bool isBold)
        {
            IsBold = isBold;
        }
    }

    public static class FontWeights
    {
        public static FontWeight Normal => new FontWeight(false);
        public static FontWeight Bold => new FontWeight(true);
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.ColorSpaces
{
    public class RgbColor
    {
        internal readonly XColor Color;

        public RgbColor(int r, int g, int b)
        {
            Color = XColor.FromArgb(r, g, b);
        }
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Fonts
{
    // A standard font: only its family name is kept; the face comes from the font resolver.
    public class FontBase
    {
        internal readonly string Family;

        internal FontBase(string family)
        {
            Family = family;
        }
    }

    public static class FontsRepository
    {
        public static FontBase Helvetica { get; } = new FontBase("Helvetica");
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Resources
{
    // The image bytes are decoded here (JPEG, PNG or BMP), so a bad image throws at construction.
    public class ImageSource
    {
        internal readonly XImage Image;

        public ImageSource(Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            Image = XImage.FromStream(copy);
        }
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Editing.Flow
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    // All three lay a table out the same way: columns take their preferred or content widths, and
    // a table wider than the room it is given is scaled down to fit.
    public enum TableLayoutType
    {
        AutoFit,
        AutoFitToContents,
        ContentBased
    }
}
