namespace BelraTro.ViewModels;

/// <summary>
/// Left out of the build: a case that HamburgerMenuViewModel.Flyout held, as it stood. PaymentsView is found
/// nowhere.
/// </summary>
public partial class HamburgerMenuViewModel
{
    // SetShellContentData, in its switch, after the "DriverInvoiceView" case:
            case "PaymentsView":
                ShellContentData message21 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(PaymentsView)
                };
                WeakReferenceMessenger.Default.Send(message21);
                break;
}
