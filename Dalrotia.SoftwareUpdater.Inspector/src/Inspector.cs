using System;
using System.Collections.Generic;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Inspector.Collectors;
using Dalrotia.SoftwareUpdater.Inspector.Utils;
using Dalrotia.SoftwareUpdater.ConfigurationManager;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Products;
using NLog;

namespace Dalrotia.SoftwareUpdater.Inspector
{
    /// <summary>
    /// This is the main entry point for inspector library
    /// Provides implicit scan operations for collecting data
    /// </summary>
    public class Inspector
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used; it is passed as is to the
        /// collector factory.
        /// </summary>
        readonly ExeConfiguration _configurationFile;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Serializes every non-driver scan against each other, whatever their collector type.
        /// </summary>
        private readonly object _scanIsRunning = new object();
        /// <summary>
        /// Serializes driver scans only, so a driver scan can run at the same time as another type
        /// of scan.
        /// </summary>
        private readonly object _driverScanIsRunning = new object();

        /// <summary>
        /// Product changed event.
        /// </summary>
        public event EventHandler<ProductEventArg> ProductChanged;

        /// <summary>
        /// Scan progress event.
        /// </summary>
        public event EventHandler<IJobProgress> ProgressChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="configuration">Configuration</param>
        public Inspector(ExeConfiguration configuration)
        {
            // A null configuration is replaced with a default one, so collectors built through
            // this constructor always receive a configuration.
            if (configuration == null)
            {
                _configurationFile = new ExeConfiguration();
            }
            else
            {
                _configurationFile = configuration;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Inspector()
        {
        }

        /// <summary>
        /// Returns scan information about latest scan.
        /// </summary>
        /// <param name="type">We are interested to know the informaion for that kind of scan.</param>
        /// <returns>Scan information.</returns>
        public LastScanInfo GetLastScanInfo(EProductCollectorTypes type)
        {
            return ProductCollectorFactory.GetCollector(_configurationFile, type).ScanInfo;
        }
        
        /// <summary>
        /// Returns installed applications based on type of application required and type of collector
        /// </summary>
        /// <param name="appType">Application type</param>
        /// <param name="collectorType">Collector type</param>
        /// <returns>List of installed application</returns>
        public IList<Product> GetApplications(EApplicationTypes appType, EProductCollectorTypes collectorType)
        {
            return ProductCollectorFactory.GetCollector(_configurationFile, collectorType).Get(appType);
        }

        /// <summary>
        /// Returns drivers based on type of driver required
        /// </summary>
        /// <param name="appTypes">Driver type</param>
        /// <returns>List of drivers</returns>
        public IList<Product> GetDrivers(EApplicationTypes appTypes)
        {
            return ProductCollectorFactory.GetCollector(_configurationFile, EProductCollectorTypes.DriversUpdateCollector).Get(appTypes);
        }

        private void OnProxyProductChanged(object sender, ProductEventArg arg)
        {
            Logger.Info("Inspector:Fire ProductChanged event for ->" + arg.UniqueId);
            // The event is re-raised with this Inspector as sender instead of the
            // proxy.
            ProductChanged?.Invoke(this, arg);
        }

        /// <summary>
        /// Scans the system for updates.
        /// </summary>
        /// <param name="collectorType">Collector type of the required data</param>
        /// <param name="licStatus">License status</param>
        public void Scan(EProductCollectorTypes collectorType, SwuLicenseStatus licStatus)
        {
            //driver scans should not be locked with same lock as the rest of scans. Drivers scan have obj that locks
            //the scan only if another scan of the same type is being scanned. For the rest of scans we have a obj that
            //restricts other type of scans. This permits execution of other type of scans while a driver scan it running. 
            if (collectorType == EProductCollectorTypes.DriversUpdateCollector)
            {
                // Driver scans do not subscribe to the shared event proxy, so this path raises no
                // ProgressChanged or ProductChanged events here.
                lock (_driverScanIsRunning)
                {
                    var collector = ProductCollectorFactory.GetCollector(_configurationFile, collectorType);
                    try
                    {
                        collector.Scan(licStatus);
                    }
                    catch (Exception exception)
                    {
                        Logger.Error(exception);
                        throw;
                    }
                }
            }
            else
            {

                // The handlers below are added to a process-wide singleton; holding this lock
                // keeps two scans from subscribing and resetting it at the same time.
                lock (_scanIsRunning)
                {
                    var eventProxy = InternalEventProxy.Instance;

                    // Each scan adds a new handler; ResetProgressNotification in the finally block
                    // clears it so handlers do not pile up across scans.
                    eventProxy.ProgressChanged += (sender, progress) =>
                    {
                        // The progress object is stamped as a scanning job before it is forwarded
                        // to the caller.
                        progress.CurrentJobTypeValue = InProgressStates.Scanning;
                        ProgressChanged?.Invoke(sender, progress);
                    };

                    // The ProductChanged handler is removed in the finally block, so each non-driver
                    // scan holds one subscription to the singleton only while it runs.
                    eventProxy.ProductChanged += OnProxyProductChanged;

                    var collector = ProductCollectorFactory.GetCollector(_configurationFile, collectorType);

                    try
                    {
                        collector.Scan(licStatus);

                    }
                    catch (AggregateException exceptions)
                    {
                        foreach (var e in exceptions.InnerExceptions)
                        {
                            Logger.Error(e.Message);
                        }
                        // Sends a final 100% progress event before rethrowing, so listeners see
                        // the scan end even on failure.
                        eventProxy.DoEnd();
                        throw;
                    }
                    catch (Exception exception)
                    {
                        eventProxy.DoEnd();
                        Logger.Error(exception);
                        throw;
                    }
                    finally
                    {
                        // Runs on success and failure and clears progress subscribers and counters
                        // for the next scan.
                        eventProxy.ResetProgressNotification();
                        eventProxy.ProductChanged -= OnProxyProductChanged;
                    }
                }
            }
        }
    }
}
