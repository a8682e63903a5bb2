/*
 * Extends the partial CallPlanView page with a private sealed nested partial class ps.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace BelraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class CallPlanView : CustomControls.MasterContentPage
    {
        private sealed partial class ps
        {
            /// <summary>
            /// Takes no arguments and runs no code, so constructing ps sets no state.
            /// </summary>
            public ps()
            {
            }
        }
    }
}
