/*
 * Turns activation requests into license containers, either online or from files. Online
 * activation builds a request with ActivationRequestBuilder, encodes it as binary XML through
 * DataContractSerializer and posts it to the activation URI. ActivateInternalAsync then decodes
 * the reply with LicenseContainerSerializer, or converts a failed reply or transport error into a
 * licensing, connection or timeout exception. Offline activation reads an XML ActivateResponse
 * file and checks its license through the native validator. An invalid license makes the offline
 * methods return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using MELRERO.Core;
using MELRERO.Core.Net.Http;
using MELRERO.Core.Xml;
using MELRERO.Licensing.Client.Properties;
using MELRERO.Licensing.Common;
using MELRERO.Licensing.Serialization;
using MELRERO.Licensing.Serialization.V8;

namespace MELRERO.Licensing.Client
{
    /// <summary>
    /// Represents a client for LicenseServer service.
    /// </summary>
    public static class LicenseClient
    {
        /// <summary>
        /// Activates the specified set of activation keys.
        /// </summary>
        /// <param name="activationKeys">The activation keys to be activated.</param>
        /// <param name="activationUri">The URI of activation service.</param>
        /// <param name="productSpecification">The product specification.</param>
        /// <param name="cancellationToken">Cancellation token, allowing to cancel asynchronous operation.</param>
        /// <returns>License container with activation keys as specified on activation keys list, and corresponding STLicense.</returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "In this case Uri is a wrapper around a string.")]
        public static Task<LicenseContainer> ActivateAsync(IReadOnlyCollection<STActivationKey> activationKeys, Uri activationUri, ProductSpecification productSpecification, CancellationToken cancellationToken)
        {
            Argument.NotNull(activationUri, "activationUri");

            // The request is encoded before any network work, so argument errors from the builder
            // surface before a connection is made.
            byte[] encodedContent = SerializeRequest(ActivationRequestBuilder.Create(activationKeys, productSpecification));
            return ActivateInternalAsync(activationUri, cancellationToken, encodedContent);
        }

        /// <summary>
        /// Activates all activation keys contained in the activation response passed in this method (typically as <see cref="ST.Licensing.Common.LicenseContainerSerializer" /> decoded object).
        /// </summary>
        /// <param name="filePath">Path to the osactivation file to be activated.</param>
        /// <returns>
        /// License container with activation keys as specified on activation keys list, and corresponding STLicense.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "In this case Uri is a wrapper around a string.")]
        public static LicenseContainer ActivateOffline(string filePath)
        {
            // The offline file is read through the default Stream overload, which expects XML
            // text, unlike the binary XML posted online.
            DataContractSerializer serializer = new DataContractSerializer(typeof(ActivateResponse));

            ActivateResponse response;
            try
            {
                using (System.IO.FileStream stream = File.OpenRead(filePath))
                {
                    response = (ActivateResponse)serializer.ReadObject(stream);
                }
            }

            catch (IOException ex)
            {
                // File access and format errors are both rewrapped as LicensingException with
                // ErrorNumber.Unknown, keeping the original as the inner exception.
                throw new LicensingException(ErrorNumber.Unknown, ex.Message, ex);
            }
            catch (SerializationException ex)
            {
                throw new LicensingException(ErrorNumber.Unknown, ex.Message, ex);
            }

            // Validation runs in the native library against the capability bytes, their signature
            // and the key. A failure is reported by returning null, not by throwing, so callers
            // must check for null.
            if (!License.Validate(response.License.Capabilities, response.License.Validation, response.License.ActivationKey))
            {
                return null;
            }

            // Each key DTO becomes an ActivationKeyState, and its numeric error code is cast
            // directly to ErrorNumber.
            var activationKeyStateSet = new ActivationKeyStateSet(response.ActivationKeys.Select(
                dto => new ActivationKeyState(dto.ActivationKey, BuildActivationKeyStateProperties(dto.Properties), (ErrorNumber)dto.ErrorNumber)).ToArray());

            // The license is rebuilt from the same capability and validation bytes that just
            // passed validation.
            var container = new LicenseContainer(new STLicense(new STActivationKey(response.License.ActivationKey), response.License.Capabilities, response.License.Validation), activationKeyStateSet);

            return container;
        }


        /// <summary>
        /// Activates all activation keys contained in the activation response passed in this method (typically as <see cref="ST.Licensing.Common.LicenseContainerSerializer" /> decoded object).
        /// </summary>
        /// <param name="filePath">Path to the osactivation file to be activated.</param>
        /// <returns>
        /// The activation response read from the file, or <b>null</b> when its license fails validation.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "In this case Uri is a wrapper around a string.")]
        public static ActivateResponse ActivateOfflineLegacy(string filePath)
        {
            // Reads and validates exactly like ActivateOffline but returns the raw response
            // without converting it to a LicenseContainer.
            DataContractSerializer serializer = new DataContractSerializer(typeof(ActivateResponse));

            ActivateResponse response;
            try
            {
                using (System.IO.FileStream stream = File.OpenRead(filePath))
                {
                    response = (ActivateResponse)serializer.ReadObject(stream);
                }
            }

            catch (IOException ex)
            {
                throw new LicensingException(ErrorNumber.Unknown, ex.Message, ex);
            }
            catch (SerializationException ex)
            {
                throw new LicensingException(ErrorNumber.Unknown, ex.Message, ex);
            }

            if (!License.Validate(response.License.Capabilities, response.License.Validation, response.License.ActivationKey))
            {
                return null;
            }

            return response;
        }

        /// <summary>
        /// Activates the trial license on specified activation URI.
        /// </summary>
        /// <param name="activationUri">The activation URI.</param>
        /// <param name="productSpecification">The product specification.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>License container containing trial license (null activation key).</returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "In this case Uri is a wrapper around a string.")]
        public static Task<LicenseContainer> ActivateTrialAsync(Uri activationUri, ProductSpecification productSpecification, CancellationToken cancellationToken)
        {
            Argument.NotNull(activationUri, "activationUri");

            // Trailing slashes are trimmed so the query attaches directly to the path: a URI
            // string ending in "activate/" becomes "...activate?mode=trial".
            string uri = activationUri.ToString().TrimEnd('/');
            Uri trialActivationUri = new Uri(string.Format(CultureInfo.InvariantCulture, "{0}?mode=trial", uri));

            // A trial request carries only machine and product data, no activation keys.
            byte[] encodedContent = SerializeRequest(ActivationRequestBuilder.CreateTrial(productSpecification));
            return ActivateInternalAsync(trialActivationUri, cancellationToken, encodedContent);
        }

        private static async Task<LicenseContainer> ActivateInternalAsync(Uri activationUri, CancellationToken cancellationToken, byte[] encodedContent)
        {
            // The handler is owned by this outer using. Because the client is created with
            // disposeHandler false, disposing the client does not dispose the handler twice.
            using (HttpClientHandler handler = new HttpClientHandler())
            {
                handler.AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate;
                // Server certificates are checked against revocation lists during the TLS
                // handshake.
                handler.CheckCertificateRevocationList = true;
                using (HttpClient client = new HttpClient(handler, disposeHandler: false))
                {
                    client.AddUserAgent();

                    try
                    {
                        using (HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Post, activationUri))
                        {
                            httpRequest.Content = new ByteArrayContent(encodedContent);
                            // The octet-stream type is for the license container body; text/xml
                            // lets the server return a serialized licensing error.
                            httpRequest.Headers.Accept.ParseAdd("application/octet-stream");
                            httpRequest.Headers.Accept.ParseAdd("text/xml");

                            using (HttpResponseMessage response = await client.SendAsync(httpRequest, cancellationToken).ConfigureAwait(false))
                            {
                                // On failure the body is first tried as a licensing error, which
                                // is thrown when it parses. Otherwise EnsureSuccessStatusCode
                                // raises HttpRequestException, which the catch below turns into a
                                // LicensingException.
                                if (!response.IsSuccessStatusCode)
                                {
                                    await ParseLicensingExceptionAsync(response).ConfigureAwait(false);
                                    response.EnsureSuccessStatusCode();
                                }

                                using (Stream content = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                                {
                                    // The container is deserialized while the response stream is
                                    // still open; both are disposed once it returns.
                                    return LicenseContainerSerializer.Deserialize(content);
                                }
                            }
                        }
                    }
                    catch (TaskCanceledException ex)
                    {
                        // A cancellation the caller did not request means the HttpClient timeout
                        // expired, so it is reported as TimeoutException. A caller-requested
                        // cancellation is rethrown unchanged with its stack.
                        if (!cancellationToken.IsCancellationRequested)
                        {
                            throw new TimeoutException(Resources.RequestTimeout, ex.InnerException);
                        }

                        throw;
                    }
                    catch (HttpRequestException ex)
                    {
                        // A WebException inside the HTTP error marks a network-level failure and
                        // becomes ConnectionException. Other HTTP errors, including a bad status
                        // with no parsable body, become LicensingException with
                        // ErrorNumber.Unknown.
                        var webException = ex.InnerException as System.Net.WebException;
                        if (webException != null)
                        {
                            throw new ConnectionException(webException.Message, ex);
                        }

                        throw new LicensingException(ErrorNumber.Unknown, ex.Message, ex);
                    }
                }
            }
        }

        private static ActivationKeyStateProperties BuildActivationKeyStateProperties(ActivationKeyPropertiesDto propertiesDto)
        {
            // Keys without properties keep a null properties object rather than an empty one.
            if (propertiesDto == null)
            {
                return null;
            }

            // A null ExtendedProperties list passes through as a null array because of the
            // null-conditional call.
            return new ActivationKeyStateProperties(propertiesDto.ExpiresOn, propertiesDto.ExtendedProperties?.Select(
                extPropertyDto => new ExtendedProperty(extPropertyDto.Name, extPropertyDto.Value)).ToArray(), propertiesDto.SeatCount);
        }

        private static async Task ParseLicensingExceptionAsync(HttpResponseMessage response)
        {
            // Only a non-empty text/xml body is parsed. A missing ContentType yields null and
            // returns here, while an unknown (null) ContentLength does not stop parsing.
            if (response.Content.Headers.ContentLength == 0 || response.Content.Headers.ContentType?.MediaType != "text/xml")
            {
                return;
            }

            using (Stream content = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
            {
                try
                {
                    using (XmlReader reader = content.CreateContentOnly())
                    {
                        reader.MoveToContent();
                        // The deserialized LicensingException is thrown from here, so this method
                        // never completes normally after reading a body.
                        throw LicensingExceptionSerializer.Deserialize(reader);
                    }
                }
                catch (XmlException ex)
                {
                    // Malformed XML from the server is reported as an invalid server response
                    // rather than as a raw XmlException.
                    throw new LicensingException(ErrorNumber.Unknown, Resources.InvalidServerResponse, ex);
                }
            }
        }

        private static byte[] SerializeRequest<TRequest>(TRequest request)
        {
            byte[] encodedContent;
            // 512 is only the starting capacity; the stream grows as the serializer writes.
            using (MemoryStream content = new MemoryStream(512))
            {
                // The writer is disposed before ToArray so all buffered binary XML is flushed into
                // the stream first.
                using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateBinaryWriter(content))
                {
                    // The contract comes from the static type argument, so ActivateRequest and
                    // ActivateTrialRequest each serialize under their own contract.
                    DataContractSerializer serializer = new DataContractSerializer(typeof(TRequest));
                    serializer.WriteObject(writer, request);
                }

                encodedContent = content.ToArray();
            }

            return encodedContent;
        }
    }
}
