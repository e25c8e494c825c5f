// Stand-in for the Microsoft Graph client's Intune request builders: mobile apps, their assignments, content versions
// and content files, and the commit of an uploaded file.
using System.Net.Http;
using System.Threading.Tasks;

namespace Microsoft.Graph
{
    public sealed class DeviceAppManagementRequestBuilder : BaseRequestBuilder
    {
        public DeviceAppManagementRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }

        public DeviceAppManagementMobileAppsCollectionRequestBuilder MobileApps =>
            new DeviceAppManagementMobileAppsCollectionRequestBuilder(RequestUrl + "/mobileApps", Client);
    }

    public sealed class DeviceAppManagementMobileAppsCollectionRequestBuilder : CollectionRequestBuilder<MobileApp, CollectionPage<MobileApp>>
    {
        public DeviceAppManagementMobileAppsCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }
    }

    public sealed class MobileAppAssignmentsCollectionRequestBuilder : CollectionRequestBuilder<MobileAppAssignment, MobileAppAssignmentsCollectionPage>
    {
        public MobileAppAssignmentsCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }
    }

    public sealed class MobileAppRequestBuilder : EntityRequestBuilder<MobileApp>
    {
        public MobileAppRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }
    }

    public sealed class MobileLobAppRequestBuilder : EntityRequestBuilder<MobileLobApp>
    {
        public MobileLobAppRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }
    }

    public sealed class ManagedMobileLobAppContentVersionsCollectionRequestBuilder : CollectionRequestBuilder<MobileAppContent, CollectionPage<MobileAppContent>>
    {
        public ManagedMobileLobAppContentVersionsCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }
    }

    public sealed class MobileAppContentFilesCollectionRequestBuilder : CollectionRequestBuilder<MobileAppContentFile, CollectionPage<MobileAppContentFile>>
    {
        public MobileAppContentFilesCollectionRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }
    }

    public sealed class MobileAppContentFileRequestBuilder : EntityRequestBuilder<MobileAppContentFile>
    {
        public MobileAppContentFileRequestBuilder(string requestUrl, IBaseClient client) : base(requestUrl, client)
        {
        }
    }

    /// <summary>Commits an uploaded content file with the key material it was encrypted with.</summary>
    public sealed class MobileAppContentFileCommitRequestBuilder : BaseRequestBuilder
    {
        private readonly FileEncryptionInfo _fileEncryptionInfo;

        public MobileAppContentFileCommitRequestBuilder(string requestUrl, IBaseClient client, FileEncryptionInfo fileEncryptionInfo) : base(requestUrl, client)
        {
            _fileEncryptionInfo = fileEncryptionInfo;
        }

        /// <summary>
        /// Request here takes no arguments, while the Graph client's Request accepts an optional
        /// list of query and header options.
        /// </summary>
        public MobileAppContentFileCommitRequest Request() => new MobileAppContentFileCommitRequest(RequestUrl, Client, _fileEncryptionInfo);
    }

    public sealed class MobileAppContentFileCommitRequest : BaseRequest
    {
        private readonly FileEncryptionInfo _fileEncryptionInfo;

        internal MobileAppContentFileCommitRequest(string requestUrl, IBaseClient client, FileEncryptionInfo fileEncryptionInfo) : base(requestUrl, client)
        {
            _fileEncryptionInfo = fileEncryptionInfo;
        }

        /// <summary>
        /// PostAsync here takes no cancellation token, while the Graph client's PostAsync accepts
        /// one, so a commit sent through this stub cannot be cancelled.
        /// </summary>
        public Task PostAsync() => SendAsync<object>(HttpMethod.Post, new { FileEncryptionInfo = _fileEncryptionInfo });
    }
}
