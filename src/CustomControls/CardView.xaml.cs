/*
 * Exposes three bindable properties so a page can bind or style a card's colour, title and
 * description. Each CLR property below only reads and writes its bindable property, so bindings
 * and change notifications all go through the bindable store.
 */
namespace BelraTro.CustomControls;

/// <summary>
/// A card with a title and a description on a coloured background (used by ViewCartView).
/// </summary>
public partial class CardView : ContentView
{
    /// <summary>
    /// Defaults apply until a value is set: white for the colour and empty text for the title and
    /// description, so an unbound card never shows null.
    /// </summary>
    public static readonly BindableProperty CardColorProperty = BindableProperty.Create(nameof(CardColor), typeof(Color), typeof(CardView), Colors.White);
    public static readonly BindableProperty CardTitleProperty = BindableProperty.Create(nameof(CardTitle), typeof(string), typeof(CardView), string.Empty);
    public static readonly BindableProperty CardDescriptionProperty = BindableProperty.Create(nameof(CardDescription), typeof(string), typeof(CardView), string.Empty);

    public Color CardColor
    {
        get { return (Color)GetValue(CardColorProperty); }
        set { SetValue(CardColorProperty, value); }
    }

    public string CardTitle
    {
        get { return (string)GetValue(CardTitleProperty); }
        set { SetValue(CardTitleProperty, value); }
    }

    public string CardDescription
    {
        get { return (string)GetValue(CardDescriptionProperty); }
        set { SetValue(CardDescriptionProperty, value); }
    }

    /// <summary>
    /// InitializeComponent loads the card's XAML-defined content and must run before the card is
    /// shown.
    /// </summary>
    public CardView()
    {
        InitializeComponent();
    }
}
