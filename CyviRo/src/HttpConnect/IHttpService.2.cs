/*
 * Contract for the app's HTTP client: a settable base address, a ConnectionFailed event, and GET
 * and several POST overloads that all return HttpResponse. A raw SendAsync pairs with
 * DefaultRequest, which builds an HttpRequestMessage with optional headers. Cookies are read, set
 * and cleared per URL. The two upload methods return a plain string instead of HttpResponse.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace CyviRo.HttpConnect
{
    public interface IHttpService
    {

        Uri BaseAddress { get; set; }
        event ConnectionFailedHandler ConnectionFailed;


        Task<HttpResponse> GetAsync(string url);
        Task<HttpResponse> GetAsync(string url, Headers additionalHeaders);

        Task<HttpResponse> PostAsync(string url, Dictionary<string, string> data, Headers additionalHeaders);
        Task<HttpResponse> PostAsync(string url, string content, string mediaType, Headers additionalHeaders);
        Task<HttpResponse> PostAsync(string url, Dictionary<string, string> data);
        Task<HttpResponse> PostNoneAuthenAsync(string url, Dictionary<string, string> data);
        Task<HttpResponse> PostAsync(string url, string content, string mediaType);


        Task<HttpResponse> SendAsync(HttpRequestMessage request);

        HttpRequestMessage DefaultRequest(HttpMethod method, string url, Headers headers = null);

        void SetCookie(string url, string cookie);
        string GetCookie(string url);
        void ClearCookie(string url);

        Task<string> PostUploadFileAsync(string url, string path, string nameFile);
        Task<string> PostUploadFileByteAsync(string Filename, string url, byte[] oo);
    }
}
