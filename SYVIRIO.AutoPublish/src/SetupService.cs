/*
 * Hosts the RunAs service for a single setup request and waits for it. ProcessSetupRequest creates
 * the shared token source before opening the host, so RunAs.Setup can cancel it. Cancellation ends
 * the wait with Success, while letting the full timeout elapse returns Timeout, and the host is
 * closed either way.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers;
using SYVIRIO.Interfaces;

namespace SYVIRIO.AutoPublish
{
    internal static class SetupService
    {
        private static ServiceHost _serviceHost;
        private static CancellationTokenSource _tokenSource;

        internal static CancellationTokenSource CancellationTokenSource
        {
            get { return _tokenSource; }
        }

        internal static ReturnCode ProcessSetupRequest(TimeSpan timeout)
        {
            _tokenSource = new CancellationTokenSource();
            CancellationToken cancelToken = _tokenSource.Token;

            ReturnCode result = ReturnCode.Timeout;
            try
            {
                StartService();
                Task.Delay(timeout, cancelToken).Wait(cancelToken);
            }
            catch (OperationCanceledException) // success
            {
                result = ReturnCode.Success;
            }

            ShutdownService();
            return result;
        }

        internal static void ShutdownService()
        {
            if (_serviceHost != null)
            {
                // Closing waits at most two seconds, and clearing the field makes a repeated
                // shutdown a no-op.
                _serviceHost.Close(TimeSpan.FromSeconds(2));
                _serviceHost = null;
            }
        }

        internal static void StartService()
        {
            _serviceHost = new ServiceHost(typeof(RunAs), new Uri(RunAsSetupData.ServiceAddress));
            _serviceHost.Open();
        }
    }
}
