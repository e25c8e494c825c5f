/*
 * Gets a license over ACP from the launcher process and converts it into an SwuLicenseStatus,
 * keeping the most recent license in _license. The constructor sets everything up: a message
 * broker for the prototype, a JSON file cache, a background task that connects the broker to the
 * launcher's named pipe, and a BestLicenseProvider whose update events overwrite _license. A
 * second background task waits for that connection and then fetches the license once. Each
 * GetUserLicence call starts a fresh fetch, waits at most LicenseMaxWaitMs, and otherwise falls
 * back to the cached or last-known license.
 */
namespace Dalrotia.SoftwareUpdater.ServiceLibrary
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using Acp;
    using Acp.Endpoints.NamedPipe;
    using Core.Licensing;
    using Common.Licensing;
    using NLog;
    using Common.Licensing.ResourceTypes;
    using License = Common.Licensing.License;

    public class BestAcpLicenseProvider
    {
        public IAcpMessageBroker _messageBroker;

        private readonly string _prototype;

        private readonly string _licenseCacheFile;

        private BestLicenseProvider _licenseProvider;

        private INamedPipeAdapter _adapter;

        private JsonLicenseCache _licenseCache;

        /// <summary>
        /// Written from thread-pool threads by the startup task, each GetLicenseAsync run and
        /// OnLicenseUpdated; it stays null until one of them stores a license.
        /// </summary>
        private License _license;

        private readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>Max time to wait for BestLicenseProvider.GetLicenseAsync()
        /// </summary>
        private const int LicenseMaxWaitMs = 200;

        /// <summary>
        /// Returns before the pipe connection and the first fetch finish, because InitLicensing
        /// starts both as background tasks.
        /// </summary>
        public BestAcpLicenseProvider(string prototype, string licenseCacheFile)
        {
            _prototype = prototype;
            _licenseCacheFile = licenseCacheFile;
            InitLicensing();
        }

        /// <summary>
        /// Never returns null: with no license at all it returns a default status built only from
        /// the "swu" name.
        /// </summary>
        public SwuLicenseStatus GetUserLicence()
        {
            SwuLicenseStatus swuLicenseStatus;

            License license = GetLicense();

            if (license == null)
            {
                Logger.Warn("License is NULL. Creating Default license.");
                swuLicenseStatus = new SwuLicenseStatus("swu");
            }
            else
            {
                swuLicenseStatus = ConvertLicense(license);
            }

            return swuLicenseStatus;
        }

        private License GetLicense()
        {
            // Starts a new fetch on every call and blocks for up to 200 ms. On time, _license
            // holds the result, or keeps its old value if the fetch threw, because GetLicenseAsync
            // logs and swallows exceptions. A fetch that misses the deadline keeps running and may
            // overwrite _license later.
            if (GetLicenseAsync().Wait(LicenseMaxWaitMs))
            {
                return _license;
            }
            else
            {
                Logger.Warn($"BestLicenseProvider.GetLicenseAsync() did not return within {LicenseMaxWaitMs} ms");
                if (_license != null)
                {
                    Logger.Warn("License Fallback. License read from memory.");
                    return _license;
                }
                else
                {
                    // NOTE: licenseProvider.GetLastKnownLicense() didn't always returned null cached license
                    // this is the reason we are keepping a reference to _license now.
                    return _licenseProvider.GetLastKnownLicense();
                }
            }
        }

        private SwuLicenseStatus ConvertLicense(License license)
        {
            // The one expiration date fills both ExpirationDate and SubscriptionExpirationDate;
            // HasSubscription is true only for a positive Subscription, so 0 gives false.
            DateTime date = license.GetExpirationDateAsUtc();
            SwuLicenseStatus swuLicenseStatus = new SwuLicenseStatus("swu")
            {
                ExpirationDate = date,
                LicenseType = this.ConvertLicenseType(license.Type),
                SubscriptionExpirationDate = date,
                HasSubscription = license.Subscription > 0
            };
            return swuLicenseStatus;
        }

        private Core.Licensing.LicenseTypes ConvertLicenseType(global::Dalrotia.Common.Licensing.ResourceTypes.LicenseType licenseType)
        {
            // Full and Express both become Paid; Trial and any other value become Evaluation.
            switch (licenseType)
            {
                case global::Dalrotia.Common.Licensing.ResourceTypes.LicenseType.Trial:
                    return Core.Licensing.LicenseTypes.Evaluation;
                case global::Dalrotia.Common.Licensing.ResourceTypes.LicenseType.Full:
                    return Core.Licensing.LicenseTypes.Paid;
                case global::Dalrotia.Common.Licensing.ResourceTypes.LicenseType.Express:
                    return Core.Licensing.LicenseTypes.Paid;
                default:
                    return Core.Licensing.LicenseTypes.Evaluation;
            }
        }

        /// <summary>
        /// The result lands in _license rather than in the task, and exceptions are logged, so the
        /// task always completes normally and GetLicense's timed Wait never throws from it.
        /// </summary>
        private Task GetLicenseAsync()
        {
            return Task.Run(async () =>
            {
                try
                {
                    _license = await _licenseProvider.GetLicenseAsync();
                }
                catch (Exception e)
                {
                    Logger.Error(e.ToString());
                }
            });
        }

        /// <summary>
        /// The broker is created first because both the pipe factory in the connect task and
        /// BestLicenseProvider take it. OnLicenseUpdated is subscribed before the startup fetch
        /// starts, so an update raised during that fetch is not missed.
        /// </summary>
        private void InitLicensing()
        {
            // Initialize Acp Message Broker
            _messageBroker = new AcpMessageBroker(_prototype);

            // Initialize LicensingCache
            _licenseCache = new JsonLicenseCache(new FileInfo(_licenseCacheFile));

            // Connect to Launcher Acp Named Pipe
            Task connectToLauncherTask = ConnectBrokerToLauncherPipeAsync();

            // Initialize Licensing
            _licenseProvider = new BestLicenseProvider(_prototype, _messageBroker, _licenseCache);
            _licenseProvider.OnLicenseUpdated += OnLicenseUpdated;

            // Get Licence
            GetLincenceAtStartup(connectToLauncherTask);
        }

        /// <param name="connectToLauncherTask">
        /// The task which connects to the Launcher Acp Named Pipe
        /// If this task is not yet finished then GetLicenseAcync() will wait till the connection is restablished.
        /// </param>
        private void GetLincenceAtStartup(Task connectToLauncherTask)
        {
            // The task is not kept, so failures show up only in the log. The connect task logs its
            // own exceptions, so this fetch still runs after a failed connection attempt.
            Task.Run(async () =>
            {
                try
                {
                    // If Connection is not yet restablished then
                    // Wait till it is restablished as GetLincenceAsync will not work if Connection is not restablished
                    connectToLauncherTask.Wait();

                    Logger.Info("Calling BestLicenseProvider.GetLicenseAsync() at Startup...");
                    Stopwatch sw = new Stopwatch();
                    sw.Start();

                    // NOTE: Async => start executing method. Return once we hit an await. Continue awaiting method after awaited task completes
                    _license = await _licenseProvider.GetLicenseAsync();

                    if (this._license != null)
                    {
                        Logger.Info($"BestLicenseProvider.GetLicenseAsync() at Startup returned after {sw.Elapsed.TotalSeconds} sec. License Expiration Date = {this._license.ExpirationDate}");
                    }
                    else
                    {
                        Logger.Info($"BestLicenseProvider.GetLicenseAsync at Startup returned after {sw.Elapsed.TotalSeconds} sec. License is NULL");
                    }
                    sw.Stop();
                }
                catch (Exception e)
                {
                    Logger.Error(e.ToString());
                }
            });
        }

        /// <param name="sender">Not used</param>
        /// <param name="args">Contains the new updated license</param>
        private void OnLicenseUpdated(object sender, LicenseChangedEventArgs args)
        {
            try
            {
                // A null license from the event replaces any cached one, so a later timeout in
                // GetLicense falls through to GetLastKnownLicense.
                _license = args.License;
                if (_license != null)
                {
                    Logger.Info($"BestLicenseProvider.OnLicenseUpdated Event. License updated. Expiration Date = {this._license.ExpirationDate}");
                }
                else
                {
                    Logger.Info($"BestLicenseProvider.OnLicenseUpdated Event. License is NULL");
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString());
            }
        }

        private Task ConnectBrokerToLauncherPipeAsync()
        {
            // Wait till Connection to Launcher is Restablished
            Task connectionTask = Task.Run(() =>
            {
                try
                {
                    NamedPipeAdapterFactory thinClientNamedPipeFactory = new NamedPipeAdapterFactory(_messageBroker);
                    _adapter = thinClientNamedPipeFactory.Create();
                    _adapter.Connect("launcher", "Dalrotia.Launcher.AcpNamedPipe");

                    Logger.Info("Connecting to Launcher Pipe...");
                    // do some attempts to connect to the service
                    int sleepTime = 100;
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    // Polls with a growing delay: 100 ms for the first 5 seconds, 1000 ms up to
                    // one minute, then 5000 ms. Elapsed time is checked after each sleep, so e.g.
                    // at 5.05 s the next sleep becomes 1000 ms. There is no overall timeout; the
                    // loop ends only when the state leaves Connecting.
                    while (_adapter.ConnectionState == NamedPipeConnectionState.Connecting)
                    {
                        Thread.Sleep(sleepTime);
                        if (sw.Elapsed.TotalMinutes > 1)
                        {
                            sleepTime = 5000;
                        }
                        else if (sw.Elapsed.TotalSeconds > 5)
                        {
                            sleepTime = 1000;
                        }
                    }
                    Logger.Info("Connected to Launcher Pipe.");
                }
                catch (Exception e)
                {
                    Logger.Error(e.ToString());
                }
            });

            return connectionTask;
        }
    }
}
