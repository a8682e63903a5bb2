// Stand-in for Telerik UI for .NET MAUI's start-up hook (UseTelerik), its XAML namespace mapping and
// the small shared pieces (IStyleSelector, ValueChangedEventArgs) the controls use.
// The controls here are built from plain MAUI views, so there are no handlers to register.
using System.Reflection;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2022/xaml/maui", "Telerik.Maui.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2022/xaml/maui", "Telerik.Maui.Controls.Compatibility.DataGrid")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2022/xaml/maui", "Telerik.Maui.Controls.Compatibility.DataControls.ListView")]

namespace Telerik.Maui.Controls.Compatibility
{
    public static class TelerikHostingExtensions
    {
        public static MauiAppBuilder UseTelerik(this MauiAppBuilder builder)
        {
            return builder;
        }
    }
}

namespace Telerik.Maui.Controls
{
    public interface IStyleSelector
    {
        Style SelectStyle(object item, BindableObject bindable);
    }

    public class ValueChangedEventArgs<T> : EventArgs
    {
        internal ValueChangedEventArgs(T newValue)
        {
            NewValue = newValue;
        }

        public T NewValue { get; }
    }

    internal static class Bindable
    {
        public static BindableProperty Create<TOwner, T>(string name, T defaultValue = default, BindingMode mode = BindingMode.OneWay,
            BindableProperty.BindingPropertyChangedDelegate changed = null, BindableProperty.ValidateValueDelegate validate = null)
        {
            return BindableProperty.Create(name, typeof(T), typeof(TOwner), defaultValue, mode, validate, changed);
        }
    }

    internal static class PropertyPath
    {
        // Reads a dotted property path ("Customer.Name") off an item; null when any step is missing.
        public static object GetValue(object item, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return item;
            }
            foreach (var name in path.Split('.'))
            {
                if (item == null)
                {
                    return null;
                }
                var property = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
                item = property?.GetValue(item);
            }
            return item;
        }
    }
}
