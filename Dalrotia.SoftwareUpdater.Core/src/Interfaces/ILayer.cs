/*
 * Contract between the UI and the business layer. Most job methods take an id and a
 * delegateToService flag and return a job context right away. Progress then arrives through the
 * context's StateChanged event, and the end state and result through Completed. A context created
 * with startImmediately false is begun later through its StartJob. The layer also exposes cached
 * lists and counts of installed applications and drivers, licence calls and self-update triggers.
 * Because it is IDisposable, its owner must dispose it.
 */
using System;
using System.Collections.Generic;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.JobFunctionality;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
    /// <summary>
    /// The business layer as the UI sees it: jobs run by the service or directly, their contexts,
    /// cached product lists, licence and self-update calls.
    /// </summary>
    public interface ILayer : IDisposable
    {
        /// <summary>
        /// These events are for the layer as a whole; the results of single jobs arrive on their
        /// job contexts.
        /// </summary>
        event EventHandler<GeneralMessageArg> GeneralMessage;

        event EventHandler<ProductEventArg> ProductChanged;

        event EventHandler<NotificationObject> SendNotification;

        WinUpdate WinUpdate { get; }

        bool ServiceIsRunning();

        /// <summary>
        /// Cancel by job id, or by job type and product when the id is not at hand.
        /// </summary>
        bool Cancel(string jobId);

        bool Cancel(EJobType jobType, Product product);

        /// <summary>
        /// Install, uninstall, repair and modify all use this call, chosen by type.
        /// </summary>
        VoidJobContext ChangeProductAsync(string id, bool delegateToService, Product product, EProductModficationType type, bool silent, int timeout = -1);

        int TriggerSelfUpdate(bool waitForClosing);

        void TriggerSelfUpdateAsync();

        VoidJobContext DownloadConfigFileAsync();

        VoidJobContext TriggerCheckVersion();

        /// <summary>
        /// The result lists the install info of each downloaded file;
        /// DownloadProductAndInstallAsync returns the same result type.
        /// </summary>
        TypedJobContext<IEnumerable<ProductInstallInfo>> DownloadProductAsync(string id, bool delegateToService, Product product, string destinationFolder, bool startImmediately, int timeout = -1);

        TypedJobContext<IEnumerable<ProductInstallInfo>> DownloadProductAndInstallAsync(string id, bool delegateToService, Product product, string destinationFolder, bool startImmediately, int timeout = -1);

        LastScanInfo GetLastScanInfo(bool delegateToService);

        VoidJobContext InstallProductAsync(string id, bool delegateToService, Product product, bool silent, int timeout = -1);

        /// <summary>
        /// The result type for drivers is DriverUpdateResultInfo, unlike the product methods.
        /// </summary>
        TypedJobContext<DriverUpdateResultInfo> UpdateDriversAsync(string id, bool delegateToService, List<Product> products, bool silent, int timeout = -1);

        /// <summary>
        /// There is no delegateToService parameter here.
        /// </summary>
        TypedJobContext<IEnumerable<DiaryEntry>> ListOfDiaryEntriesAsync(string id, int timeout = -1);

        int CountOfInstalledApplications(EApplicationTypes applicationType);

        IEnumerable<Product> ListOfInstalledApplications(EApplicationTypes applicationType);

        IEnumerable<Product> ListOfInstalledDrivers(EApplicationTypes applicationType);

        int CountOfRunningUpdateJobs(bool delegateToService);

        bool OpenUpgradeLink();

        void OpenDashboard();

        /// <summary>
        /// The callback gets one context for each update job found, typed like the download
        /// contexts; connectCallbacks chooses whether the callbacks are connected as well.
        /// </summary>
        void ReconnectToUpdateJobs(Action<TypedJobContext<IEnumerable<ProductInstallInfo>>> callBack, bool connectCallbacks = true);

        SwuLicenseStatus RetrieveLicenseInformation();

        /// <summary>
        /// Here delegateToService has to be given, while ScanListOfDriversAsync defaults it to
        /// true.
        /// </summary>
        VoidJobContext ScanListOfApplicationsAsync(string id, bool delegateToService, bool startImmediately = true, int timeout = -1);

        VoidJobContext ScanListOfDriversAsync(string id, bool delegateToService = true, bool startImmediately = true, int timeout = -1);

        bool ActivateOtc(string otc);

        string GetRegisteredUser();
    }
}
