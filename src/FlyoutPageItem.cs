/*
 * Property bag of title, menu text, icon and target type strings plus a default flag, with no
 * behavior of its own.
 */
namespace BelraTro
{
    public class FlyoutPageItem
    {
        public string Title { get; set; }

        public string MenuText { get; set; }

        public string MenuIcon { get; set; }

        public string TargetType { get; set; }

        public bool IsDefault { get; set; }
    }
}
