namespace BelraTro.Models
{
    // Icon-font glyphs that the XAML names with x:Static. Close is the materialdesignicons close
    // glyph that the other popups show; the icomoon glyphs have no font here, so they stay blank.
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
