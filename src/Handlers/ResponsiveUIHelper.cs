/*
 * Works out layout flags from the current platform, device idiom and display orientation, and
 * hands them back through out parameters for the caller to apply to its view. The branches are
 * tested in order and the first match wins, so Windows is settled before any phone or tablet
 * check.
 */
namespace BelraTro.Handlers
{
    public class ResponsiveUIHelper
    {
        public static void AdjustLayout(out Microsoft.Maui.Thickness margin, out bool isVisibleMoreBtn, out bool isVisibleLandscape)
        {
            // These defaults stand when no branch matches, such as an unknown orientation or
            // another idiom: the more button is hidden, the landscape part is shown and the margin
            // is zero.
            isVisibleMoreBtn = false;
            isVisibleLandscape = true;
            margin = new Thickness(0, 0, 0, 0);

            // For Windows platform
            if (DeviceInfo.Platform == DevicePlatform.WinUI)
            {
                isVisibleMoreBtn = false;
                isVisibleLandscape = true;
            }
            // For Phone in Portrait orientation
            else if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone && DeviceDisplay.Current.MainDisplayInfo.Orientation == DisplayOrientation.Portrait)
            {
                // Portrait swaps the flags, showing the more button and hiding the landscape part,
                // and tablet portrait below does the same. For example, a tablet held upright
                // returns true and false.
                isVisibleMoreBtn = true;
                isVisibleLandscape = false;
            }
            // For Phone in Landscape orientation
            else if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone && DeviceDisplay.Current.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
            {
                isVisibleMoreBtn = false;
                isVisibleLandscape = true;
            }
            // For Tablet in Portrait orientation
            else if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet && DeviceDisplay.Current.MainDisplayInfo.Orientation == DisplayOrientation.Portrait)
            {
                isVisibleMoreBtn = true;
                isVisibleLandscape = false;
            }
            // For Tablet in Landscape orientation
            else if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet && DeviceDisplay.Current.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
            {
                isVisibleMoreBtn = false;
                isVisibleLandscape = true;
            }
        }


    }
}
