/*
 * Shared-code placeholder for a cookie handler: setting and reading cookies both throw, with a
 * message telling the app to reference the platform build.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace BelraTro.Helpers
{

	public class NativeCookieHandler
	{
		private const string wrongVersion = "You're referencing the Portable version in your App - you need to reference the platform (iOS/Android) version";

		public void SetCookies (IEnumerable<Cookie> cookies)
		{
			throw new Exception (wrongVersion);
		}

		public List<Cookie> Cookies
		{
			get
			{
				throw new Exception (wrongVersion);
			}
		}
	}
}
