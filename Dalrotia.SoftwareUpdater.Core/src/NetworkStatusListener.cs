/*
 * Turns the framework's network address and availability notifications into one StatusChanged
 * event that carries no details, so subscribers must query the network state themselves.
 */
using System;
using System.Net.NetworkInformation;
using Dalrotia.SoftwareUpdater.Core.Extensions;

namespace Dalrotia.SoftwareUpdater.Core
{
    /// <summary>
    ///     NetworkStatus Listener, provides an event handler that allows all derived classes
    ///     to respond to network status.
    /// </summary>
    public class NetworkStatusListener : INetworkStatusListener
    {
        public NetworkStatusListener()
        {
            // Subscribed in the constructor, so events start as soon as the listener exists; the
            // framework may raise them on a background thread.
            NetworkChange.NetworkAddressChanged += NetworkChangeNetworkAddressChanged;
            NetworkChange.NetworkAvailabilityChanged += NetworkChangeNetworkAvailabilityChanged;
        }

        public event EventHandler StatusChanged;

        private void NetworkChangeNetworkAddressChanged(object sender, EventArgs e)
        {
            RaiseStatusChangedEvent();
        }

        private void NetworkChangeNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            RaiseStatusChangedEvent();
        }

        private void RaiseStatusChangedEvent()
        {
            var handler = StatusChanged;
            handler?.SafeInvoke(this, EventArgs.Empty);
        }
    }
}
