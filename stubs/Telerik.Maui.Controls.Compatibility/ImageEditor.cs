// Stand-in for Telerik UI for .NET MAUI's RadImageEditor and its toolbar: the editor holds the image it
// shows (Source) and SaveAsync writes that image's bytes to a stream as they are (no editing is done, so
// the format and quality arguments do not re-encode it). The toolbar and its items only hold settings.
namespace Telerik.Maui.Controls
{
    public class RadImageEditor : ContentView
    {
        public static readonly BindableProperty SourceProperty = Bindable.Create<RadImageEditor, ImageSource>(nameof(Source));

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public double MinZoomLevel { get; set; }
        public double MaxZoomLevel { get; set; }

        public async Task SaveAsync(Stream outputStream, Microsoft.Maui.Graphics.ImageFormat format, double quality)
        {
            var source = Source switch
            {
                FileImageSource file => File.OpenRead(file.File),
                StreamImageSource stream => await stream.Stream(CancellationToken.None),
                _ => throw new InvalidOperationException("The image editor has no image to save.")
            };
            using (source)
            {
                await source.CopyToAsync(outputStream);
            }
        }
    }

    [ContentProperty(nameof(Items))]
    public class RadImageEditorToolbar : ContentView
    {
        public RadImageEditor ImageEditor { get; set; }
        public bool AutoGenerateItems { get; set; } = true;
        public StackOrientation Orientation { get; set; }
        public IList<RadToolbarItem> Items { get; } = new List<RadToolbarItem>();
    }

    /// <summary>A stock toolbar item; it holds whether it is shown.</summary>
    public class RadToolbarItem : BindableObject
    {
        public static readonly BindableProperty IsVisibleProperty = Bindable.Create<RadToolbarItem, bool>(nameof(IsVisible), true);

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }
    }

    public class ImageEditorUndoToolbarItem : RadToolbarItem
    {
    }

    public class ImageEditorRedoToolbarItem : RadToolbarItem
    {
    }

    public class ImageEditorRotateLeftToolbarItem : RadToolbarItem
    {
    }

    public class ImageEditorRotateRightToolbarItem : RadToolbarItem
    {
    }

    public class ImageEditorFlipHorizontalToolbarItem : RadToolbarItem
    {
    }

    public class ImageEditorFlipVerticalToolbarItem : RadToolbarItem
    {
    }
}
