using System.Net.Http;

namespace BelraTro.Helpers
{
	/// <summary>
	/// Derives from HttpClientHandler, but both constructors ignore their arguments and
	/// DisableCaching is only stored, so requests behave as with a plain HttpClientHandler.
	/// </summary>
	public class NativeMessageHandler : HttpClientHandler
    {
		private const string wrongVersion = "You're referencing the Portable version in your App - you need to reference the platform (iOS/Android) version";

		public bool DisableCaching { get; set; }

        public NativeMessageHandler()
        {
        }

        public NativeMessageHandler(bool throwOnCaptiveNetwork, bool customSSLVerification, NativeCookieHandler cookieHandler = null)
        {
        }
    }
}
