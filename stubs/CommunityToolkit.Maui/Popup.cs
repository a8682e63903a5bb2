// Stand-in for CommunityToolkit.Maui's Popup, PopupExtensions and popup event args: a popup is an
// element shown over a page; the open ones are listed in Popup.OpenPopups (last = top) for the host,
// and ShowPopupAsync completes with the value Close(result) was given.
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using LayoutAlignment = Microsoft.Maui.Primitives.LayoutAlignment;

namespace CommunityToolkit.Maui.Core
{
    public class PopupOpenedEventArgs : EventArgs
    {
    }

    public class PopupClosedEventArgs : EventArgs
    {
        public PopupClosedEventArgs(object? result)
        {
            Result = result;
        }

        public object? Result { get; }
    }
}

namespace CommunityToolkit.Maui.Views
{
    [ContentProperty(nameof(Content))]
    public class Popup : Element, IResourcesProvider
    {
        static readonly List<Popup> openPopups = new();

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(Popup), Colors.White);
        public static readonly BindableProperty CanBeDismissedByTappingOutsideOfPopupProperty = BindableProperty.Create(nameof(CanBeDismissedByTappingOutsideOfPopup), typeof(bool), typeof(Popup), true);
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutAlignment), typeof(Popup), LayoutAlignment.Center);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutAlignment), typeof(Popup), LayoutAlignment.Center);

        View? content;
        ResourceDictionary? resources;
        TaskCompletionSource<object?>? shown;

        public static IReadOnlyList<Popup> OpenPopups => openPopups;

        public event EventHandler<PopupOpenedEventArgs>? Opened;
        public event EventHandler<PopupClosedEventArgs>? Closed;

        public View? Content
        {
            get => content;
            set
            {
                if (content != null)
                {
                    RemoveLogicalChild(content);
                }
                content = value;
                if (content != null)
                {
                    AddLogicalChild(content);
                }
            }
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Size Size { get; set; }

        /// <summary>
        /// Only stored here: nothing in this stub closes a popup on an outside tap, whereas the
        /// toolkit closes it when this is true.
        /// </summary>
        public bool CanBeDismissedByTappingOutsideOfPopup
        {
            get => (bool)GetValue(CanBeDismissedByTappingOutsideOfPopupProperty);
            set => SetValue(CanBeDismissedByTappingOutsideOfPopupProperty, value);
        }

        public LayoutAlignment HorizontalOptions
        {
            get => (LayoutAlignment)GetValue(HorizontalOptionsProperty);
            set => SetValue(HorizontalOptionsProperty, value);
        }

        public LayoutAlignment VerticalOptions
        {
            get => (LayoutAlignment)GetValue(VerticalOptionsProperty);
            set => SetValue(VerticalOptionsProperty, value);
        }

        public ResourceDictionary Resources
        {
            get => resources ??= new ResourceDictionary();
            set => resources = value;
        }

        bool IResourcesProvider.IsResourcesCreated => resources != null;

        public void Close(object? result = null)
        {
            var task = shown;
            if (task == null)
            {
                return;
            }
            shown = null;
            openPopups.Remove(this);
            Closed?.Invoke(this, new PopupClosedEventArgs(result));
            Parent = null;
            task.TrySetResult(result);
        }

        /// <summary>
        /// Completes at once, after Close has run, whereas the toolkit's CloseAsync waits for the
        /// platform popup to close.
        /// </summary>
        public Task CloseAsync(object? result = null)
        {
            Close(result);
            return Task.CompletedTask;
        }

        internal Task<object?> Show(Page page)
        {
            if (shown != null)
            {
                throw new InvalidOperationException("The popup is already shown.");
            }
            var task = shown = new TaskCompletionSource<object?>();
            Parent = page;
            openPopups.Add(this);
            Opened?.Invoke(this, new PopupOpenedEventArgs());
            return task.Task;
        }
    }

    public static class PopupExtensions
    {
        public static Task<object?> ShowPopupAsync(this Page page, Popup popup) => popup.Show(page);

        public static Task<object?> ShowPopupAsync<T>(this Page page, T popup) where T : Popup => popup.Show(page);

        public static void ShowPopup(this Page page, Popup popup) => popup.Show(page);
    }
}
