namespace BelraTro
{
    /// <summary>
    /// Visibility of the configurable buttons a page binds to (ButtonProperty.ButtonNIsVisible).
    /// Nothing hides them yet, so they start visible.
    /// </summary>
    public class ButtonProperty
    {
        public bool Button1IsVisible { get; set; } = true;
        public bool Button2IsVisible { get; set; } = true;
        public bool Button3IsVisible { get; set; } = true;
        public bool Button10IsVisible { get; set; } = true;
    }
}
