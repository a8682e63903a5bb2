// Stand-in for CommunityToolkit.Maui's EventToCommandBehavior, InvertedBoolConverter,
// ToObservableCollection and UseMauiCommunityToolkit.
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// Returns the builder untouched, whereas the toolkit's method registers its handlers and
        /// services with it.
        /// </summary>
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui.Core.Extensions
{
    public static class EnumerableExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) => new(source);
    }
}

namespace CommunityToolkit.Maui.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => !(value is true);

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => !(value is true);
    }
}

namespace CommunityToolkit.Maui.Behaviors
{
    // Runs Command with CommandParameter (or the event's args when none is set) each time the named event fires.
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        static readonly MethodInfo onEventMethod = typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance)!;

        EventInfo? eventInfo;
        Delegate? handler;

        /// <summary>
        /// EventName, Command and CommandParameter are plain properties here, not bindable
        /// properties as in the toolkit's behavior, so a data binding cannot set them.
        /// </summary>
        public string? EventName { get; set; }
        public ICommand? Command { get; set; }
        public object? CommandParameter { get; set; }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName ?? "")
                ?? throw new ArgumentException($"{nameof(EventToCommandBehavior)}: no event '{EventName}' on {bindable.GetType().Name}.");
            handler = onEventMethod.CreateDelegate(eventInfo.EventHandlerType!, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            eventInfo?.RemoveEventHandler(bindable, handler);
            eventInfo = null;
            handler = null;
            base.OnDetachingFrom(bindable);
        }

        void OnEvent(object? sender, EventArgs e)
        {
            var parameter = CommandParameter ?? e;
            if (Command?.CanExecute(parameter) == true)
            {
                Command.Execute(parameter);
            }
        }
    }
}
