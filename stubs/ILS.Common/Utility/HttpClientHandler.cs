// Stand-in for the outside ILS.Common library: IHttpHandler over System.Net.Http.HttpClient.
// A request that gets no answer throws HttpRequestException, which the callers report as 503.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace ILS.Common.Utility
{
    public sealed class HttpClientHandler : IHttpHandler, IDisposable
    {
        private readonly HttpClient _client = new HttpClient();

        public void SetTokenHeader(string token)
        {
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        public Task<HttpResponseMessage> GetAsync(Uri uri, CancellationToken token) => _client.GetAsync(uri, token);

        public Task<HttpResponseMessage> PostAsync(Uri uri, HttpContent content, CancellationToken token) => _client.PostAsync(uri, content, token);

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token) => _client.SendAsync(request, token);

        public Task<string> GetResponseContentAsync(HttpResponseMessage response) => response.Content.ReadAsStringAsync();

        public void Dispose() => _client.Dispose();
    }
}
