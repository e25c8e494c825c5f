// Stand-in for the outside ILS.Common library: the HTTP client that the licence server API sends through.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ILS.Common.Utility
{
    public interface IHttpHandler
    {
        void SetTokenHeader(string token);
        Task<HttpResponseMessage> GetAsync(Uri uri, CancellationToken token);
        Task<HttpResponseMessage> PostAsync(Uri uri, HttpContent content, CancellationToken token);
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token);
        Task<string> GetResponseContentAsync(HttpResponseMessage response);
    }
}
