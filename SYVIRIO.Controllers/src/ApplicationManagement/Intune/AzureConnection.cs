/*
 * Manages Intune Win32 line-of-business apps through Microsoft Graph: it lists, adds, deletes and
 * assigns them, lists groups, and uploads an app's installer content to Azure Storage. Connect
 * signs in with an application id and client secret and builds the instance; every later call
 * shares one GraphServiceClient and the GraphCommands path templates. An upload runs as a chain of
 * calls: create the app, create a content version, add a file entry, wait for a storage URI, send
 * the file in numbered blocks, then commit the file and point the app at the new content version.
 * Most service failures are rethrown as AzureConnectionException carrying the HTTP status code,
 * but some methods return false or null instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Microsoft.Graph;
using Microsoft.Graph.Auth;
using Microsoft.Identity.Client;
using Microsoft.Win32;
using MELRERO.Core.Security;
using SYVIRIO.Controllers.Properties;
using File = System.IO.File;
using Task = System.Threading.Tasks.Task;
using Core = MELRERO.Core;

namespace SYVIRIO.Controllers.ApplicationManagement.Intune
{
    /// <summary>
    /// Keeps no state of its own beyond the two readonly references, but
    /// CommitContentToApplicationAsync writes CommittedContentVersion onto the Win32LobApp object
    /// the caller passes in.
    /// </summary>
    public sealed class AzureConnection
    {
        /// <summary>
        /// Holds the sign-in provider, so every request made through it obtains its token from the
        /// client credentials given to Connect.
        /// </summary>
        private readonly GraphServiceClient _graphClient;
        /// <summary>
        /// Supplies the base Graph URL and the path templates that the methods fill with
        /// string.Format under the invariant culture, so ids are never culture-formatted.
        /// </summary>
        private readonly GraphCommands _graphCommands;

        internal AzureConnection(GraphServiceClient graphClient, GraphCommands graphCommands)
        {
            _graphClient = graphClient;
            _graphCommands = graphCommands;
        }

        /// <summary>
        /// Only builds the client objects here and sends no request, so a wrong secret or tenant
        /// usually shows up on the first Graph call, which ValidateConnectionAsync makes on
        /// purpose.
        /// </summary>
        public static AzureConnection Connect(string applicationId, SecureData clientSecret, string tenantDomain, GraphCommands graphCommands)
        {
            Core.Argument.NotNull(applicationId, nameof(applicationId));
            Core.Argument.NotNull(clientSecret, nameof(clientSecret));
            Core.Argument.NotNull(tenantDomain, nameof(tenantDomain));
            Core.Argument.NotNull(graphCommands, nameof(graphCommands));

            try
            {
                // The unprotected secret is read as UTF-16 bytes, so SecureData must hold the
                // secret in that encoding for the decoded text to match the secret registered for
                // the app.
                using (var secret = clientSecret.Unprotect())
                {
                    var confidentialClientApplication =
                        ConfidentialClientApplicationBuilder
                            .Create(applicationId)
                            .WithTenantId(tenantDomain)
                            .WithClientSecret(Encoding.Unicode.GetString(secret.Value))
                            .Build();

                    // The .default scope asks for all application permissions already granted to
                    // the app registration, as the client-credentials flow requires.
                    var provider = new ClientCredentialProvider(confidentialClientApplication, "https://graph.microsoft.com/.default");

                    // Requests are sent under the AbsoluteUri of GraphApiUrl, so the GraphCommands
                    // paths are resolved against that host and version.
                    return new AzureConnection(new GraphServiceClient(graphCommands.GraphApiUrl.AbsoluteUri, provider), graphCommands);
                }
            }
            catch (Exception exception) when ((exception is MsalClientException) || (exception is ArgumentException))
            {
                // Only MSAL client errors and argument errors are wrapped; any other exception
                // reaches the caller unchanged.
                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.Message), exception);
            }
        }

        /// <summary>
        /// Posts each assignment of the given page to the app named by id, one request at a time in
        /// page order. If a request fails, the assignments already created stay in place. Only the
        /// items of the passed page are sent, so a page taken from
        /// GetWin32ApplicationAssignmentsAsync can copy one app's assignments to another.
        /// </summary>
        public async Task CreateWin32ApplicationAssignmentsAsync(IMobileAppAssignmentsCollectionPage collection, string id)
        {
            Core.Argument.NotNull(id, nameof(id));
            Core.Argument.NotNull(collection, nameof(collection));

            try
            {
                // The assignments collection URL is the mobileApps URL plus the filled
                // ApplicationAssignmentPath_1 template.
                var assignmentPath = _graphClient.DeviceAppManagement.MobileApps.AppendSegmentToRequestUrl(string.Format(CultureInfo.InvariantCulture, _graphCommands.ApplicationAssignmentPath_1, id));
                var assignment = new MobileAppAssignmentsCollectionRequestBuilder(assignmentPath, _graphClient);

                foreach (var item in collection)
                {
                    await assignment.Request().AddAsync(item).ConfigureAwait(false);
                }

                return;
            }
            catch (ServiceException exception)
            {
                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.StatusCode.ToString()), exception);
            }
        }

        /// <summary>
        /// Deletes the app whose id is given; an empty or null id is rejected before any request is
        /// sent.
        /// </summary>
        public async Task DeleteApplicationAsync(string applicationId)
        {
            Core.Argument.NotNullOrEmpty(applicationId, nameof(applicationId));

            try
            {
                var specificApplicationPath = _graphClient.DeviceAppManagement.MobileApps.AppendSegmentToRequestUrl(applicationId);
                // The request builder is used only to send a DELETE to the URL built from the
                // app's id.
                var fileCommitRequestBuilder = new MobileAppContentFileRequestBuilder(specificApplicationPath, _graphClient);

                await fileCommitRequestBuilder.Request().DeleteAsync().ConfigureAwait(false);
            }
            catch (ServiceException exception)
            {
                // A 404 writes an extra log line first but is still rethrown like any other
                // status, so callers must treat a missing app as a failure.
                if (exception.StatusCode == HttpStatusCode.NotFound)
                {
                    Logging.WriteLog(Properties.Resources.ApplicationNotFound);
                }

                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.StatusCode.ToString()), exception);
            }
        }

        /// <summary>
        /// Reads the tenant's applications once to prove that the credentials work: an empty string
        /// when they do, else the message of the failure.
        /// </summary>
        public async Task<string> ValidateConnectionAsync()
        {
            // Only AzureConnectionException becomes a returned message; any other exception still
            // propagates.
            try
            {
                await GetApplicationsAsync().ConfigureAwait(false);
                return string.Empty;
            }
            catch (AzureConnectionException exception)
            {
                return exception.Message;
            }
        }

        /// <summary>
        /// Returns every app of the tenant whose OData type matches the Win32 LOB type exactly
        /// under ordinal comparison; all other app kinds are dropped after all pages have been
        /// gathered.
        /// </summary>
        public async Task<MobileApp[]> GetApplicationsAsync()
        {
            try
            {
                // Every page of results is read here.
                var mobileAppsPage = await _graphClient.DeviceAppManagement.MobileApps.Request().GetAsync().ConfigureAwait(false);
                var mobileApps = new List<MobileApp>(mobileAppsPage);

                while (mobileAppsPage.NextPageRequest != null)
                {
                    mobileAppsPage = await mobileAppsPage.NextPageRequest.GetAsync().ConfigureAwait(false);
                    mobileApps.AddRange(mobileAppsPage);
                }

                return mobileApps.Where(app => string.Equals(app.ODataType, "#microsoft.graph.win32LobApp", StringComparison.Ordinal)).ToArray();
            }
            catch (ServiceException exception)
            {
                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.StatusCode.ToString()), exception);
            }
        }

        /// <summary>
        /// Maps each group display name to a group id. For example, two groups both named Staff
        /// with ids a and b, met in that order, give the single entry Staff to a.
        /// </summary>
        public async Task<Dictionary<string, string>> GetGroupsAsync()
        {
            try
            {
                var groupsPage = await _graphClient.Groups.Request().GetAsync().ConfigureAwait(false);
                var groups = new List<Group>(groupsPage);

                while (groupsPage.NextPageRequest != null)
                {
                    groupsPage = await groupsPage.NextPageRequest.GetAsync().ConfigureAwait(false);
                    groups.AddRange(groupsPage);
                }

                // A group without a display name can't be chosen by name and is left out; of groups
                // that share one, the first is kept, as the callers' name match takes the first.
                // Every page that GetAsync returns is read.
                return groups.Where(item => item.DisplayName != null).GroupBy(item => item.DisplayName).ToDictionary(group => group.Key, group => group.First().Id);
            }
            catch (ServiceException exception)
            {
                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.StatusCode.ToString()), exception);
            }
        }

        /// <summary>
        /// Returns the first page of assignments as the service sends it; any further pages stay
        /// reachable through that page's NextPageRequest and are not read here.
        /// </summary>
        public async Task<IMobileAppAssignmentsCollectionPage> GetWin32ApplicationAssignmentsAsync(string id)
        {
            Core.Argument.NotNull(id, nameof(id));

            try
            {
                var specificApplicationPath = _graphClient.DeviceAppManagement.MobileApps.AppendSegmentToRequestUrl(string.Format(CultureInfo.InvariantCulture, _graphCommands.ApplicationAssignmentPath_1, id));
                var assignmentBuilder = new MobileAppAssignmentsCollectionRequestBuilder(specificApplicationPath, _graphClient);
                var assignments = await assignmentBuilder.Request().GetAsync().ConfigureAwait(false);

                return assignments;
            }
            catch (ServiceException exception)
            {
                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.StatusCode.ToString()), exception);
            }
        }

        /// <summary>
        /// The returned app carries the Id that the service assigns, which the content-version,
        /// file and commit steps all need.
        /// </summary>
        internal async Task<MobileApp> AddApplicationAsync(Win32LobApp application)
        {
            try
            {
                return await _graphClient.DeviceAppManagement.MobileApps.Request().AddAsync(application).ConfigureAwait(false);
            }
            catch (ServiceException exception)
            {
                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.StatusCode.ToString()), exception);
            }
        }

        /// <summary>
        /// Registers a file entry under the given content version. Its upload state then moves on
        /// in the service, which WaitForInitialFileProcessingAsync polls.
        /// </summary>
        internal async Task<MobileAppContentFile> AddInitialMobileAppContentAsync(MobileAppContentFile contentFile, string applicationId, string contentId)
        {
            try
            {
                var itemsPath = _graphClient.DeviceAppManagement.MobileApps.AppendSegmentToRequestUrl(string.Format(CultureInfo.InvariantCulture, _graphCommands.FilesCollectionPath_2, applicationId, contentId));
                var filesCollectionRequestBuilder = new MobileAppContentFilesCollectionRequestBuilder(itemsPath, _graphClient);

                return await filesCollectionRequestBuilder.Request().AddAsync(contentFile).ConfigureAwait(false);
            }
            catch (ServiceException exception)
            {
                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.StatusCode.ToString()), exception);
            }
        }

        /// <summary>
        /// Sends the commit with the encryption info, waits until the file reaches
        /// CommitFileSuccess, and only then sets the app's committed content version. It returns
        /// false and leaves the app unchanged if the file reaches any other state or the wait runs
        /// out.
        /// </summary>
        internal async Task<bool> CommitMobileAppContentAsync(Win32LobApp application, string contentId, string fileId, FileEncryptionInfo encryptionInfo)
        {
            try
            {
                var specificFilePath = _graphClient.DeviceAppManagement.MobileApps.AppendSegmentToRequestUrl(string.Format(CultureInfo.InvariantCulture, _graphCommands.SpecificFilePath_3, application.Id, contentId, fileId));
                // The commit URL is the specific file URL placed into the CommitFilePath_1
                // template; the encryption info is passed to the builder for the request body.
                var fileCommitRequestBuilder = new MobileAppContentFileCommitRequestBuilder(string.Format(CultureInfo.InvariantCulture, _graphCommands.CommitFilePath_1, specificFilePath), _graphClient, encryptionInfo);

                await fileCommitRequestBuilder.Request().PostAsync().ConfigureAwait(false);

                var file = await WaitForFileProcessingAsync(application.DisplayName, MobileAppContentFileUploadState.CommitFileSuccess, MobileAppContentFileUploadState.CommitFilePending, specificFilePath).ConfigureAwait(false);

                if (file == null)
                {
                    return false;
                }

                // Runs only after the file is committed, so the app never points at a content
                // version whose file is still pending.
                await CommitContentToApplicationAsync(application, contentId).ConfigureAwait(false);

                return true;
            }
            catch (ServiceException exception)
            {
                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.StatusCode.ToString()), exception);
            }
        }

        /// <summary>
        /// Posts an empty MobileAppContent; the id the service returns names the content version
        /// that the file, upload and commit calls then use as contentId.
        /// </summary>
        internal async Task<string> CreateContentVersionAsync(string applicationId)
        {
            try
            {
                var contentVersionsPath = _graphClient.DeviceAppManagement.MobileApps.AppendSegmentToRequestUrl(string.Format(CultureInfo.InvariantCulture, _graphCommands.ContentVersionsCollectionPath_1, applicationId));
                var contentCollectionRequestBuilder = new ManagedMobileLobAppContentVersionsCollectionRequestBuilder(contentVersionsPath, _graphClient);
                var content = await contentCollectionRequestBuilder.Request().AddAsync(new MobileAppContent()).ConfigureAwait(false);

                return content.Id;
            }
            catch (ServiceException exception)
            {
                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.StatusCode.ToString()), exception);
            }
        }

        /// <summary>
        /// Unlike most methods here, a service error is logged and turned into null rather than
        /// thrown.
        /// </summary>
        internal async Task<Win32LobApp> GetWin32ApplicationAsync(string id)
        {
            var fileCommitRequestBuilder = new MobileAppRequestBuilder(_graphClient.DeviceAppManagement.MobileApps.AppendSegmentToRequestUrl(id), _graphClient);

            try
            {
                var application = await fileCommitRequestBuilder.Request().GetAsync().ConfigureAwait(false);

                // An app of another type makes this cast throw InvalidCastException, which the
                // catch for ServiceException does not handle.
                return (Win32LobApp)application;
            }
            catch (ServiceException exception)
            {
                Logging.WriteLog(Properties.Resources.FailedToRetrieveApplication);
                Logging.WriteLog(exception.StatusCode.ToString());

                return null;
            }
        }

        /// <summary>
        /// Reads the file in fixed-size chunks, uploads each as a storage block with an id built
        /// from its index, renews the upload URL when enough time has passed, and finally commits
        /// the block list. It returns false as soon as any chunk, renewal or the final commit
        /// fails.
        /// </summary>
        internal async Task<bool> UploadFileToAzureStoreAsync(string storageUri, string filePath, Win32LobApp application, string contentId, string fileId, long size)
        {
            Logging.WriteLog(Resources.AzureStorageStartingUpload_1, application.DisplayName);

            try
            {
                // With a setting of 6, a chunk is 6 × 1024 × 1024 = 6,291,456 bytes; the long
                // multipliers keep the product from overflowing int.
                var chunkSizeInBytes = PropertiesController.AzureStorageUploadChunkSizeInMegabytes * 1024L * 1024L;
                // For a 15 MB file and 6 MB chunks, 15 / 6 = 2.5 rounds up to 3 chunks. A size of
                // 0 gives 0 chunks, so the loop is skipped and an empty block list is finalized.
                var chunks = Math.Ceiling(size / (double)chunkSizeInBytes);
                var renewalTimer = Stopwatch.StartNew();

#pragma warning disable CA2000 // Dispose objects before losing scope - False Positive
                using (var fileStream = File.OpenRead(filePath))
                using (var reader = new BinaryReader(fileStream))
#pragma warning restore CA2000 // Dispose objects before losing scope - False Positive
                {
                    reader.BaseStream.Seek(0, SeekOrigin.Begin);

                    var ids = new List<string>();
                    long chunk;

                    for (chunk = 0; chunk < chunks; chunk++)
                    {
                        // The index is formatted as four digits, so chunk 3 gives the text 0003
                        // before base64 encoding. Indexes 0 to 9999 all give ids of the same
                        // length.
                        var id = Convert.ToBase64String(Encoding.ASCII.GetBytes(chunk.ToString("0000", CultureInfo.InvariantCulture)));

                        ids.Add(id);

                        var start = chunk * chunkSizeInBytes;
                        // The last chunk takes only what is left: for the 15 MB example, chunk 2
                        // starts at 12 MB and reads 15 − 12 = 3 MB.
                        var length = Math.Min(chunkSizeInBytes, size - start);
                        // The cast to int works because a chunk never exceeds chunkSizeInBytes,
                        // which must therefore stay below 2 GB.
                        var bytes = reader.ReadBytes((int)length);
                        var currentChunk = chunk + 1;

                        Logging.WriteLog(Resources.AzureUploadingChunkXofY_3, application.DisplayName, currentChunk, chunks);

                        // The same id goes both into the upload and into the ids list, which later
                        // becomes the committed block list in upload order.
                        if (!await UploadAzureStorageChunkAsync(application.DisplayName, storageUri, id, bytes).ConfigureAwait(false))
                        {
                            return false;
                        }

                        // Renewal is considered only between chunks, never after the last one,
                        // since FinalizeAzureStorageUploadAsync follows straight away.
                        if (currentChunk < chunks)
                        {
                            //Microsoft blob commit URLs expire after 15 minutes. After ~7 minutes we should renew the upload
                            if (renewalTimer.ElapsedMilliseconds >= TimeSpan.FromMinutes(7).TotalMilliseconds)
                            {
                                // Renewal targets the Graph file entry, not the storage URI, and
                                // uses the same file URL that the commit step builds.
                                var fileUri = _graphClient.DeviceAppManagement.MobileApps.AppendSegmentToRequestUrl(string.Format(CultureInfo.InvariantCulture, _graphCommands.SpecificFilePath_3, application.Id, contentId, fileId));
                                if (!await RenewAzureStorageUploadAsync(application.DisplayName, fileUri).ConfigureAwait(false))
                                {
                                    return false;
                                }

                                // The timer restarts only after a successful renewal, so the
                                // seven-minute window is measured from the latest renewal.
                                renewalTimer.Restart();
                            }
                        }
                    }

                    Logging.WriteLog(Resources.AzureStorageCompletedUpload_1, application.DisplayName);

                    return await FinalizeAzureStorageUploadAsync(application.DisplayName, storageUri, ids).ConfigureAwait(false);
                }
            }
            catch (ServiceException exception)
            {
                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.StatusCode.ToString()), exception);
            }
        }

        /// <summary>
        /// Waits until the new file entry reaches AzureStorageUriRequestSuccess. The returned file
        /// is the one whose storage URI the upload uses; null means another state or a timeout.
        /// </summary>
        internal Task<MobileAppContentFile> WaitForInitialFileProcessingAsync(Win32LobApp application, string contentId, string fileId)
        {
            try
            {
                var fileCommitPath = _graphClient.DeviceAppManagement.MobileApps.AppendSegmentToRequestUrl(string.Format(CultureInfo.InvariantCulture, _graphCommands.SpecificFilePath_3, application.Id, contentId, fileId));

                return WaitForFileProcessingAsync(application.DisplayName, MobileAppContentFileUploadState.AzureStorageUriRequestSuccess, MobileAppContentFileUploadState.AzureStorageUriRequestPending, fileCommitPath);
            }
            catch (ServiceException exception)
            {
                throw new AzureConnectionException(string.Format(CultureInfo.CurrentCulture, Resources.AzureConnectionError_1, exception.StatusCode.ToString()), exception);
            }
        }

        /// <summary>
        /// Sets CommittedContentVersion on the passed object and sends that whole object as the app
        /// update, so the caller's Win32LobApp is changed in place.
        /// </summary>
        private Task CommitContentToApplicationAsync(Win32LobApp application, string contentId)
        {
            var fileCommitPath = _graphClient.DeviceAppManagement.MobileApps.AppendSegmentToRequestUrl(application.Id);
            var specificApplicationPath = new MobileLobAppRequestBuilder(fileCommitPath, _graphClient);

            application.CommittedContentVersion = contentId;

            return specificApplicationPath.Request().UpdateAsync(application);
        }

        /// <summary>
        /// Commits the uploaded blocks in the order of ids by sending a BlockList document whose
        /// Latest elements list each block id, and reports success only when storage answers 201
        /// Created.
        /// </summary>
        private async Task<bool> FinalizeAzureStorageUploadAsync(string displayName, string storageUri, IList<string> ids)
        {
            string writerXml;

            Logging.WriteLog(Resources.AzureStorageFinalizingUpload_1, displayName);

            // FinalizeUploadPath_1 places the storage URI into the block-list commit URL.
            var uri = new Uri(string.Format(CultureInfo.InvariantCulture, _graphCommands.FinalizeUploadPath_1, storageUri));

#pragma warning disable CA2000 // Dispose objects before losing scope - False Positive
            using (var memoryStream = new MemoryStream())
            using (var writer = XmlWriter.Create(memoryStream, new XmlWriterSettings() { Async = true, Encoding = Encoding.UTF8 }))
#pragma warning restore CA2000 // Dispose objects before losing scope - False Positive
            {
                await writer.WriteStartDocumentAsync().ConfigureAwait(false);

                await writer.WriteStartElementAsync(null, "BlockList", null).ConfigureAwait(false);
                foreach (var id in ids)
                {
                    await writer.WriteElementStringAsync(null, "Latest", null, id).ConfigureAwait(false);
                }

                await writer.WriteEndElementAsync().ConfigureAwait(false);
                // The flush is needed because XmlWriter buffers its output; without it the memory
                // stream could be read before the whole document is in it.
                await writer.FlushAsync().ConfigureAwait(false);

                // The XML text is built once and reused for every attempt below.
                writerXml = Encoding.UTF8.GetString(memoryStream.ToArray());
            }

            return await Retry.NoErrorHandlingReturnsSuccessAsync(async () =>
            {
                // New content is created for each attempt because disposing it at the end of the
                // using block makes it unusable for a retry.
                using (var content = new StringContent(writerXml))
                {
                    var response = await HttpExtensions.DefaultHttpClient.PutAsync(uri, content).ConfigureAwait(false);

                    Logging.WriteLog(Resources.AzureStorageFinalizingUploadResponse_2, displayName, response.StatusCode.ToString());

                    return response.StatusCode == HttpStatusCode.Created;
                }
            }, 5).ConfigureAwait(false);
        }

        /// <summary>
        /// Asks Graph to renew the file's storage URI, then waits for
        /// AzureStorageUriRenewalSuccess. It returns false if the request never gets 200 OK or the
        /// file reaches another state.
        /// </summary>
        private async Task<bool> RenewAzureStorageUploadAsync(string displayName, string fileUri)
        {
            Logging.WriteLog(Resources.AzureStorageRenewingUpload_1, displayName);

            var resource = new Uri(string.Format(CultureInfo.InvariantCulture, _graphCommands.RenewFilePath_1, fileUri));

            if (!await Retry.NoErrorHandlingReturnsSuccessAsync(async () =>
            {
                using (var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    RequestUri = resource
                })
                {
                    // This POST goes through the Graph client's HTTP provider rather than the
                    // plain HttpClient that the storage uploads use.
                    var response = await _graphClient.DeviceAppManagement.MobileApps.Client.HttpProvider.SendAsync(request).ConfigureAwait(false);

                    Logging.WriteLog(Resources.AzureStorageRenewingUploadResponse_2, displayName, response.StatusCode.ToString());

                    return response.StatusCode == HttpStatusCode.OK;
                }
            }, 5).ConfigureAwait(false))
            {
                return false;
            }

            return (await WaitForFileProcessingAsync(displayName, MobileAppContentFileUploadState.AzureStorageUriRenewalSuccess, MobileAppContentFileUploadState.AzureStorageUriRenewalPending, fileUri).ConfigureAwait(false)) != null;
        }

        /// <summary>
        /// Uploads one block as a PUT to the storage URI with the block id added through
        /// StorageChunkPath_2, and treats only 201 Created as success.
        /// </summary>
        private async Task<bool> UploadAzureStorageChunkAsync(string displayName, string storageUri, string id, byte[] bytes)
        {
            var iso = Encoding.GetEncoding("iso-8859-1");
            // ISO-8859-1 maps each byte 0–255 to exactly one character and back, so wrapping the
            // string in StringContent with the same encoding sends the original bytes unchanged.
            var encodedBody = iso.GetString(bytes);
            var uri = new Uri(string.Format(CultureInfo.InvariantCulture, _graphCommands.StorageChunkPath_2, storageUri, id));

            if (!await Retry.NoErrorHandlingReturnsSuccessAsync(async () =>
            {
                using (var content = new StringContent(encodedBody, iso))
                {
                    using (var request = new HttpRequestMessage
                    {
                        Method = HttpMethod.Put,
                        Content = content,
                        RequestUri = uri
                    })
                    {
                        // Azure Blob Storage requires this header on block uploads.
                        request.Headers.Add("x-ms-blob-type", "BlockBlob");

                        var response = await HttpExtensions.DefaultHttpClient.SendAsync(request).ConfigureAwait(false);

                        if (response.StatusCode != HttpStatusCode.Created)
                        {
                            Logging.WriteLog(response.ReasonPhrase);
                            Logging.WriteLog(Properties.Resources.AzureStorageUploadingChunkResponse_2, displayName, response.StatusCode.ToString());
                        }

                        return response.StatusCode == HttpStatusCode.Created;
                    }
                }
            }, 5).ConfigureAwait(false))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Polls the file entry every five seconds and returns it once its state equals success. It
        /// returns null as soon as the state is neither success nor pending, or after 500 pending
        /// readings.
        /// </summary>
        private async Task<MobileAppContentFile> WaitForFileProcessingAsync(string displayName, MobileAppContentFileUploadState success, MobileAppContentFileUploadState pending, string url)
        {
            Logging.WriteLog(Properties.Resources.CheckingFileStatus_1, displayName);

            var batchStatusRequest = new MobileAppContentFileRequestBuilder(url, _graphClient);

            // 500 tries five seconds apart allow about 2,500 seconds, roughly 42 minutes, plus the
            // time the requests take.
            for (var i = 0; i < 500; i++)
            {
                var file = await batchStatusRequest.Request().GetAsync().ConfigureAwait(false);
                var uploadState = file.UploadState;

                if (uploadState == success)
                {
                    Logging.WriteLog(Properties.Resources.AzureStorageFileStatus_2, displayName, uploadState.ToString());

                    return file;
                }

                // Any state other than the expected pending one, such as a failure state, ends the
                // wait at once instead of using up the remaining tries.
                if (uploadState != pending)
                {
                    Logging.WriteLog(Properties.Resources.UnexpectedFileStatus_2, displayName, uploadState.ToString());

                    return null;
                }

                Logging.WriteLog(Resources.AzureFileStatusCheckingAgain_2, displayName, uploadState.ToString());

                // The delay also runs after the 500th pending reading, just before null is
                // returned.
                await Task.Delay(TimeSpan.FromSeconds(5.0)).ConfigureAwait(false);
            }

            return null;
        }
    }
}
