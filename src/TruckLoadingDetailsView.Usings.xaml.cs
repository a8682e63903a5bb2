using BelraTro.CustomControls;
using BelraTro.Interface;
using BelraTro.Util;
using BelraTro.Views;

namespace BelraTro;

public partial class TruckLoadingDetailsView : MasterContentPage
{
}
