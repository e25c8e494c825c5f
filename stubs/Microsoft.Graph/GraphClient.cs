// Stand-in for the Microsoft Graph client's core: the client with its base address, authentication and HTTP provider,
// request builders and the requests they make (JSON over HTTP), and the error a failed request raises.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Microsoft.Graph
{
    public interface IAuthenticationProvider
    {
        /// <summary>Signs the request in (its Authorization header).</summary>
        Task AuthenticateRequestAsync(HttpRequestMessage request);
    }

    public interface IHttpProvider
    {
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request);
    }

    public interface IBaseClient
    {
        string BaseUrl { get; }

        IHttpProvider HttpProvider { get; }
    }

    public sealed class Error
    {
        public string Code { get; set; }

        public string Message { get; set; }

        public override string ToString() => Code + ": " + Message;
    }

    public class ServiceException : Exception
    {
        public ServiceException(Error error, HttpStatusCode statusCode, Exception innerException = null)
            : base(error?.ToString(), innerException)
        {
            Error = error;
            StatusCode = statusCode;
        }

        public Error Error { get; }

        public HttpStatusCode StatusCode { get; }
    }

    /// <summary>Sends each request signed in through the authentication provider.</summary>
    public sealed class HttpProvider : IHttpProvider
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly IAuthenticationProvider _authenticationProvider;

        public HttpProvider(IAuthenticationProvider authenticationProvider)
        {
            _authenticationProvider = authenticationProvider;
        }

        /// <summary>
        /// Each request is sent once. The Graph client's default pipeline retries throttled (429)
        /// and unavailable (503, 504) answers, but this provider passes every answer straight back.
        /// </summary>
        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request)
        {
            if (_authenticationProvider != null)
            {
                await _authenticationProvider.AuthenticateRequestAsync(request).ConfigureAwait(false);
            }

            return await Http.SendAsync(request).ConfigureAwait(false);
        }
    }

    public sealed class GraphServiceClient : IBaseClient
    {
        public GraphServiceClient(string baseUrl, IAuthenticationProvider authenticationProvider)
        {
            BaseUrl = baseUrl.TrimEnd('/');
            HttpProvider = new HttpProvider(authenticationProvider);
        }

        public string BaseUrl { get; }

        public IHttpProvider HttpProvider { get; }

        public DeviceAppManagementRequestBuilder DeviceAppManagement => new DeviceAppManagementRequestBuilder(BaseUrl + "/deviceAppManagement", this);

        public CollectionRequestBuilder<Group, CollectionPage<Group>> Groups => new CollectionRequestBuilder<Group, CollectionPage<Group>>(BaseUrl + "/groups", this);
    }

    public abstract class BaseRequestBuilder
    {
        protected BaseRequestBuilder(string requestUrl, IBaseClient client)
        {
            RequestUrl = requestUrl;
            Client = client;
        }

        public string RequestUrl { get; }

        public IBaseClient Client { get; }

        public string AppendSegmentToRequestUrl(string urlSegment) => RequestUrl + "/" + urlSegment;
    }

    /// <summary>A request to one address: sends a body as JSON and reads the answer as JSON.</summary>
    public class BaseRequest
    {
        internal static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new StringEnumConverter(new CamelCaseNamingStrategy()), new MobileAppConverter() },
        };

        internal BaseRequest(string requestUrl, IBaseClient client)
        {
            RequestUrl = requestUrl;
            Client = client;
        }

        public string RequestUrl { get; }

        public IBaseClient Client { get; }

        internal async Task<T> SendAsync<T>(HttpMethod method, object body)
        {
            using (var request = new HttpRequestMessage(method, RequestUrl))
            {
                if (body != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body, JsonSettings), Encoding.UTF8, "application/json");
                }

                using (var response = await Client.HttpProvider.SendAsync(request).ConfigureAwait(false))
                {
                    var text = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        Error error = null;
                        try
                        {
                            error = JObject.Parse(text)["error"]?.ToObject<Error>();
                        }
                        catch (JsonException)
                        {
                        }

                        throw new ServiceException(error ?? new Error { Code = response.StatusCode.ToString(), Message = response.ReasonPhrase }, response.StatusCode);
                    }

                    return string.IsNullOrWhiteSpace(text) ? default : JsonConvert.DeserializeObject<T>(text, JsonSettings);
                }
            }
        }
    }

    public sealed class EntityRequest<T> : BaseRequest
    {
        internal EntityRequest(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }

        public Task<T> GetAsync() => SendAsync<T>(HttpMethod.Get, null);

        public Task<T> UpdateAsync(T entity) => SendAsync<T>(new HttpMethod("PATCH"), entity);

        public Task DeleteAsync() => SendAsync<object>(HttpMethod.Delete, null);
    }

    public sealed class CollectionRequest<T, TPage> : BaseRequest
        where TPage : ICollection<T>, new()
    {
        internal CollectionRequest(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }

        /// <summary>A page of the collection; where the answer names a next page, the page's NextPageRequest asks for it.</summary>
        public async Task<TPage> GetAsync()
        {
            var page = new TPage();
            var answer = await SendAsync<CollectionResponse<T>>(HttpMethod.Get, null).ConfigureAwait(false);
            foreach (var item in answer?.Value ?? new List<T>())
            {
                page.Add(item);
            }

            if (page is CollectionPage<T> collectionPage && !string.IsNullOrEmpty(answer?.NextLink))
            {
                collectionPage.NextPageRequest = new CollectionRequest<T, CollectionPage<T>>(answer.NextLink, Client);
            }

            return page;
        }

        public Task<T> AddAsync(T entity) => SendAsync<T>(HttpMethod.Post, entity);
    }

    internal sealed class CollectionResponse<T>
    {
        public List<T> Value { get; set; }

        [JsonProperty("@odata.nextLink")]
        public string NextLink { get; set; }
    }

    public class EntityRequestBuilder<T> : BaseRequestBuilder
    {
        public EntityRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }

        public EntityRequest<T> Request() => new EntityRequest<T>(RequestUrl, Client);
    }

    public class CollectionRequestBuilder<T, TPage> : BaseRequestBuilder
        where TPage : ICollection<T>, new()
    {
        public CollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }

        public CollectionRequest<T, TPage> Request() => new CollectionRequest<T, TPage>(RequestUrl, Client);
    }

    public class CollectionPage<T> : List<T>
    {
        /// <summary>The request for the next page, or null on the last one.</summary>
        public CollectionRequest<T, CollectionPage<T>> NextPageRequest { get; internal set; }
    }

    /// <summary>Reads a mobile app as the kind that its "@odata.type" names.</summary>
    internal sealed class MobileAppConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType) => objectType == typeof(MobileApp) || objectType == typeof(MobileLobApp);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            var item = JObject.Load(reader);
            // Only a Win32 LOB app is read as its own type here; any other "@odata.type" gives
            // MobileLobApp or MobileApp, as asked. The Graph client instead makes whatever derived
            // type the name gives.
            var target = string.Equals((string)item["@odata.type"], Win32LobApp.ODataTypeName, StringComparison.Ordinal)
                ? new Win32LobApp()
                : objectType == typeof(MobileLobApp) ? new MobileLobApp() : new MobileApp();
            serializer.Populate(item.CreateReader(), target);
            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }
}
