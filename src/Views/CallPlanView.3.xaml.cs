using BelraTro.Core.Events;
using Telerik.Data.Core.Extensions.Internal;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace BelraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    [QueryProperty(nameof(CustomerId), nameof(CustomerId))]
    public partial class CallPlanView : CustomControls.MasterContentPage
    {
        private sealed partial class ps
        {
            /// <summary>
            /// Empty body, so creating an instance runs no setup beyond default field values.
            /// </summary>
            public ps()
            {
            }
        }
    }
}
