/*
 * Declares the HTTP operations the app relies on: authenticated or header-driven GET and form
 * POST, cookie access by URL, building and sending requests, the base address, and file uploads.
 * It also exposes an event for failed connections. HttpService's raw-string and unauthenticated
 * POST variants are reachable only through the class itself.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace CyviRo.HttpConnect
{
	public interface IHttpService
	{
		event ConnectionFailedHandler ConnectionFailed;                   
		Task<HttpResponse> GetAsync(string url);
		Task<HttpResponse> GetAsync(string url, Headers additionalHeaders);		
		Task<HttpResponse> PostAsync(string url, Dictionary<string, string> data);
		Task<HttpResponse> PostAsync(string url, Dictionary<string, string> data, Headers additionalHeaders);
		string GetCookie(string url);
		void SetCookie(string url, string cookie);
		void ClearCookie(string url);
		HttpRequestMessage DefaultRequest(HttpMethod method, string url, Headers additionalHeaders);
		Task<HttpResponse> SendAsync(HttpRequestMessage httpRequestMessage);        
        Uri BaseAddress { get; set; }
        Task<string> PostUploadFileAsync(string url, string path, string nameFile);
        Task<string> PostUploadFileByteAsync(string Filename, string url, byte[] oo);
    }
}
