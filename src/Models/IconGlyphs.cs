namespace BelraTro.Models
{
    /// <summary>
    /// Icon-font glyphs that the XAML names with x:Static; the icomoon ones (IconFont) have no font
    /// here, so they stay blank.
    /// </summary>
    public static class RXAppIcons
    {
        public const string Close = "\U000F0156";
    }

    public static class Iconsfontsetup
    {
        public const string IconClose = "\U000F0156";
    }

    public static class IconFont
    {
        public const string Squares_Four = "";
        public const string ArrowDownTray = "";
    }
}
