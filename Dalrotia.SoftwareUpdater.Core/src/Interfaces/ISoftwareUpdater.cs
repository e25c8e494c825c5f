using System.Collections.Generic;
using System.ServiceModel;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Licensing;

namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
	/// <summary>
	/// Contract of the SoftwareUpdater service used in the client-server communication
	/// </summary>
	[ServiceContract(Namespace = Configuration.ServiceName, CallbackContract = typeof(ISoftwareUpdaterServiceCallback))]
	public interface ISoftwareUpdater
	{
		/// <summary>
		/// Registers the callback.
		/// </summary>
		/// <returns></returns>
		[OperationContract]
		bool RegisterCallback();

		/// <summary>
		/// Cancels the specified job.
		/// </summary>
		/// <param name="jobId">The job id.</param>
		/// <returns></returns>
		[OperationContract]
		bool Cancel(string jobId);

		/// <summary>
		/// Gets the list of jobs.
		/// </summary>
		/// <param name="allJobs">if set to <c>true</c> [all jobs].</param>
		/// <returns></returns>
		[OperationContract]
		IEnumerable<ClientJobObject> GetListOfJobs(bool allJobs);

		/// <summary>
		/// Gets the result of the job.
		/// </summary>
		/// <param name="jobId">The job id.</param>
		/// <returns></returns>
		[OperationContract]
		IEnumerable<object> GetJobResult(string jobId);

		/// <summary>
		/// Gets the serialized job result. 
		/// </summary>
		/// <param name="jobId">The job id.</param>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		[OperationContract]
		string GetSerializedJobResult(string jobId, int index);

		/// <summary>
		/// Gets the serialized job result type.
		/// </summary>
		/// <param name="jobId">The job id.</param>
		/// <returns></returns>
		[OperationContract]
		string GetSerializedJobResultType(string jobId);

		/// <summary>
		/// Download a product async.
		/// </summary>
		/// <param name="id">The job id. Ignored if empty</param>
		/// <param name="serializedProduct">Serialized form of a Product object.</param>
		/// <param name="destinationPath">The destination path.</param>
		/// <param name="timeout">Timout in secindsfor this job.</param>
		/// <returns>The id for the newly created job.</returns>
		[OperationContract]
		string DownloadProductAsync(string id, string serializedProduct, string destinationPath, int timeout);

		/// <summary>
		/// Installs a product async.
		/// </summary>
		/// <param name="id">The job id. Ignored if empty</param>
		/// <param name="serializedProduct">Serialized form of a Product object.</param>
		/// <param name="silent">if set to <c>true</c> [silent].</param>
		/// <param name="timeout">Timout in secinds for this job.</param>
		/// <returns>The id for the newly created job.</returns>		
		[OperationContract]
		string InstallProductAsync(string id, string serializedProduct, bool silent, int timeout);

		/// <summary>
		/// Updates the drivers async.
		/// </summary>
		/// <param name="id">The job id. Ignored if empty</param>
		/// <param name="serializedProduct">Serialized form of a Product object.</param>
		/// <param name="silent">if set to <c>true</c> [silent].</param>
		/// <param name="timeout">Timout in secinds for this job.</param>
		/// <returns>The id for the newly created job.</returns>		
		[OperationContract]
		string UpdateDriversAsync(string id, string serializedProduct, bool silent, int timeout);

		/// <summary>
		/// Downloads the product and install async.
		/// </summary>
		/// <param name="id">The job id. Ignored if empty</param>
		/// <param name="serializedProduct">Serialized form of a Product object.</param>
		/// <param name="destinationPath">The destination path.</param>
		/// <param name="silent">if set to <c>true</c> [silent].</param>
		/// <param name="timeout">Timout in secinds for this job.</param>
		/// <returns>The id for the newly created job.</returns>
		[OperationContract]
		string DownloadProductAndInstallAsync(string id, string serializedProduct, string destinationPath, bool silent, int timeout);

		/// <summary>
		/// Returns a ist of installed application async, both from WMI, RegisterPackages, both RegistryHives, 32bit and 64bit
		/// </summary>
		/// <param name="id">The job id. Ignored if empty</param>
		/// <param name="applicationTypes">The application types (flags).</param>
		/// <param name="timeout">Timout in secinds for this job.</param>
		/// <returns>The id for the newly created job</returns>
		[OperationContract]
		string ListOfInstalledApplicationsAsync(string id, EApplicationTypes applicationTypes, int timeout);

		/// <summary>
		/// Returns a ist of installed drivers async, both from WMI, RegisterPackages, both RegistryHives, 32bit and 64bit
		/// </summary>
		/// <param name="id">The job id. Ignored if empty</param>
		/// <param name="applicationTypes">The application types (flags).</param>
		/// <param name="timeout">Timout in secinds for this job.</param>
		/// <returns>The id for the newly created job</returns>		
		[OperationContract]
		string ListOfInstalledDriversAsync(string id, EApplicationTypes applicationTypes, int timeout);

		/// <summary>
		/// Scans the list of applications async.
		/// </summary>
		/// <param name="id">The job id. Ignored if empty</param>
		/// <param name="timeoutInSecond">Timeout for this job in seconds</param>
		/// <returns>The id for the newly created job</returns>
		[OperationContract]
		string ScanListOfApplicationsAsync(string id, int timeoutInSecond);

		/// <summary>
		/// Scans the list of drivers async.
		/// </summary>
		/// <param name="id">The job id. Ignored if empty</param>
		/// <param name="timeoutInSecond">Timeout for this job in seconds</param>
		/// <returns>The id for the newly created job</returns>		
		[OperationContract]
		string ScanListOfDriversAsync(string id, int timeoutInSecond);

		/// <summary>
		/// Changes the product async.
		/// </summary>
		/// <param name="id">The job id. Ignored if empty</param>
		/// <param name="serializedProduct">The serialized form of a Product object.</param>
		/// <param name="type">0 for uninstall 1 for install</param>
		/// <param name="silent">if set to <c>true</c> [silent].</param>
		/// <param name="timeoutInSecond">The timeout for this job in seconds.</param>
		/// <returns>The id for the newly created job</returns>		
		[OperationContract]
		string ChangeProductAsync(string id, string serializedProduct , int type, bool silent, int timeoutInSecond);

		/// <summary>
		/// Gets the last scan info.
		/// </summary>
		/// <returns>LastScanInfo</returns>		
		[OperationContract]
		LastScanInfo GetLastScanInfo();

		/// <summary>
		/// Starts the job.
		/// </summary>
		/// <param name="jobId">The job id.</param>
		/// <returns>True is success, false otherwise</returns>		
		[OperationContract]
		bool StartJob(string jobId);

		/// <summary>
		/// Get the count of runnin update jobs.
		/// </summary>
		/// <returns>count of runnin update jobs</returns>
		[OperationContract]
		int CountOfRunningUpdateJobs();

		/// <summary>
		/// Fire-and-forget request: there is no return value, so clients learn of the result only
		/// through callbacks or later queries.
		/// </summary>
		[OperationContract]
		void DownloadConfigFileAsync();

		/// <summary>
		/// Fire-and-forget version check. Any outcome reaches clients only through callbacks or
		/// later queries.
		/// </summary>
		[OperationContract]
		void TriggerCheckVersionAsync();

		/// <summary>
		/// The int result carries the outcome to the client. A WCF operation cannot pass back a
		/// typed exception unless a fault contract is declared.
		/// </summary>
		[OperationContract]
		int AddContentToFileAndSaveSecure(string file, string content, bool appendOnly, bool saveNow);

		/// <summary>
		/// SwuLicenseStatus crosses the service boundary, so it must stay serializable by the WCF
		/// data contract serializer.
		/// </summary>
		[OperationContract]
		SwuLicenseStatus RetrieveLicenseInformation();

		/// <summary>
		/// Returns the registered user as a plain string so that clients need no shared type for
		/// it.
		/// </summary>
		[OperationContract]
		string GetRegisteredUser();

		/// <summary>
		/// The bool reports whether activation with the given code succeeded. Callers should
		/// refresh the licence information afterwards.
		/// </summary>
		[OperationContract]
		bool ActivateOtc(string otc);

		/// <summary>
		/// Lets a client ask whether a self-update package exists before calling TriggerSelfUpdate.
		/// </summary>
		[OperationContract]
		bool ServerUpdatePackageAvailable();

		/// <summary>
		/// Synchronous self-update trigger. waitForClosing controls whether the call blocks, and
		/// the int carries the outcome to the caller.
		/// </summary>
		[OperationContract]
		int TriggerSelfUpdate(bool waitForClosing);

		/// <summary>
		/// Fire-and-forget counterpart of TriggerSelfUpdate, which gives the client no status code.
		/// </summary>
		[OperationContract]
		void TriggerSelfUpdateAsync();

		/// <summary>
		/// The remaining licence time is counted in whole hours.
		/// </summary>
		[OperationContract]
		int GetLicenseRemainingHours();
	}
}
