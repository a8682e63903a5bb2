// Stand-in for the Microsoft App Center SDK (AppCenter.Start with the Analytics and Crashes services): the
// service is retired, so starting it does nothing and no data is sent.
namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
