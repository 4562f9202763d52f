/*
 * Holds the status code and body text that HttpService returns for each request.
 */
using System.Net;

namespace CyviRo.HttpConnect
{
	public class HttpResponse
	{
		public HttpStatusCode Code { get; set; }

		public string Content { get; set; }
	}
}
