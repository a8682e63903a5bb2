// Stand-in for CommunityToolkit.Maui's Toast and DisplaySnackbar: the message goes to the host through
// the static Toast.Shown event (the host writes it on its screen).
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Core
{
    public enum ToastDuration
    {
        Short
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    public class Toast
    {
        public static event Action<string>? Shown;

        public string Text { get; private set; } = "";
        public ToastDuration Duration { get; private set; }
        public double TextSize { get; private set; }

        public static Toast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14)
        {
            return new Toast { Text = message ?? "", Duration = duration, TextSize = textSize };
        }

        public Task Show()
        {
            Raise(Text);
            return Task.CompletedTask;
        }

        internal static void Raise(string text) => Shown?.Invoke(text);
    }
}

namespace CommunityToolkit.Maui.Core.Extensions
{
    // The calling file imports only this namespace of the toolkit.
    public static class SnackbarExtensions
    {
        public static Task DisplaySnackbar(this VisualElement visualElement, string message)
        {
            Toast.Raise(message ?? "");
            return Task.CompletedTask;
        }
    }
}
