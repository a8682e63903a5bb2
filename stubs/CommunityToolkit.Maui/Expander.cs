// Stand-in for CommunityToolkit.Maui's Expander: a header that, when tapped, shows or hides the
// content; ExpandedChanged reports each change of IsExpanded.
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Core
{
    public class ExpandedChangedEventArgs : EventArgs
    {
        public ExpandedChangedEventArgs(bool isExpanded)
        {
            IsExpanded = isExpanded;
        }

        public bool IsExpanded { get; }
    }
}

namespace CommunityToolkit.Maui.Views
{
    public class Expander : VerticalStackLayout
    {
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Expander)b).OnIsExpandedChanged((bool)n));

        readonly TapGestureRecognizer headerTap = new();
        View? header;
        View? content;

        public Expander()
        {
            headerTap.Tapped += (s, e) => IsExpanded = !IsExpanded;
        }

        public event EventHandler<ExpandedChangedEventArgs>? ExpandedChanged;

        /// <summary>
        /// Header and Content are plain properties here, not bindable as in the toolkit, and with
        /// no Direction property the header always sits above the content.
        /// </summary>
        public View? Header
        {
            get => header;
            set
            {
                header = value;
                Arrange();
            }
        }

        public View? Content
        {
            get => content;
            set
            {
                content = value;
                Arrange();
            }
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        void Arrange()
        {
            foreach (var child in Children.OfType<View>())
            {
                child.GestureRecognizers.Remove(headerTap);
            }
            Children.Clear();
            if (Header != null)
            {
                Header.GestureRecognizers.Add(headerTap);
                Children.Add(Header);
            }
            if (Content != null)
            {
                Content.IsVisible = IsExpanded;
                Children.Add(Content);
            }
        }

        void OnIsExpandedChanged(bool isExpanded)
        {
            if (Content != null)
            {
                Content.IsVisible = isExpanded;
            }
            ExpandedChanged?.Invoke(this, new ExpandedChangedEventArgs(isExpanded));
        }
    }
}
