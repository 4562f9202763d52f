/*
 * Sends HTTP requests through one shared HttpClient whose handler follows redirects, decompresses
 * gzip and deflate, and keeps cookies in a container. Each GET and POST variant builds its message
 * via DefaultRequest, which adds a JSON Accept header plus the given headers. The message then
 * goes to SendAsync, which turns the reply into an HttpResponse. Request failures and timeouts are
 * not thrown to callers: they raise ConnectionFailed and yield an empty NoContent response. A 401
 * reply gives the same empty response without the event. Cookie methods read and change the same
 * container the client uses, so they affect later requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyviRo.HttpConnect
{
	public delegate void ConnectionFailedHandler (object sender, ExceptionEventArgs e);
    
    public class HttpService : IHttpService
    {
		/// <summary>
		/// Shared with the handler, so cookies set by responses and by SetCookie are sent on later
		/// requests to matching URLs.
		/// </summary>
		private readonly CookieContainer _cookieContainer;
		private readonly HttpClient _httpClient;

		public HttpService ()
		{            
			_cookieContainer = new CookieContainer ();
			var handler = new HttpClientHandler {
				AllowAutoRedirect = true,
				UseCookies = true,
				CookieContainer = _cookieContainer,
				UseProxy = true
			};

			if (handler.SupportsAutomaticDecompression) {
				handler.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
			}

			// When the 30 seconds elapse the send is cancelled, which SendAsync catches as an
			// OperationCanceledException.
			_httpClient = new HttpClient (handler) {
				Timeout = TimeSpan.FromSeconds (30),
            };
            
		}

		public event ConnectionFailedHandler ConnectionFailed;

        /// <summary>
        /// Adds a Bearer Authorization header from the app's stored access token only when one is
        /// set. Dictionary.Add throws if the passed headers already hold an "Authorization" key.
        /// </summary>
        private Headers GetHeader_Authentication(Headers headers = null)
        {
            if (headers == null)
                headers = new Headers();

            if (!string.IsNullOrEmpty(App._appSetting.AccessToken))
            {
                headers.Add(HttpRequestHeader.Authorization.ToString(), "Bearer " + App._appSetting.AccessToken);
            }

            return headers;
        }
        
        public async Task<HttpResponse> GetAsync (string url)
		{
			return await SendAsync (DefaultRequest (HttpMethod.Get, url, GetHeader_Authentication(null)));
        }

		/// <summary>
		/// Sends only the given headers; no Bearer token is added here.
		/// </summary>
		public async Task<HttpResponse> GetAsync (string url, Headers additionalHeaders)
		{
			return await SendAsync (DefaultRequest (HttpMethod.Get, url, additionalHeaders));
		}
        
        public async Task<HttpResponse> PostAsync (string url, Dictionary<string, string> data)
		{
            var request = DefaultRequest(HttpMethod.Post, url, GetHeader_Authentication(null));
            request.Content = new CustomFormUrlEncodedContent(data);
            return await SendAsync(request);
		}

        /// <summary>
        /// Same form post as PostAsync(url, data), but it sends no Authorization header.
        /// </summary>
        public async Task<HttpResponse> PostNoneAuthenAsync(string url, Dictionary<string, string> data)
        {
            var request = DefaultRequest(HttpMethod.Post, url, null);
            request.Content = new CustomFormUrlEncodedContent(data);
            return await SendAsync(request);
        }

		public async Task<HttpResponse> PostAsync (string url, Dictionary<string, string> data, Headers additionalHeaders)
		{
            var request = DefaultRequest(HttpMethod.Post, url, additionalHeaders);
            request.Content = new CustomFormUrlEncodedContent(data);
            return await SendAsync(request);
        }

		/// <summary>
		/// Sends a raw string body with the given media type and no Authorization header.
		/// </summary>
		public async Task<HttpResponse> PostAsync(string url, string content, string mediaType)
		{
            var request = DefaultRequest(HttpMethod.Post, url, null);
			request.Content = new StringContent(content, Encoding.UTF8, mediaType);
			return await SendAsync (request);
		}
        public async Task<HttpResponse> PostAsync(string url, string content, string mediaType, Headers additionalHeaders)
        {
            var request = DefaultRequest(HttpMethod.Post, url, additionalHeaders);
            request.Content = new StringContent(content, Encoding.UTF8, mediaType);
            return await SendAsync(request);
        }

        public string GetCookie(string url)
        {
			return _cookieContainer.GetCookieHeader(new Uri (url));
		}

		public void SetCookie (string url, string cookie)
		{
            // SetCookies splits cookies on commas, so semicolons are turned into commas; for
            // example "a=1; b=2" becomes "a=1, b=2" and is read as two cookies.
            _cookieContainer.SetCookies (new Uri (url), cookie.Replace (";", ","));
		}

		public void ClearCookie (string url)
		{
			// Cookies are not removed; each one's expiry is set to a day ago so the container
			// stops sending it.
			foreach (Cookie c in _cookieContainer.GetCookies (new Uri (url)))
				c.Expires = DateTime.Now.Subtract (TimeSpan.FromDays (1));
		}
	
		public HttpRequestMessage DefaultRequest (HttpMethod method, string url, Headers headers = null)
		{
			var request = new HttpRequestMessage (method, url);
			// Caller headers are added without validation, so malformed values are not rejected at
			// this point.
			request.Headers.TryAddWithoutValidation ("Accept", "application/json");

			if (headers == null)
				return request;

			foreach (var h in headers)
				request.Headers.TryAddWithoutValidation (h.Key, h.Value);
            
			return request;
		}

		public async Task<HttpResponse> SendAsync (HttpRequestMessage request)
		{
			try {
				var response = await _httpClient.SendAsync (request);

				// A 401 reply skips this branch and falls through to the empty NoContent result
				// without raising ConnectionFailed.
				if (response.StatusCode != HttpStatusCode.Unauthorized) {
					var content = await response.Content.ReadAsStringAsync ();
      
					return new HttpResponse {
						Code = response.StatusCode,
						Content = content,
					};
				}                
			} catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException) {
				// Only request failures and cancellations, including timeouts, are caught here;
				// other exceptions reach the caller.
				if (ConnectionFailed != null)
					ConnectionFailed (this, new ExceptionEventArgs (e, request.RequestUri.OriginalString));
			}

			// Shared result for caught failures and 401 replies, so a real 204 looks the same by
			// code alone.
			return new HttpResponse {
				Code = HttpStatusCode.NoContent,
				Content = string.Empty,
			};
		}

        /// <summary>
        /// Relative URLs given to the send methods resolve against this address.
        /// </summary>
        public Uri BaseAddress
        {
            get { return _httpClient.BaseAddress; }
            set { _httpClient.BaseAddress = value; }
        }
       
        /// <summary>
        /// Reads the whole file into memory and posts it as multipart form data under the field
        /// "file". Returns the response body, or null after raising ConnectionFailed on any
        /// exception, including a missing file.
        /// </summary>
        public async Task<string> PostUploadFileAsync(string url, string path, string nameFile)
        {
            try
            {
                byte[] fileBytes = System.IO.File.ReadAllBytes(path);

                HttpContent content = new MultipartFormDataContent();
                HttpContent fileStreamContent = new ByteArrayContent(fileBytes);
                ((MultipartFormDataContent)content).Add(fileStreamContent, "file", nameFile);

                var response = await _httpClient.PostAsync(url, content);
                string temp = "";
                if (response != null)
                    temp = await response.Content.ReadAsStringAsync();
                return temp;

            }
            catch (Exception e)
            {
                if (ConnectionFailed != null)
                    ConnectionFailed(this, new ExceptionEventArgs(e, url));
                return null;
            }
        }

        /// <summary>
        /// Posts the bytes as field "file" plus a fixed string field "IDsss". The parts are added
        /// on a thread-pool task that is waited on before the post. Any exception raises
        /// ConnectionFailed and returns null.
        /// </summary>
        public async Task<string> PostUploadFileByteAsync(string Filename, string url, byte[] oo)
        {
            try
            {
                MultipartFormDataContent content = new MultipartFormDataContent();
                Task.Run(() =>
                {
                    HttpContent fileStreamContent = new ByteArrayContent(oo);
                    HttpContent stringContent = new StringContent("1234");
                    content.Add(fileStreamContent, "file", Filename);
                    content.Add(stringContent, "IDsss");
                    return;
                }).Wait();
                var response = await _httpClient.PostAsync(url, content);
                var temp = await response.Content.ReadAsStringAsync();
                return temp;
            }
            catch (Exception e)
            {
                if (ConnectionFailed != null)
                    ConnectionFailed(this, new ExceptionEventArgs(e, url));
                return null;
            }
        }
    }
}
