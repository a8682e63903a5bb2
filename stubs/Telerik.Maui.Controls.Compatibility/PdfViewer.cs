// Stand-in for Telerik UI for .NET MAUI's RadPdfViewer, its toolbar and DocumentSource: the viewer holds
// the document it shows (Source); a DocumentSource holds a PDF's bytes (Data) and is made from the byte[]
// a PDF export returns. The toolbar and its stock items only hold their settings.
using Telerik.Maui.Controls.PdfViewer;

namespace Telerik.Maui.Controls.PdfViewer
{
    public class DocumentSource
    {
        DocumentSource(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }

        public static implicit operator DocumentSource(byte[] data)
        {
            return data == null ? null : new DocumentSource(data);
        }
    }
}

namespace Telerik.Maui.Controls
{
    public enum ToolbarOverflowMode
    {
        Menu
    }

    public class RadPdfViewer : ContentView
    {
        public static readonly BindableProperty SourceProperty = Bindable.Create<RadPdfViewer, DocumentSource>(nameof(Source), null, BindingMode.TwoWay);

        public DocumentSource Source
        {
            get => (DocumentSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }
    }

    [ContentProperty(nameof(Items))]
    public class RadPdfViewerToolbar : ContentView
    {
        public static readonly BindableProperty PdfViewerProperty = Bindable.Create<RadPdfViewerToolbar, RadPdfViewer>(nameof(PdfViewer));

        public RadPdfViewer PdfViewer
        {
            get => (RadPdfViewer)GetValue(PdfViewerProperty);
            set => SetValue(PdfViewerProperty, value);
        }

        public ToolbarOverflowMode OverflowMode { get; set; }
        public IList<RadToolbarItem> Items { get; } = new List<RadToolbarItem>();
    }

    public class PdfViewerFitToWidthToolbarItem : RadToolbarItem
    {
    }

    public class PdfViewerZoomInToolbarItem : RadToolbarItem
    {
    }

    public class PdfViewerZoomOutToolbarItem : RadToolbarItem
    {
    }

    public class PdfViewerSearchToolbarItem : RadToolbarItem
    {
    }

    public class PdfViewerSearchNavigationToolbarItem : RadToolbarItem
    {
    }

    public class PdfViewerNavigateToPreviousPageToolbarItem : RadToolbarItem
    {
    }

    public class PdfViewerNavigateToNextPageToolbarItem : RadToolbarItem
    {
    }

    public class PdfViewerNavigateToPageToolbarItem : RadToolbarItem
    {
    }
}
