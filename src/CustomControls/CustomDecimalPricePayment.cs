using System.Text.RegularExpressions;

namespace BelraTro.CustomControls;

/// <summary>
/// An entry for a payment amount: it takes digits with at most one decimal point and two
/// decimals; any other edit is undone. Text (Entry.TextProperty) binds to the amount.
/// </summary>
public class CustomDecimalPricePayment : Entry
{
    static readonly Regex Amount = new Regex(@"^\d*\.?\d{0,2}$");

    public CustomDecimalPricePayment()
    {
        Keyboard = Keyboard.Numeric;
        TextChanged += OnAmountTextChanged;
    }

    void OnAmountTextChanged(object sender, TextChangedEventArgs e)
    {
        if (!string.IsNullOrEmpty(e.NewTextValue) && !Amount.IsMatch(e.NewTextValue))
        {
            Text = e.OldTextValue;
        }
    }
}
