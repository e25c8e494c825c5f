/*
 * Creates and maintains client proxies to a software updater service on a local named pipe, and
 * defines two event-data types. CreateServiceWrapper builds a proxy and stores it with its sender
 * and endpoint behavior. GetSafeServiceInstance reuses those to rebuild the proxy after its
 * channel faults, and ReleaseChannel closes an open channel. GetServiceInstance builds a duplex
 * proxy when the sender implements the callback interface, a plain one otherwise, and returns null
 * instead of throwing.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.Utils;
using NLog;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    public class StatusEventArg : EventArgs
    {
        public StatusEventArg(AppState state, string message)
        {
            State = state;
            Message = message;
        }

        public AppState State { get; set; }
        public string Message { get; set; }
    }

    public class Instance
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns null for a null wrapper or an unexpected error. A service that is not an
        /// IChannel, or whose channel is in any state other than Faulted, is returned as it is.
        /// </summary>
        public static ISoftwareUpdater GetSafeServiceInstance(ServiceWrapper instance)
        {
            if (instance == null)
                return null;
            try
            {
                var channel = instance.Service as IChannel;
                if (channel != null)
                {
                    // A faulted channel cannot be reused. Close is tried first and Abort only if
                    // Close throws. A fresh proxy then replaces the wrapper's Service, and that
                    // new value may itself be null.
                    if (channel.State == CommunicationState.Faulted)
                    {
                        try
                        {
                            Logger.Error("CommunicationState.Faulted, try to close");
                            channel.Close();
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                            try
                            {
                                Logger.Error("CommunicationState.Faulted, try to abort");
                                channel.Abort();
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e);
                            }
                        }

                        instance.Service = GetServiceInstance(instance.Sender, instance.EndPoint);

                        return instance.Service;
                    }

                    return instance.Service;
                }
                return instance.Service;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return null;
        }

        public static void ReleaseChannel(ServiceWrapper instance)
        {
            try
            {
                var channel = instance.Service as IChannel;
                // Only an Opened channel is closed, with a three-second limit and Abort as the
                // fallback. A null wrapper throws inside the try and is only logged. The wrapper
                // keeps its Service reference, and GetSafeServiceInstance rebuilds only faulted
                // channels, so it returns a channel closed here unchanged.
                if (channel != null && channel.State == CommunicationState.Opened)
                {
                    try
                    {
                        Logger.Debug("Closing channel");
                        channel.Close(TimeSpan.FromSeconds(3));
                    }
                    catch (Exception)
                    {
                        channel.Abort();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public static ServiceWrapper CreateServiceWrapper(object sender, IEndpointBehavior wcfMessageEndpointBehavior)
        {
            // Duplex is true exactly when the sender implements the callback interface, which
            // matches the choice GetServiceInstance makes. Service is null if creation failed.
            var sw = new ServiceWrapper
            {
                Service = GetServiceInstance(sender, wcfMessageEndpointBehavior),
                EndPoint = wcfMessageEndpointBehavior,
                Duplex = sender is ISoftwareUpdaterServiceCallback,
                Sender = sender
            };

            return sw;
        }

        public static ISoftwareUpdater GetServiceInstance(object sender, IEndpointBehavior wcfMessageEndpointBehavior)
        {
            ISoftwareUpdater swClient;
            try
            {
                // The pipe address embeds Helper.GetMacGuid, so client and service must compute
                // the same value to reach each other; the endpoint identity is the UPN
                // host/localhost.
                EndpointAddress endpoint = new EndpointAddress(new
                       Uri(string.Format("net.pipe://localhost/{0}SoftwareUpdaterSvc/",
                       Helper.GetMacGuid())),
                       EndpointIdentity.CreateUpnIdentity("host/localhost"));

                var binding = new NetNamedPipeBinding();
                // The sender becomes the callback object of the instance context. RegisterCallback
                // runs immediately, so creating a duplex proxy already makes one call over the
                // pipe.
                if (sender is ISoftwareUpdaterServiceCallback)
                {
                    var duplex = new DuplexChannelFactory<ISoftwareUpdaterWithCallBack>(
                        new InstanceContext(sender), binding, endpoint);
                    duplex.Endpoint.Behaviors.Add(wcfMessageEndpointBehavior);
                    // Impersonation lets the service act with the caller's Windows identity; both
                    // paths apply the same setting.
                    if (duplex.Credentials != null)
                        duplex.Credentials.Windows.AllowedImpersonationLevel =
                            System.Security.Principal.TokenImpersonationLevel.Impersonation;

                    swClient = duplex.CreateChannel();
                    swClient.RegisterCallback();
                }
                else
                {
                    var factory = new ChannelFactory<ISoftwareUpdater>(binding, endpoint);
                    factory.Endpoint.Behaviors.Add(wcfMessageEndpointBehavior);
                    if (factory.Credentials != null)
                        factory.Credentials.Windows.AllowedImpersonationLevel =
                            System.Security.Principal.TokenImpersonationLevel.Impersonation;

                    swClient = factory.CreateChannel();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return null;
            }

            return swClient;
        }
    }

    [Serializable]
    public class NotificationObject : EventArgs
    {
        public EMessageType Type { get; set; }
        public EMessage Message { get; set; }
    }
}
