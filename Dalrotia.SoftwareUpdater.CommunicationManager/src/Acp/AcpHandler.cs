/*
 * Exposes the updater's app statuses, quick actions and swu-actions as ACP resources on a message
 * broker, and converts backend license responses into a dictionary keyed by license id. The caller
 * must assign MessageBroker before calling RegisterConnectCommunication. That call builds one
 * ResourceProvider per repository at a path under the broker's host name and registers it with the
 * broker. The constructor creates an ActionHandler that shares these repositories: its quick
 * actions point back at the /swu-actions path, and a creation there runs the matching callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Dalrotia.Acp;
using Dalrotia.Acp.Endpoints.NamedPipe;
using Dalrotia.Acp.Messages;
using Dalrotia.Acp.Messages.JsonApi;
using Dalrotia.Acp.Resources;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.UserLicenseData.Response;
using NLog;
using ResponseHandler = Dalrotia.Acp.ResponseHandler;

namespace Dalrotia.SoftwareUpdater.CommunicationManager.Acp
{
    public class AcpHandler : IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly AppStatusRepository appStatusRepository = new AppStatusRepository();
        private ResourceProvider<AppStatus> appStatusProvider;

        private readonly QuickActionRepository quickActionRepository = new QuickActionRepository();
        private ResourceProvider<QuickAction> quickActionProvider;

        private readonly SwuActionRepository swuActionRepository = new SwuActionRepository();

        private ResourceProvider<SwuAction> swuActionProvider;

        private NamedPipeAdapter namedPipeAdapter;
        /// <summary>
        /// Must be assigned by the caller before RegisterConnectCommunication, because the
        /// registration methods read its HostName and register resources on it.
        /// </summary>
        public AcpMessageBroker MessageBroker;

        public AcpHandler()
        {
            // Field initializers run before this body, so SwuActionRepository already exists when
            // ActionHandler subscribes to its Created event.
            ActionHandler = new ActionHandler(this);
        }

        public AppStatusRepository AppStatusRepository => this.appStatusRepository;
        public QuickActionRepository QuickActionRepository => this.quickActionRepository;
        public SwuActionRepository SwuActionRepository => this.swuActionRepository;

        public ActionHandler ActionHandler { get; }
        internal bool ValidConnection { get; set; } = false;

        public bool RegisterConnectCommunication()
        {
            // Set before any resource is registered, so requests for locations the broker cannot
            // resolve go to a QueueUnhandledRequestsBehaviour bound to the same broker.
            MessageBroker.ResourceNotFoundBehaviour = new QueueUnhandledRequestsBehaviour(MessageBroker);

            RegisterAppStatusProvider();
            RegisterQuickActionProvider();
            RegisterSwuActionProvider();

            // Always returns true; nothing in the registration path reports failure through the
            // return value.
            return true;
        }

        public void Dispose()
        {
            // The null-conditional call makes Dispose skip the close when no adapter was assigned.
            namedPipeAdapter?.Close();
        }

        private void RegisterAppStatusProvider()
        {
            // Host is the broker's own host name, so the resource lives at that host under
            // /app-statuses.
            ResourceLocation resourceLocation = new ResourceLocation
            {
                Host = MessageBroker.HostName,
                Path = "/app-statuses"
            };

            appStatusProvider = new ResourceProvider<AppStatus>(appStatusRepository, resourceLocation, MessageBroker);

            RegisterProvider(appStatusProvider);
        }

        private void RegisterQuickActionProvider()
        {
            ResourceLocation resourceLocation = new ResourceLocation
            {
                Host = MessageBroker.HostName,
                Path = "/quickactions"
            };

            quickActionProvider = new ResourceProvider<QuickAction>(quickActionRepository, resourceLocation, MessageBroker);

            RegisterProvider(quickActionProvider);
        }

        private void RegisterSwuActionProvider()
        {
            // This path must match the ActionUri that ActionHandler.ToAcpQuickAction builds, or
            // posted quick-action payloads would not reach SwuActionRepository.
            ResourceLocation resourceLocation = new ResourceLocation
            {
                Host = MessageBroker.HostName,
                Path = "/swu-actions"
            };

            swuActionProvider = new ResourceProvider<SwuAction>(swuActionRepository, resourceLocation, MessageBroker);

            RegisterProvider(swuActionProvider);
        }

        private void RegisterProvider<T>(ResourceProvider<T> provider) where T : class
        {
            // Every request the broker routes to this location is passed to the provider's
            // HandleMessage.
            MessageBroker.RegisterResource<T>(provider.ResourceLocation, r => { provider.HandleMessage(r); });
        }

        /// <summary>
        /// Builds a resource with no attributes whose only content is an activation-code
        /// relationship carrying the message text as its Id, then POSTs it to /v2/licenses on the
        /// backend host. The reply goes to responseHandler rather than being returned.
        /// </summary>
        private void CreateUserLicenseAsync(string message, ResponseHandler responseHandler)
        {
            var data = new Resource<object>();
            data.AddRelationship("activation-code", new Relationship
            {
                Type = "activation-code",
                Id = message
            });

            var request = Request.Create("POST", "backend", "/v2/licenses", data);
            MessageBroker.DispatchRequest(request, responseHandler);
        }


        /// <summary>
        /// Keeps only entries that have a non-blank type, a qualifying app id and a non-empty own
        /// id. For example, app id swu-x with id L1 becomes key L1, while app id abc is skipped.
        /// </summary>
        public static Dictionary<string, LicenseBackendData> ConvertToSWUserLicenseFormat(UserLicensesResponse licenses)
        {
            Dictionary<string, LicenseBackendData> licenseDictionary = new Dictionary<string, LicenseBackendData>();
            // A null data list yields an empty dictionary rather than an exception.
            if (licenses.data == null)
            {
                return licenseDictionary;
            }

            foreach (Data1 data in licenses.data)
            {
                if (string.IsNullOrWhiteSpace(data.attributes.type))
                {
                    continue;
                }

                // Any missing link in the relationships chain gives null here, so the entry is
                // skipped.
                string productId = data.relationships?.app?.data?.id;
                if (string.IsNullOrWhiteSpace(productId))
                {
                    continue;
                }

                // StartsWith(string) is case-sensitive, so an upper-case prefix such as SWU does
                // not match.
                if (!(productId.StartsWith("swu") || productId.StartsWith("swoe") || productId.StartsWith("aps") || productId.StartsWith("isec0")))
                {
                    continue;
                }

                //convert the back-end license format to the ProductLib required format
                LicenseBackendData license = new LicenseBackendData
                {
                    LicenseType = data.attributes.type,
                    RuntimeUnit = data.attributes.runtime_unit,
                    SubscriptionType = data.attributes.subscription_type,
                    ExpirationDate = data.attributes.expiration_date.ToString(CultureInfo.InvariantCulture),
                    DeviceLimit = data.attributes.devices_limit,
                    Runtime = data.attributes.runtime,
                    Subscription = data.attributes.subscription,
                    AppId = productId
                };

                // Entries with an empty id are dropped even after conversion. When ids repeat, the
                // first entry is kept and later ones are ignored.
                if (!string.IsNullOrEmpty(data.id) && !licenseDictionary.ContainsKey(data.id))
                {
                    licenseDictionary.Add(data.id, license);
                }
            }

            return licenseDictionary;
        }
    }
}
