/*
 * Wraps a remote licensing REST service for authentication, entitlement queries, obtaining and
 * updating licenses, machine identity registration and machine deactivation. Every operation
 * except authentication first calls AuthenticateAsync with the supplied user and passes the
 * returned token to the shared HTTP handler. It then builds a URL from the static base URI, sends
 * a JSON body or a bodiless request, and turns the reply into a RestContainer subtype. A 2xx body
 * that contains the RestError type name becomes an ErrorContainer, while non-2xx replies and
 * failed authentication become RestFactory error containers that carry the HTTP status code. The
 * base URI, handler and logger are static, so changing the URI or constructing another instance
 * affects every instance.
 */
using ILS.Common.DataModels;
using ILS.Common.DataModels.Rest;
using ILS.Common.Logging;
using ILS.Common.Utility;
using MILATEC.Server.Api.DataModels;
using MILATEC.Server.Api.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MILATEC.Server.Api
{
    /// <summary>
    /// Implements ILicenseServerApi over an IHttpHandler. Disposing it disposes the static handler
    /// that all instances share.
    /// </summary>
    public class LicenseServerApi : ILicenseServerApi, IDisposable
    {
        /// <summary>
        /// Base for every request path, starting at the production value. It is static, so
        /// UseLocalUri and UseCustomUri change it for all instances, and also for paths built by
        /// later calls on instances that already exist.
        /// </summary>
        private static Uri _baseUri = new Uri("https://portal.licensing.example/Api");
        /// <summary>
        /// Alternative base kept as a string constant. This class itself switches bases only
        /// through UseLocalUri and UseCustomUri.
        /// </summary>
        public const string BASE_URI_QA = "https://portalqa.licensing.example/Api";
        /// <summary>
        /// Base that UseLocalUri installs: plain HTTP on a local port.
        /// </summary>
        public const string BASE_URI_TEST = "http://localhost:3896";
        /// <summary>
        /// Transport for every request. Both constructors assign it, so the most recently
        /// constructed instance decides the handler used by all instances. Each authenticated
        /// operation sets its token on this handler before sending.
        /// </summary>
        private static IHttpHandler _client;
        /// <summary>
        /// Shared logger, replaced by each constructor. In this class only InitializeAsync writes
        /// to it.
        /// </summary>
        private static ILogger _logger;
        /// <summary>
        /// Token from the latest successful authentication by this instance. Each successful
        /// AuthenticateAsync overwrites it, and that call's result is built from it.
        /// </summary>
        private string _token;

        /// <summary>
        /// Reads the static base, so it reflects a change made through any instance.
        /// </summary>
        public static Uri BaseUri => _baseUri;

        /// <summary>
        /// Creates the library's default HTTP handler and replaces the static handler and logger
        /// for all instances.
        /// </summary>
        public LicenseServerApi(ILogger logger)
        {
            _client = new ILS.Common.Utility.HttpClientHandler();
            _logger = logger;
        }

        /// <summary>
        /// Takes any IHttpHandler, so callers can substitute the transport. Like the other
        /// constructor, it overwrites the static handler and logger shared by all instances.
        /// </summary>
        public LicenseServerApi(IHttpHandler client, ILogger logger)
        {
            _client = client;
            _logger = logger;
        }

        /// <summary>
        /// The cast is explicit, so a handler that does not implement IDisposable makes this throw
        /// InvalidCastException. The null-conditional only skips a null handler. Because the
        /// handler is static, disposing one instance disposes the handler every instance uses.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)_client)?.Dispose();
        }

        /// <summary>
        /// Switches the shared base to the local test address. Paths built by later calls on any
        /// instance use it.
        /// </summary>
        public void UseLocalUri()
        {
            _baseUri = new Uri(BASE_URI_TEST);
        }

        /// <summary>
        /// Rejects a null URI before replacing the shared base. The URI is inserted into paths with
        /// string.Format exactly as given.
        /// </summary>
        public void UseCustomUri(Uri uri)
        {
            Argument.Null(uri, "uri" + Resources.ParameterIsRequired);
            _baseUri = uri;
        }

        /// <summary>
        /// Makes no network call. It only writes a log line on a thread-pool task.
        /// </summary>
        public Task InitializeAsync(CancellationToken token)
        {
            Argument.Null(token, Resources.CancellationTokenRequestIsRequired);
            // Passing the token to Task.Run means that if it is already cancelled, the returned
            // task ends up cancelled and the log line is not written.
            return Task.Run(() => 
            {
                _logger.Info("Initializing the License Server API v1.");

            }, token);
        }

        /// <summary>
        /// Posts the credentials as JSON. On a 2xx reply whose body deserializes, it stores and
        /// returns the token text; otherwise it returns the reply's status code. Only
        /// HttpRequestException is caught, so cancellation and other exceptions reach the caller.
        /// </summary>
        public async Task<AuthenticationResponse> AuthenticateAsync(UserDto user, CancellationToken token)
        {
            LEAServerUtility.CheckForNull(user, "user" + Resources.ParameterIsRequired);
            // The base is formatted with the invariant culture and the service path is appended.
            // For example, the default base yields its "/Api" path followed by
            // "/AuthenticationService.svc/Authenticate".
            string path = string.Format(CultureInfo.InvariantCulture, "{0}/AuthenticationService.svc/Authenticate", _baseUri);
            UserAdmin userAdmin = new UserAdmin
            {
                User = user.UserName,
                Password = user.Password
            };
            // The body is the UserAdmin object serialized with Newtonsoft's default settings,
            // carrying the user name and password from the UserDto.
            string json = JsonConvert.SerializeObject(userAdmin);

            try
            {
                using (StringContent content = new StringContent(json, Encoding.UTF8, "application/json"))
                using (HttpResponseMessage response = await _client.PostAsync(new Uri(path), content, token).ConfigureAwait(false))
                {
                    // Only a 2xx reply is read. Any other code goes straight to the status-only
                    // result below.
                    if (response.IsSuccessStatusCode)
                    {
                        json = await _client.GetResponseContentAsync(response).ConfigureAwait(false);
                        AuthenticationResponse authContainer = JsonConvert.DeserializeObject<AuthenticationResponse>(json);

                        // A body that is JSON null deserializes to null. That case falls through
                        // to the status-only result, which carries the 2xx code but no token.
                        if (authContainer != null)
                        {
                            // The token is kept on the instance, and the returned response carries
                            // only the token text.
                            _token = authContainer.Text;
                            return new AuthenticationResponse
                            {
                                Text = _token,
                            };
                        }
                    }

                    // Maps non-success replies to their code. For example, a 401 sends callers
                    // into their Unauthorized branch, and a 500 sends them into the generic
                    // server-error branch with 500.
                    return new AuthenticationResponse(response.StatusCode);
                }
            }
            catch (HttpRequestException)
            {
                // A transport failure such as a refused connection becomes 503. Callers then build
                // a ServerError container carrying statusCode 503.
                return new AuthenticationResponse(HttpStatusCode.ServiceUnavailable);
            }
        }

        /// <summary>
        /// Fetches the entitled-product list from a ByOrganization path whose organization segment
        /// is fixed in the format string. It returns an EntitlementContainer, an ErrorContainer, or
        /// a RestFactory error.
        /// </summary>
        public async Task<RestContainer> GetEntitlementByProductAsync(UserDto user, string productName, string productVersion, CancellationToken token)
        {
            Argument.Null(user, Resources.UserIsRequired);
            string path = string.Format(CultureInfo.InvariantCulture, "{0}/EntitledProductService.svc/EntitledProducts/ByOrganization/203338", _baseUri);
            
            // Every operation authenticates again before its own request, so each call makes two
            // HTTP round trips, and the token comes from this call rather than from _token.
            AuthenticationResponse authResponse = await AuthenticateAsync(user, token).ConfigureAwait(false);

            // Only OK counts as authenticated. Unauthorized maps to a 401 error container; any
            // other code, including the 503 from a transport failure, maps to a ServerError
            // container carrying that code. The same three-way split recurs in every operation
            // below.
            if (authResponse.StatusCode == HttpStatusCode.OK)
            {
                // The token has to be on the shared handler before SendAsync runs, which is why
                // this step comes before building the request.
                _client.SetTokenHeader(authResponse.Text);

                using (HttpRequestMessage request = new HttpRequestMessage()
                {
                    RequestUri = new Uri(path),
                    Method = HttpMethod.Get,
                })
                using (HttpResponseMessage response = await _client.SendAsync(request, token).ConfigureAwait(false))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        string json = await _client.GetResponseContentAsync(response).ConfigureAwait(false);

                        // A 2xx reply can still carry an error. The body is read as an
                        // ErrorContainer whenever its text contains the full name of the RestError
                        // type anywhere, and as the success type otherwise.
                        if (!json.Contains(typeof(RestError).ToString()))
                        {
                            return JsonConvert.DeserializeObject<EntitlementContainer>(json);
                        }
                        else
                        {
                            return JsonConvert.DeserializeObject<ErrorContainer>(json);
                        }
                    }
                    else
                    {
                        // The status enum is formatted by name. For example, a 404 gives "Server
                        // error : NotFound", and statusCode is set to 404.
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "Server error : {0}", response.StatusCode);
                        RestContainer endpointError = RestFactory.CreateError(errorMessage, new Uri(path));
                        endpointError.statusCode = (int)response.StatusCode;
                        return endpointError;
                    }
                }
            }
            else if (authResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The message reads "User is not authorized : Unauthorized", and statusCode is set
                // to the literal 401.
                string notAuthorizedMessage = string.Format(CultureInfo.InvariantCulture, "User is not authorized : {0}", HttpStatusCode.Unauthorized);
                RestContainer authError = RestFactory.CreateError(notAuthorizedMessage, new Uri(path));
                authError.statusCode = 401;
                return authError;
            }
            else
            {
                // Keeps the authentication status. For example, a transport failure gives
                // statusCode 503 with the ServerError resource text.
                RestContainer serverError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                serverError.statusCode = (int)authResponse.StatusCode;
                return serverError;
            }
        }

        /// <summary>
        /// Checks the license request before the user, then queries availability for one group,
        /// version and machine with a GET.
        /// </summary>
        public async Task<RestContainer> GetEntitlementsByGroupAsync(UserDto user, LicenseRequestDto licenseRequest, CancellationToken token)
        {
            LEAServerUtility.CheckForNull(licenseRequest, "licenseRequest" + Resources.ParameterIsRequired);
            LEAServerUtility.CheckForNull(user, Resources.UserIsRequired);
            
            // The three values are inserted unescaped as path segments. For example, group G,
            // version 2 and machine M1 give "AvailableByGroupAndVersion/G/2/M1", and a null value
            // leaves its segment empty.
            string path = string.Format(CultureInfo.InvariantCulture, "{0}/EntitledProductUsageService.svc/AvailableByGroupAndVersion/{1}/{2}/{3}",
                _baseUri,
                licenseRequest.ProductGroup,
                licenseRequest.ProductVersion,
                licenseRequest.MachineId);

            // A null user has already been rejected above, so AuthenticateAsync's own check does
            // not trigger here.
            AuthenticationResponse authResponse = await AuthenticateAsync(user, token).ConfigureAwait(false);

            if (authResponse.StatusCode == HttpStatusCode.OK)
            {
                _client.SetTokenHeader(authResponse.Text);

                using (HttpRequestMessage request = new HttpRequestMessage()
                {
                    RequestUri = new Uri(path),
                    Method = HttpMethod.Get,
                })
                using (HttpResponseMessage response = await _client.SendAsync(request, token).ConfigureAwait(false))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        string json = await _client.GetResponseContentAsync(response).ConfigureAwait(false);

                        if (!json.Contains(typeof(RestError).ToString()))
                        {
                            EntitlementContainer entitleResponse = JsonConvert.DeserializeObject<EntitlementContainer>(json);
                            return entitleResponse;
                        }
                        else
                        {
                            return JsonConvert.DeserializeObject<ErrorContainer>(json);
                        }
                    }
                    else
                    {
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "Server error : {0}", response.StatusCode);
                        RestContainer endpointError = RestFactory.CreateError(errorMessage, new Uri(path));
                        endpointError.statusCode = (int)response.StatusCode;
                        return endpointError;
                    }
                }
            }
            else if (authResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                string notAuthorizedMessage = string.Format(CultureInfo.InvariantCulture, "User is not authorized : {0}", HttpStatusCode.Unauthorized);
                RestContainer authError = RestFactory.CreateError(notAuthorizedMessage, new Uri(path));
                authError.statusCode = 401;
                return authError;
            }
            else
            {
                RestContainer serverError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                serverError.statusCode = (int)authResponse.StatusCode;
                return serverError;
            }
        }

        /// <summary>
        /// Obtains a single license. The shared helper does the authentication and the POST and
        /// returns the status plus raw JSON, so this method only chooses the container type. The
        /// null checks run inside the helper, after the path is built.
        /// </summary>
        public async Task<RestContainer> GetLicenseAsync(UserDto user, LicenseRequestDto licenseRequest, CancellationToken token)
        {
            string path = string.Format(CultureInfo.InvariantCulture, "{0}/EntitledProductUsageService.svc/Obtain", _baseUri);

            // The Obtain path is passed in, so the same helper also serves ObtainByGroup.
            LicenseKeyResponse licenseResponse = await GetLicensesInternalAsync(user, licenseRequest, path, token).ConfigureAwait(false);
            if (licenseResponse.StatusCode == HttpStatusCode.OK)
            {
                // Only an exact OK reaches this line. A different 2xx code such as 201 takes the
                // ServerError branch with statusCode 201, even though the helper kept the body.
                LicenseContainer container = JsonConvert.DeserializeObject<LicenseContainer>(licenseResponse.Content);
                return container;
            }
            else if (licenseResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                // Unauthorized can come either from authentication or from an error payload whose
                // statusCode is 401, which the helper turns into this status.
                string notAuthorizedMessage = string.Format(CultureInfo.InvariantCulture, "User is not authorized : {0}", HttpStatusCode.Unauthorized);
                RestContainer authError = RestFactory.CreateError(notAuthorizedMessage, new Uri(path));
                authError.statusCode = 401;
                return authError;
            }
            else
            {
                // This branch covers non-2xx replies and error payloads with any other code. For
                // example, an error payload with statusCode 409 ends up here with 409.
                RestContainer serverError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                serverError.statusCode = (int)licenseResponse.StatusCode;
                return serverError;
            }
        }

        /// <summary>
        /// Obtains several licenses in one POST to ObtainMultiple and returns a
        /// LicenseElementArrayContainer on success.
        /// </summary>
        public async Task<RestContainer> GetLicensesAsync(UserDto user, List<LicenseRequestDto> licenseRequests, CancellationToken token)
        {
            Argument.Null(user, Resources.UserIsRequired);
            Argument.Null(licenseRequests, Resources.LicenseRequestsMustNotBeNull);

            string path = string.Format(CultureInfo.InvariantCulture, "{0}/EntitledProductUsageService.svc/ObtainMultiple", _baseUri);

            AuthenticationResponse authResponse = await AuthenticateAsync(user, token).ConfigureAwait(false);
            if (authResponse.StatusCode == HttpStatusCode.OK)
            {
                _client.SetTokenHeader(authResponse.Text);
                // The whole list is serialized as a JSON array. An empty list is still sent, as
                // "[]".
                string json = JsonConvert.SerializeObject(licenseRequests);

                using (StringContent content = new StringContent(json, Encoding.UTF8, "application/json"))
                using (HttpResponseMessage response = await _client.PostAsync(new Uri(path), content, token).ConfigureAwait(false))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        json = await _client.GetResponseContentAsync(response).ConfigureAwait(false);
                        // The same RestError name check as the other operations decides between
                        // the element array and an ErrorContainer.
                        if (!json.Contains(typeof(RestError).ToString()))
                        {
                            return JsonConvert.DeserializeObject<LicenseElementArrayContainer>(json);
                        }
                        else
                        {
                            return JsonConvert.DeserializeObject<ErrorContainer>(json);
                        }
                    }
                    else
                    {
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "Server error : {0}", response.StatusCode);
                        RestContainer endpointError = RestFactory.CreateError(errorMessage, new Uri(path));
                        endpointError.statusCode = (int)response.StatusCode;
                        return endpointError;
                    }
                }
            }
            else if (authResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                string notAuthorizedMessage = string.Format(CultureInfo.InvariantCulture, "User is not authorized : {0}", HttpStatusCode.Unauthorized);
                RestContainer authError = RestFactory.CreateError(notAuthorizedMessage, new Uri(path));
                authError.statusCode = 401;
                return authError;
            }
            else
            {
                RestContainer serverError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                serverError.statusCode = (int)authResponse.StatusCode;
                return serverError;
            }
        }

        /// <summary>
        /// Obtains licenses for a product group through the shared helper and reads the OK body as
        /// a LicenseArrayContainer. The other status cases map exactly as in GetLicenseAsync.
        /// </summary>
        public async Task<RestContainer> GetLicensesByGroupAsync(UserDto user, LicenseRequestDto licenseRequest, CancellationToken token)
        {
            // Only the endpoint differs from GetLicenseAsync. The request body is again the single
            // serialized LicenseRequestDto.
            string path = string.Format(CultureInfo.InvariantCulture, "{0}/EntitledProductUsageService.svc/ObtainByGroup", _baseUri);

            LicenseKeyResponse licenseResponse = await GetLicensesInternalAsync(user, licenseRequest, path, token).ConfigureAwait(false);
            if (licenseResponse.StatusCode == HttpStatusCode.OK)
            {
                LicenseArrayContainer container = JsonConvert.DeserializeObject<LicenseArrayContainer>(licenseResponse.Content);
                return container;
            }
            else if (licenseResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                string notAuthorizedMessage = string.Format(CultureInfo.InvariantCulture, "User is not authorized : {0}", HttpStatusCode.Unauthorized);
                RestContainer authError = RestFactory.CreateError(notAuthorizedMessage, new Uri(path));
                authError.statusCode = 401;
                return authError;
            }
            else
            {
                RestContainer serverError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                serverError.statusCode = (int)licenseResponse.StatusCode;
                return serverError;
            }
        }

        /// <summary>
        /// Lists the licenses consumed by one machine and returns a LicenseArrayContainer, an
        /// ErrorContainer, or a RestFactory error.
        /// </summary>
        public async Task<RestContainer> GetLicensesConsumedAsync(UserDto user, string machineId, CancellationToken token)
        {
            Argument.Null(user, Resources.UserIsRequired);
            Argument.Null(machineId, Resources.MachineIdIsRequired);

            // The machine id is appended unescaped. An empty string passes the null check and
            // yields a path ending in "Consumed/".
            string path = string.Format(CultureInfo.InvariantCulture, "{0}/EntitledProductUsageService.svc/Consumed/{1}", _baseUri, machineId);

            AuthenticationResponse authResponse = await AuthenticateAsync(user, token).ConfigureAwait(false);

            if (authResponse.StatusCode == HttpStatusCode.OK)
            {
                _client.SetTokenHeader(authResponse.Text);

                // Uses the handler's GetAsync directly rather than building a request message;
                // there is no body to dispose.
                using (HttpResponseMessage response = await _client.GetAsync(new Uri(path), token).ConfigureAwait(false))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        string json = await _client.GetResponseContentAsync(response).ConfigureAwait(false);

                        if (!json.Contains(typeof(RestError).ToString()))
                        {
                            return JsonConvert.DeserializeObject<LicenseArrayContainer>(json);
                        }
                        else
                        {
                            return JsonConvert.DeserializeObject<ErrorContainer>(json);
                        }
                    }
                    else
                    {
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "Server error : {0}", response.StatusCode);
                        RestContainer endpointError = RestFactory.CreateError(errorMessage, new Uri(path));
                        endpointError.statusCode = (int)response.StatusCode;
                        return endpointError;
                    }
                }
            }
            else if (authResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                string notAuthorizedMessage = string.Format(CultureInfo.InvariantCulture, "User is not authorized : {0}", HttpStatusCode.Unauthorized);
                RestContainer authError = RestFactory.CreateError(notAuthorizedMessage, new Uri(path));
                authError.statusCode = 401;
                return authError;
            }
            else
            {
                RestContainer serverError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                serverError.statusCode = (int)authResponse.StatusCode;
                return serverError;
            }
        }

        /// <summary>
        /// Authenticates and POSTs one license request to the given path. It returns only a status
        /// and raw JSON so that callers pick the container type. The status is the reply code on
        /// success, the error payload's own code when the body is an error, or the failing
        /// authentication code.
        /// </summary>
        private async Task<LicenseKeyResponse> GetLicensesInternalAsync(UserDto user, LicenseRequestDto licenseRequest, string path, CancellationToken token)
        {
            Argument.Null(user, Resources.UserIsRequired);
            Argument.Null(licenseRequest, Resources.LicenseRequestIsRequired);

            // This helper returns no RestContainer, so authentication codes are passed back as the
            // status for the callers' Unauthorized and ServerError branches.
            AuthenticationResponse authResponse = await AuthenticateAsync(user, token).ConfigureAwait(false);

            if (authResponse.StatusCode == HttpStatusCode.OK)
            {
                _client.SetTokenHeader(authResponse.Text);
                // The request body is the single LicenseRequestDto serialized with Newtonsoft
                // defaults.
                string json = JsonConvert.SerializeObject(licenseRequest);
                using (StringContent content = new StringContent(json, Encoding.UTF8, "application/json"))
                using (HttpResponseMessage response = await _client.PostAsync(new Uri(path), content, token).ConfigureAwait(false))
                {
                    // A new result object is built for each reply. Its Content stays null unless a
                    // body is read below.
                    LicenseKeyResponse licenseResponse = new LicenseKeyResponse();

                    if (response.IsSuccessStatusCode)
                    {
                        json = await _client.GetResponseContentAsync(response).ConfigureAwait(false);
                        if (!json.Contains(typeof(RestError).ToString()))
                        {
                            // The actual 2xx code is kept as it is, so a 201 reaches callers as
                            // Created rather than OK.
                            licenseResponse.StatusCode = response.StatusCode;
                            licenseResponse.Content = json;
                            return licenseResponse;
                        }
                        else
                        {
                            // The error JSON is parsed here only to lift out its status code. The
                            // raw text is still returned as Content.
                            ErrorContainer errorContainer = JsonConvert.DeserializeObject<ErrorContainer>(json);
                            // Enum.ToObject accepts any integer. For example, 401 becomes
                            // Unauthorized, 409 becomes Conflict, and a number with no named
                            // member still converts to that numeric value.
                            HttpStatusCode code = (HttpStatusCode)Enum.ToObject(typeof(HttpStatusCode), errorContainer.statusCode);
                            licenseResponse.StatusCode = code;
                            licenseResponse.Content = json;
                            return licenseResponse;
                        }
                    }
                    else
                    {
                        // For a non-2xx reply the body is not read, so callers get only the code
                        // and Content stays null.
                        licenseResponse.StatusCode = response.StatusCode;
                        return licenseResponse;
                    }
                }
            }
            else
            {
                // Authentication failed, so no request is sent and the authentication code, such
                // as 401 or 503, is passed through.
                return new LicenseKeyResponse
                {
                    StatusCode = authResponse.StatusCode
                };
            }
        }

        /// <summary>
        /// Registers a client identity by POSTing the registration DTO, and reads a success body as
        /// a DidContainer.
        /// </summary>
        public async Task<RestContainer> RegisterAsync(UserDto user, ClientRegistrationDto reg, CancellationToken token)
        {
            Argument.Null(user, Resources.UserIsRequired);
            Argument.Null(reg, Resources.ClientRegistrationIsRequired);

            string path = string.Format(CultureInfo.InvariantCulture, "{0}/DecentralizedIdentityService.svc/Register", _baseUri);
            AuthenticationResponse authResponse = await AuthenticateAsync(user, token).ConfigureAwait(false);

            if (authResponse.StatusCode == HttpStatusCode.OK)
            {
                _client.SetTokenHeader(authResponse.Text);
                // The registration DTO is serialized with Newtonsoft defaults after the token is
                // set.
                string json = JsonConvert.SerializeObject(reg);

                using (StringContent content = new StringContent(json, Encoding.UTF8, "application/json"))
                using (HttpResponseMessage response = await _client.PostAsync(new Uri(path), content, token).ConfigureAwait(false))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        json = await _client.GetResponseContentAsync(response).ConfigureAwait(false);

                        if (!json.Contains(typeof(RestError).ToString()))
                        {
                            return JsonConvert.DeserializeObject<DidContainer>(json);
                        }
                        else
                        {
                            return JsonConvert.DeserializeObject<ErrorContainer>(json);
                        }
                    }
                    else
                    {
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "Server error : {0}", response.StatusCode);
                        RestContainer endpointError = RestFactory.CreateError(errorMessage, new Uri(path));
                        endpointError.statusCode = (int)response.StatusCode;
                        return endpointError;
                    }
                }
            }
            else if (authResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                string notAuthorizedMessage = string.Format(CultureInfo.InvariantCulture, "User is not authorized : {0}", HttpStatusCode.Unauthorized);
                RestContainer authError = RestFactory.CreateError(notAuthorizedMessage, new Uri(path));
                authError.statusCode = 401;
                return authError;
            }
            else
            {
                RestContainer serverError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                serverError.statusCode = (int)authResponse.StatusCode;
                return serverError;
            }
        }

        /// <summary>
        /// Sends a machine-identity change as a PUT built as an explicit request message, because
        /// the handler is only given PostAsync, GetAsync and SendAsync here. A success body is read
        /// as a DidContainer.
        /// </summary>
        public async Task<RestContainer> UpdateMachineIdAsync(UserDto user, MachineIdentityChangeDto changeReq, CancellationToken token)
        {
            Argument.Null(user, Resources.UserIsRequired);
            Argument.Null(changeReq, Resources.MachineIdChangeRequestIsRequired);

            string path = string.Format(CultureInfo.InvariantCulture, "{0}/DecentralizedIdentityService.svc/Update", _baseUri);
            AuthenticationResponse authResponse = await AuthenticateAsync(user, token).ConfigureAwait(false);
            
            if (authResponse.StatusCode == HttpStatusCode.OK)
            {
                _client.SetTokenHeader(authResponse.Text);

                string json = JsonConvert.SerializeObject(changeReq);
                // The content is owned by both the using block and the request. Both are disposed
                // only after the response has been read, because the using blocks close after the
                // awaited send.
                using (StringContent content = new StringContent(json, Encoding.UTF8, "application/json"))
                using (HttpRequestMessage request = new HttpRequestMessage()
                {
                    RequestUri = new Uri(path),
                    Method = HttpMethod.Put,
                    Content = content
                })
                using (HttpResponseMessage response = await _client.SendAsync(request, token).ConfigureAwait(false))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        json = await _client.GetResponseContentAsync(response).ConfigureAwait(false);

                        if (!json.Contains(typeof(RestError).ToString()))
                        {
                            // Same success type as RegisterAsync, read on the Update endpoint.
                            return JsonConvert.DeserializeObject<DidContainer>(json);
                        }
                        else
                        {
                            return JsonConvert.DeserializeObject<ErrorContainer>(json);
                        }
                    }
                    else
                    {
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "Server error : {0}", response.StatusCode);
                        RestContainer endpointError = RestFactory.CreateError(errorMessage, new Uri(path));
                        endpointError.statusCode = (int)response.StatusCode;
                        return endpointError;
                    }
                }
            }
            else if (authResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                string notAuthorizedMessage = string.Format(CultureInfo.InvariantCulture, "User is not authorized : {0}", HttpStatusCode.Unauthorized);
                RestContainer authError = RestFactory.CreateError(notAuthorizedMessage, new Uri(path));
                authError.statusCode = 401;
                return authError;
            }
            else
            {
                RestContainer serverError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                serverError.statusCode = (int)authResponse.StatusCode;
                return serverError;
            }
        }

        /// <summary>
        /// PUTs a machine-identity change to the UpdateUsage endpoint and reads the updated
        /// licenses as a LicenseArrayContainer.
        /// </summary>
        public async Task<RestContainer> ResignLicensesAsync(UserDto user, MachineIdentityChangeDto changeReq, CancellationToken token)
        {
            Argument.Null(user, Resources.UserIsRequired);            
            Argument.Null(changeReq, Resources.MachineIdIsRequired);

            // Unlike UpdateMachineIdAsync, this uses the usage service even though it sends the
            // same DTO type.
            string path = string.Format(CultureInfo.InvariantCulture, "{0}/EntitledProductUsageService.svc/UpdateUsage", _baseUri);            
            AuthenticationResponse authResponse = await AuthenticateAsync(user, token).ConfigureAwait(false);

            if (authResponse.StatusCode == HttpStatusCode.OK)
            {
                _client.SetTokenHeader(authResponse.Text);

                // The change request is serialized with Newtonsoft defaults and sent as the PUT
                // body.
                string json = JsonConvert.SerializeObject(changeReq);
                using (StringContent content = new StringContent(json, Encoding.UTF8, "application/json"))
                using (HttpRequestMessage request = new HttpRequestMessage()
                {
                    RequestUri = new Uri(path),
                    Method = HttpMethod.Put,
                        Content = content
                })
                using (HttpResponseMessage response = await _client.SendAsync(request, token).ConfigureAwait(false))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        json = await _client.GetResponseContentAsync(response).ConfigureAwait(false);

                        if (!json.Contains(typeof(RestError).ToString()))
                        {
                            return JsonConvert.DeserializeObject<LicenseArrayContainer>(json);
                        }
                        else
                        {
                            return JsonConvert.DeserializeObject<ErrorContainer>(json);
                        }
                    }
                    else
                    {
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "Server error : {0}", response.StatusCode);
                        RestContainer endpointError = RestFactory.CreateError(errorMessage, new Uri(path));
                        endpointError.statusCode = (int)response.StatusCode;
                        return endpointError;
                    }
                }
            }
            else if (authResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                string notAuthorizedMessage = string.Format(CultureInfo.InvariantCulture, "User is not authorized : {0}", HttpStatusCode.Unauthorized);
                RestContainer authError = RestFactory.CreateError(notAuthorizedMessage, new Uri(path));
                authError.statusCode = 401;
                return authError;
            }
            else
            {
                RestContainer serverError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                serverError.statusCode = (int)authResponse.StatusCode;
                return serverError;
            }
        }

        /// <summary>
        /// Sends a DELETE for one machine's usage record. On success it returns a read-only
        /// container instead of reading a reply body.
        /// </summary>
        public async Task<RestContainer> DeactivateMachineAsync(UserDto user, string machineId, CancellationToken token)
        {
            Argument.Null(user, Resources.UserIsRequired);            
            Argument.Null(machineId, Resources.MachineIdIsRequired);
            
            // The machine id goes unescaped inside parentheses as the record key. For example, M1
            // gives "EntitledProductUsages(M1)".
            string path = string.Format(CultureInfo.InvariantCulture, "{0}/EntitledProductUsageService.svc/EntitledProductUsages({1})",
                _baseUri,
                machineId);

            AuthenticationResponse authResponse = await AuthenticateAsync(user, token).ConfigureAwait(false);
            if (authResponse.StatusCode == HttpStatusCode.OK)
            {
                _client.SetTokenHeader(authResponse.Text);

                using (HttpRequestMessage request = new HttpRequestMessage()
                {
                    RequestUri = new Uri(path),
                    Method = HttpMethod.Delete,
                })
                using (HttpResponseMessage response = await _client.SendAsync(request, token).ConfigureAwait(false))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        // Any 2xx reply produces a single read-only container named "Delete"
                        // holding true, tagged with the request URI. The response body is never
                        // read.
                        return RestFactory.CreateSingleReadOnly("Delete", true, new Uri(path));
                    }
                    else
                    {
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "Server error : {0}", response.StatusCode);
                        RestContainer endpointError = RestFactory.CreateError(errorMessage, new Uri(path));
                        endpointError.statusCode = (int)response.StatusCode;
                        return endpointError;
                    }
                }
            }
            else if (authResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                string notAuthorizedMessage = string.Format(CultureInfo.InvariantCulture, "User is not authorized : {0}", HttpStatusCode.Unauthorized);
                RestContainer authError = RestFactory.CreateError(notAuthorizedMessage, new Uri(path));
                authError.statusCode = 401;
                return authError;
            }
            else
            {
                RestContainer serverError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                serverError.statusCode = (int)authResponse.StatusCode;
                return serverError;
            }
        }

        /// <summary>
        /// PUTs a single license request to UpdateQuantity and reads a success body as a
        /// LicenseContainer.
        /// </summary>
        public async Task<RestContainer> UpdateLicenseUsageAsync(UserDto user, LicenseRequestDto licenseRequest, CancellationToken token)
        {
            Argument.Null(user, Resources.UserIsRequired);
            Argument.Null(licenseRequest, Resources.LicenseRequestIsRequired);

            string path = string.Format(CultureInfo.InvariantCulture, "{0}/EntitledProductUsageService.svc/UpdateQuantity", _baseUri);

            AuthenticationResponse authResponse = await AuthenticateAsync(user, token).ConfigureAwait(false);
            if (authResponse.StatusCode == HttpStatusCode.OK)
            {
                _client.SetTokenHeader(authResponse.Text);
                // The same LicenseRequestDto shape used for obtaining licenses is the PUT body
                // here.
                string json = JsonConvert.SerializeObject(licenseRequest);

                using (StringContent content = new StringContent(json, Encoding.UTF8, "application/json"))
                using (HttpRequestMessage request = new HttpRequestMessage()
                {
                    RequestUri = new Uri(path),
                    Method = HttpMethod.Put,
                    Content = content
                })
                using (HttpResponseMessage response = await _client.SendAsync(request, token).ConfigureAwait(false))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        json = await _client.GetResponseContentAsync(response).ConfigureAwait(false);
                        if (!json.Contains(typeof(RestError).ToString()))
                        {
                            // Single-license container, the same success type as GetLicenseAsync.
                            return JsonConvert.DeserializeObject<LicenseContainer>(json);
                        }
                        else
                        {
                            return JsonConvert.DeserializeObject<ErrorContainer>(json);
                        }
                    }
                    else
                    {
                        // Unlike the other operations, a non-2xx reply here uses the ServerError
                        // resource text rather than the status name. The code is still copied into
                        // statusCode.
                        RestContainer endpointError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                        endpointError.statusCode = (int)response.StatusCode;
                        return endpointError;
                    }
                }
            }
            else if (authResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                string notAuthorizedMessage = string.Format(CultureInfo.InvariantCulture, "User is not authorized : {0}", HttpStatusCode.Unauthorized);
                RestContainer authError = RestFactory.CreateError(notAuthorizedMessage, new Uri(path));
                authError.statusCode = 401;
                return authError;
            }
            else
            {
                RestContainer serverError = RestFactory.CreateError(Resources.ServerError, new Uri(path));
                serverError.statusCode = (int)authResponse.StatusCode;
                return serverError;
            }
        }
    }
}
