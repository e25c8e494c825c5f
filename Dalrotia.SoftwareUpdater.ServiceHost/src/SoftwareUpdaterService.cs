using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.ServiceLibrary;
using Dalrotia.SoftwareUpdater.ServiceMessageInspector;
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceProcess;
using System.Linq;
namespace Dalrotia.SoftwareUpdater.ServiceHost
{
    using NLog;

    /// <seealso cref="System.ServiceProcess.ServiceBase" />
    [System.ComponentModel.DesignerCategory("Code")]
    public class SoftwareUpdaterService : ServiceBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private System.ServiceModel.ServiceHost serviceHost;

        internal void DoStart()
        {
            OnStart(null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SoftwareUpdaterService"/> class.
        /// </summary>
        public SoftwareUpdaterService()
        {
            ServiceName = "Dalrotia Software Updater ServiceHost";
        }

        internal static System.ServiceModel.ServiceHost CreateNamedPipeServiceHost()
        {
            // Helper.GetMacGuid() is called up to twice; when it returns an empty string the path
            // segment falls back to "static", so the pipe address always has a non-empty segment
            // before SoftwareUpdaterSvc/.
            string namedPipeServiceUrl = $"{"net"}.{"pipe"}://{"localhost"}/" +
                                         $"{(Helper.GetMacGuid() == "" ? "static" : Helper.GetMacGuid())}" +
                                         "SoftwareUpdaterSvc/";

            // ReceiveTimeout of TimeSpan.MaxValue keeps idle sessions from being dropped by the
            // binding's receive timeout.
            var serviceBinding = new NetNamedPipeBinding
            {
                ReceiveTimeout = TimeSpan.MaxValue
            };
            
            // Mono's ServiceHost makes a single-instance service only at its first call, .NET's when it opens: under
            // Mono the instance is handed in, so the service (install queue, scheduler) starts with the host.
             var serviceHost = Type.GetType("Mono.Runtime") != null
                ? new System.ServiceModel.ServiceHost(new Dalrotia.SoftwareUpdater.ServiceLibrary.SoftwareUpdater(), new Uri[] { new Uri(namedPipeServiceUrl) })
                : new System.ServiceModel.ServiceHost(typeof(Dalrotia.SoftwareUpdater.ServiceLibrary.SoftwareUpdater),
                new Uri[] { new Uri(namedPipeServiceUrl) });


            // The endpoint uses the callback contract, and the WcfMessageEndpointBehavior is
            // attached to this endpoint only.
            serviceHost.AddServiceEndpoint(
                typeof(ISoftwareUpdaterWithCallBack),
                serviceBinding,
                namedPipeServiceUrl).Behaviors.Add(new WcfMessageEndpointBehavior());


            return serviceHost;
        }

        /// <summary>
        /// When implemented in a derived class, executes when a Start command is sent to the service by the Service Control Manager (SCM) or when the operating system starts (for a service that starts automatically). Specifies actions to take when the service starts.
        /// </summary>
        /// <param name="args">Data passed by the start command.</param>
        protected override void OnStart(string[] args)
        {

            Logger.Info("SWU Service: OnStart");
            // A host left from an earlier start is closed first, so calling OnStart again does not
            // leave two hosts open.
            if (this.serviceHost != null)
            {
                this.serviceHost.Close();
            }
            // Failure to build the host is logged and swallowed, so the service still reports
            // started without an endpoint.
            try
            {
                this.serviceHost = CreateNamedPipeServiceHost();
                Logger.Debug("Named pipe created");

                if (this.serviceHost == null)
                {
                    Logger.Info("SWU Service: not found");
                    return;
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                return;
            }

            // A failure to open the host is rethrown after logging, so the start itself fails.
            try
            {
                Logger.Debug("Opening service host");

                this.serviceHost.Open();

                Logger.Debug("Service host opened.");
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                throw;
            }

            string betaFlag = string.Empty;
            // A failure in the beta check only loses the BETA tag in the version log line; it
            // never stops the start.
            try
            {
                if (SoftwareUpdater.Core.Utils.Helper.IsBetaVersion())
                {
                    betaFlag = "BETA";
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
   
            Logger.Info("SWU Service: started, version: " + ProductInfo.CurrentVersion + " " + betaFlag);
        }

        /// <summary>
        /// When implemented in a derived class, executes when a Stop command is sent to the service by the Service Control Manager (SCM). Specifies actions to take when a service stops running.
        /// </summary>
        protected override void OnStop()
        {
            Logger.Info("SWU Service: OnStop");
            if (this.serviceHost != null)
            {
                this.serviceHost.Close();
            }

            // Only the first process with this name is killed; any further instances keep running.
            var bridgeProcess = Process.GetProcesses().FirstOrDefault(pr =>
                                                                          pr.ProcessName == "DalrotiaSoftwareUpdaterToastNotificationsBridge");
            if(bridgeProcess != null)
            {
                bridgeProcess.Kill();
            }

            Logger.Info("SWU Service: stopped, version: " + ProductInfo.CurrentVersion);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged
        /// resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }

    public static class Program
    {
        /// <summary>
        /// Defines the entry point of the application.
        /// </summary>
        public static void Main()
        {
            // In an interactive session the service is started directly without the Service
            // Control Manager. Mono has no Service Control Manager and reports every process as
            // not interactive, so there the service is started directly too.
            if (Environment.UserInteractive || Type.GetType("Mono.Runtime") != null)
            {
                var service = new SoftwareUpdaterService();
                service.DoStart();

                // Sleep(-1) blocks forever, keeping the process and the open pipe alive until it
                // is ended from outside; OnStop is never called on this path.
                System.Threading.Thread.Sleep(-1);
                return;
            }

            // Under the Service Control Manager, Run blocks until the service stops.
            ServiceBase.Run(new ServiceBase[] { new SoftwareUpdaterService() });
        }
    }
}
