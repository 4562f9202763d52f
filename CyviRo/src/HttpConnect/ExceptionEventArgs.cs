/*
 * Carries a caught exception and the URL of the failed request to ConnectionFailed handlers.
 */
using System;

namespace CyviRo.HttpConnect
{
	public class ExceptionEventArgs
	{
		public ExceptionEventArgs (Exception exception, string url)
		{
			Exception = exception;
			URL = url;
		}

		public Exception Exception { get; private set; }
		public string URL { get; private set; }
	}
}
