namespace BelraTro;

public partial class OpenInvoiceView
{
    /// <summary>
    /// The base type comes from the XAML root element through the generated partial class.
    /// </summary>
    public OpenInvoiceView()
    {
        InitializeComponent();
    }
}
