/*
 * Connects an HTML user interface hosted in a browser control to the application controller. The
 * constructor registers each instance with the browser under the name "external", so page script
 * calls its public methods, and the instance calls back into the page through CallJavascriptMethod
 * and ExecuteScript. Scans, downloads, installs, driver updates and product changes are started
 * through ApplicationController.Layer as job contexts whose StateChanged and Completed handlers
 * turn progress into UiActionEventArgs, raised through ActionCompleted, and into script calls.
 * Localised text comes from two static string tables loaded from JSON resources by the first
 * construction and shared by all instances; a lookup tries the current language table first and
 * then the default table. The first-scan flag and the scan-over-service flag are static and
 * shared, while the cached scan info, the disabled flag and the page id belong to each instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Web;
using System.Web.Script.Serialization;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Extensions;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Products;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.JobFunctionality;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.WebUI.ResultEntities;
using Dalrotia.SoftwareUpdater.DiaryStats;
using NLog;
using ServiceStack.Text;

namespace Dalrotia.SoftwareUpdater.WebUI.ScriptApis
{
	/// <summary>
	/// Marks the class visible to COM, which script hosts that reach a registered object through
	/// COM need in order to see its public members.
	/// </summary>
	[ComVisible(true)]
	public class ScriptApiBase : IScriptApi, IDisposable
	{
		#region Readonly / Static Fields

		protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Shared by every instance so that only one thread at a time encodes an image to base64 in
		/// GetImageAsBase64ByteArray.
		/// </summary>
		private static readonly object LockObject = new object();
		/// <summary>
		/// True until OnScanDone finishes on any instance; while it is true, OnScanDone checks for
		/// the version-update overlay and the feedback view and raises eScanForFirstTimeEnded.
		/// </summary>
		private static bool                 firstScan       = true;
		private static bool                 firstDriverScan = true;

        #endregion

        #region Fields

        #region Static Fields

        /// <summary>
        /// Loaded once from the embedded icon resource by the first construction and used whenever
        /// an icon path yields no image; stays null if the resource stream is missing.
        /// </summary>
        private static Image               fallbackImage;
        /// <summary>
        /// Table for the current language; ResetCurrentLanguage clears it and the next construction
        /// reloads it. A null table is tolerated by lookups, because the exception is caught and
        /// treated as "not found".
        /// </summary>
        private static StringTableData     currentGlobalTable;
        /// <summary>
        /// Fallback table loaded from the "default" language folder; ResetCurrentLanguage keeps it.
        /// </summary>
        private static StringTableData     defaultGlobalTable;
        #endregion

        #region Instance Fields

        /// <summary>
        /// Filled lazily by NewBrowserWindowsByProduct on its first call for one of its special
        /// product ids; this class does not refresh it after that.
        /// </summary>
        private Product[] cachedListOfProducts;

        #endregion
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Chains to the private constructor first, so the serializer, language and string tables
        /// exist before the browser can call into this object. The controller subscription routes
        /// actions raised anywhere in the application to HandleActionExtension and HandleAction on
        /// this page.
        /// </summary>
        protected ScriptApiBase (IApplicationController applicationController, IBrowserControl browser, string pageId)
            : this()
		{
			this.ApplicationController = applicationController;
			this.Browser = browser;
			// ScanOverService is static, so constructing any page sets it back to true for every
			// page, undoing an earlier SetScanOverService(false).
			ScanOverService = true;
		    this.PageId = pageId;

			// A null browser skips registration; the instance can still be built, but the methods
			// that use Browser directly will then throw.
			browser?.RegisterJavascript("external", this);

			if (applicationController != null) 
            {
				applicationController.RegisterForAction += this.OnRegisterForAction;
			}
		}

	    /// <summary>
	    /// Also used by GlobalTranslate to force loading of the static language state when no page
	    /// object exists yet.
	    /// </summary>
	    private ScriptApiBase()
	    {
	        this.ScriptSerializer = new JavaScriptSerializer ();
	        // 100 * 1024 * 1024 * 2 = 209,715,200 characters, which still fits in an int, so large
	        // product and driver lists serialize without hitting the default limit.
	        ScriptSerializer.MaxJsonLength = 100 * 1024 * 1024 * 2;
            this.FirstDriverScan = true;
            // CurrentLanguage is static, so the language is calculated once and kept until
            // ResetCurrentLanguage sets it back to null.
            if (CurrentLanguage == null)
            {
                CurrentLanguage = Helper.CalculateCurrentLanguage();
            }


            if (fallbackImage == null)
            {
                Stream strm = this.GetType().Assembly.GetManifestResourceStream("Dalrotia.SoftwareUpdater.WebUI.Resources.general.ico");
                if (strm != null)
                {
                    fallbackImage = new Bitmap(strm);
                }
            }

            // The default table is loaded before the current one, so the fallback table exists as
            // soon as the first lookup runs.
            if (defaultGlobalTable == null)
            {
                SetCurrentGlobalLanguageTable("default");
            }

            // With a language such as "en-US" this loads Lng\en_US\global.json into
            // currentGlobalTable through SetCurrentGlobalLanguageTable.
            if (currentGlobalTable == null)
            {
                SetCurrentGlobalLanguageTable(CurrentLanguage);
            }
        }

		#endregion

		#region Public Events

		/// <summary>
		/// Raised synchronously by SendActionEvent; when no handler is attached, the action is only
		/// written to the debug log.
		/// </summary>
		public event EventHandler<UiActionEventArgs> ActionCompleted;

		#endregion

		#region Public Properties

		public IBrowserControl Browser { get; private set; }

		public JavaScriptSerializer ScriptSerializer { get; private set; }


		#endregion

		#region Static Properties

		/// <summary>
		/// Passed to every scan and last-scan query on the layer; it is static, so
		/// SetScanOverService on one page changes it for all pages.
		/// </summary>
		protected static bool ScanOverService { get; private set; }
		protected static string CurrentLanguage { get; set; }

		#endregion

		#region Instance Properties

		/// <summary>
		/// Overwritten by both GetLastScanInfo and GetLastDriverScanInfo each time they serialize a
		/// result.
		/// </summary>
		protected LastScanInfoEx Infoex { get; set; }
        /// <summary>
        /// Set only by OnDriverScanDone, from the counts of the latest driver scan.
        /// </summary>
        protected LastScanInfoEx DriverInfoex { get; set; }

		protected IApplicationController ApplicationController { get; private set; }

		/// <summary>
		/// Decides in ProductChanged which pages push updated product data, and HandleAction sends
		/// it to other pages with ExternalScanStarted.
		/// </summary>
		private string PageId { get; set; }
		/// <summary>
		/// Set by DisableApplication; SendProductCommand is the only method here that checks it.
		/// </summary>
		private bool Disabled { get; set; }

		/// <summary>
		/// Instance flag, so each page reports ScanDriverClicked only for its first user-clicked
		/// driver scan.
		/// </summary>
		private bool FirstDriverScan { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Shows a blocking Windows Forms message box. Explicit MessageText wins over the text id.
        /// The title and icon are chosen by message type (Success and any unlisted type keep an
        /// empty title and the Information icon), and a non-blank MessageTitelId then replaces the
        /// title.
        /// </summary>
        public static void ShowUserMessageBox(GeneralMessageArg generalMessageArg)
		{
			string messageText = generalMessageArg.MessageText ?? GetCurrentGlobalStringTranslation(generalMessageArg.MessageTextId);
			var icon = System.Windows.Forms.MessageBoxIcon.Information;
			string titel = string.Empty;

			switch (generalMessageArg.MessageType)
			{
                case EMessageType.CriticalConfiguration:
                    titel = GetCurrentGlobalStringTranslation("global.titel.criticalConfiguration");
                    icon = System.Windows.Forms.MessageBoxIcon.Hand;
                    break;
                case EMessageType.Critical:
					titel = GetCurrentGlobalStringTranslation("global.titel.critical");
					icon = System.Windows.Forms.MessageBoxIcon.Hand;
					break;
				case EMessageType.Error:
					titel= GetCurrentGlobalStringTranslation("global.titel.error");
					icon = System.Windows.Forms.MessageBoxIcon.Hand;
					break;
				case EMessageType.Warning:
					titel = GetCurrentGlobalStringTranslation("global.titel.warning");
					icon = System.Windows.Forms.MessageBoxIcon.Warning;
					break;
				case EMessageType.Information:
					titel = GetCurrentGlobalStringTranslation("global.titel.information");
					icon = System.Windows.Forms.MessageBoxIcon.Information;
					break;
				case EMessageType.Success:
				default:
					break;
			}

			if (!string.IsNullOrWhiteSpace(generalMessageArg.MessageTitelId))
			{
				titel = GetCurrentGlobalStringTranslation(generalMessageArg.MessageTitelId);
			}
			System.Windows.Forms.MessageBox.Show(messageText, titel, System.Windows.Forms.MessageBoxButtons.OK, icon);
		}

		/// <summary>
		/// Building a ScriptApiBase through the private constructor makes sure the static tables
		/// are loaded before the lookup. Any exception is logged and yields null, unlike
		/// GetCurrentGlobalStringTranslation, which returns an empty string on errors.
		/// </summary>
		public static string GlobalTranslate(string strId, params object[] parameters)
		{
			string tmp;
			try
			{
				var ps = new ProductSettings(null);
				var cx = new ScriptApiBase();
				tmp = GetCurrentGlobalStringTranslation(strId, parameters);
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
				tmp = null;
			}
			return tmp;
		}

		/// <summary>
		/// Looks the id up in the current table, then in the default table (logging a warning),
		/// then formats the result. An id found in neither table leaves val null and returns null;
		/// a blank id or any exception, including a FormatException from bad placeholders, returns
		/// an empty string. For example, a value "Found {0} items" called with 5 returns "Found 5
		/// items".
		/// </summary>
		public static string GetCurrentGlobalStringTranslation(string strId,  params object[] parameters)
		{
			string val = null;
			try
			{
				if (!string.IsNullOrWhiteSpace(strId))
				{
					string retValue;
					
					StringTableData.StringTableItem found = null;
					try
					{
						// If the table is null, this throws and the catch treats it as a missing
						// entry, so the default table is still tried.
						found = currentGlobalTable.StringTable.FirstOrDefault(x => x.Id == strId);
					}
					catch (Exception e)
					{
						Logger.Info("Could not find string for UI display in current table. {0}", e.Message);
					}

					if (found != null)
					{
						val = found.Value;
					}
					else
					{
						try
						{
							found = defaultGlobalTable.StringTable.FirstOrDefault(x => x.Id == strId);
						}
						catch (Exception e)
						{
							Logger.Info("Could not find string for UI display in current table. {0}", e.Message);
						}

						if (found != null)
						{
							Logger.Warn("String not found, return default for: " + strId);
							val = found.Value;
						}
					}

					// Because parameters is a params array, a call with no extra arguments passes
					// an empty array rather than null, so string.Format still runs and a stray
					// brace in the text throws, which the outer catch turns into an empty string.
					if (!String.IsNullOrWhiteSpace(val) && parameters != null)
					{
						retValue = string.Format(val, parameters);
					}
					else
					{
						retValue = val;
					}

					return retValue;
				}
			}
			catch (Exception ex)
			{
				Logger.Error(strId + " : " + ex.Message);

			}

			// Reached only for a blank id or after an exception, because every other path returns
			// earlier.
			Logger.Error("String not found!!!: " + strId );
			return string.Empty;
		}
        

		public static string GetVersionInformation()
		{
			string versionInfomration = string.Empty;
			versionInfomration += Assembly.GetExecutingAssembly().GetName().Version.ToString();
			if(Dalrotia.SoftwareUpdater.Core.Utils.Helper.IsBetaVersion())
				versionInfomration += "_BETA";
			return versionInfomration;
		}

		/// <summary>
		/// Returns the raw JSON text of the resource Lng\versionUpdateV1toV2.json, or an empty
		/// string if reading it throws.
		/// </summary>
		public string GetVersionUpdateData()
		{
			try
			{
	            string fileName = @"Lng\versionUpdateV1toV2.json";
	            var json = Helper.GetFileContentFromResource(fileName);

				return json;				
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
				return string.Empty;
			}            
		}

		public string GetRegisteredUser()
		{
			return ApplicationController.Layer.GetRegisteredUser();
		}
		
		/// <summary>
		/// Returns the expiry as MM/dd/yyyy in the invariant culture, for example "03/31/2030". A
		/// free license or missing license information gives an empty string.
		/// </summary>
		public string GetLicenceExpirationDate()
		{
			var sls = ApplicationController.Layer.RetrieveLicenseInformation();
			string feedBack = string.Empty;
			if(sls != null)
			{
				if(sls.LicenseType != LicenseTypes.Free)
				{
					feedBack = sls.ExpirationDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
				}
			}
			
			return feedBack;
		}

	    public string GetVersionInfo()
		{
			return GetVersionInformation();
		}


	    /// <summary>
	    /// Hook for derived pages; the base does nothing.
	    /// </summary>
	    public virtual void PostInitializeView()
	    {
	    }


	    public void JsLog(string logText)
		{
			Logger.Debug("JS log -> {0}", logText);
		}

		/// <summary>
		/// Returns 0 when no last scan exists, even if the layer could still report outdated
		/// applications.
		/// </summary>
		public int GetCountOfOutdatedApplications()
		{
			var lastScanInfo = ApplicationController.Layer.GetLastScanInfo(ScanOverService);
			if (lastScanInfo != null)
			{
				return  ApplicationController.Layer.CountOfInstalledApplications(EApplicationTypes.Outdated);
			}
			return 0;
		}

		/// <summary>
		/// Refreshes the stored scan record with live counts from the layer and returns it as JSON,
		/// also caching it in Infoex. A count is written only when it is positive, so a zero from
		/// the layer keeps the value already in the record. Returns null when there is no last scan
		/// or when anything throws.
		/// </summary>
		public string GetLastScanInfo(bool autoScan)
		{
			try
			{
				LastScanInfo lastScanInfo = ApplicationController.Layer.GetLastScanInfo(ScanOverService);
				if (lastScanInfo != null)
				{
					var supportedPro = ApplicationController.Layer.ListOfInstalledApplications(EApplicationTypes.PresentApp);
					var outDatedPro = ApplicationController.Layer.ListOfInstalledApplications(EApplicationTypes.Outdated);
					int validCount = 0;
					int outDatedCount = 0;
					if (supportedPro != null)
					{
						validCount = supportedPro.Count();
					}
					if (outDatedPro != null)
					{
						outDatedCount = outDatedPro.Count();
					}

					if (outDatedCount > 0)
					{
						lastScanInfo.CountOfOutdatedProducts = outDatedCount;
					}
					if (validCount > 0)
					{
						lastScanInfo.CountOfManagedProducts = validCount;
					}
					
					Infoex = new LastScanInfoEx(lastScanInfo);
					return ScriptSerializer.Serialize(Infoex);
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}

			return null;

		}

		/// <summary>
		/// Process.Start returns at once; the 15-second delay before the restart is handled by the
		/// shutdown command in the hidden console.
		/// </summary>
		public void Reboot()
		{
			var psi = new ProcessStartInfo();

			psi.FileName = "cmd";
			psi.WindowStyle = ProcessWindowStyle.Hidden;
			// cmd.exe /C shutdown -r -t 15
			psi.Arguments = "/C shutdown -r -t 15";

			Process.Start(psi);
		}

		/// <summary>
		/// Serializes a newly built LastScanInfo wrapped in LastScanInfoEx, stores it in Infoex and
		/// returns the JSON, or null if serialization throws.
		/// </summary>
		public string GetLastDriverScanInfo(bool autoScan)
        {
            try
            {
                LastScanInfo lastScanInfo = new LastScanInfo();
                if (lastScanInfo != null)
                {
                    int validCount = 0;
                    int outDatedCount = 0;

                    if (outDatedCount > 0)
                    {
                        lastScanInfo.CountOfOutdatedProducts = outDatedCount;
                    }
                    if (validCount > 0)
                    {
                        lastScanInfo.CountOfManagedProducts = validCount;
                    }

                    Infoex = new LastScanInfoEx(lastScanInfo);
                    return ScriptSerializer.Serialize(Infoex);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;

        }

        public void SetErrorState(int error)
		{
			ApplicationController.SetGlobalError(error);
		}

		/// <summary>
		/// Maps service state to the numeric error state used by the page: 0 while the service
		/// runs, 1 otherwise.
		/// </summary>
		public int GetApplicationErrorState()
		{
			return ApplicationController.Layer.ServiceIsRunning() ? 0 : 1;
		}

		/// <summary>
		/// Runs on a worker task so the calling script returns at once. The overlay is shown only
		/// when forced is true and the saved state is Display, and the state is then saved as Done,
		/// so the overlay appears at most once. OnScanDone passes firstScan as forced.
		/// </summary>
		public void CheckForNewVersionUpdate(bool forced)
        {
            Task.Factory.StartNew(() =>
            {

                if (forced)
                {
                    if (ProductSettings.Instance.GetNewVersionDisplayInfoState() == ProductSettingsEntity.NewVersionDisplayInfoMode.Display)
	                {
                        System.Threading.Thread.Sleep(100);
                        CallJavascriptMethod("showVersionUpdateOverlay");
                        ProductSettings.Instance.SaveNewVersionDisplayInfoState(ProductSettingsEntity.NewVersionDisplayInfoMode.Done);
                    }
                }               
            });           
        }


		/// <summary>
		/// Same pattern as CheckForNewVersionUpdate, with a 1000 ms pause: a Pending feedback state
		/// shows the feedback view once and is then saved as Done.
		/// </summary>
		public void CheckForFeedbackView(bool forced)
		{
			Task.Factory.StartNew(() =>
			{

				if (forced)
				{
					if (ProductSettings.Instance.GetFeedbackState() == ProductSettingsEntity.FeedbackStateMode.Pending)
					{
						System.Threading.Thread.Sleep(1000);
						CallJavascriptMethod("ExternalShowFeedback");
						ProductSettings.Instance.SaveFeedbackState(ProductSettingsEntity.FeedbackStateMode.Done);
					}
				}
			});
		}

        /// <summary>
        /// Called by the UI if user may leave the view
        /// </summary>
		public void UpdateFeedbackState()
		{
			// Moves the state from Initial to Pending only; Pending and Done stay as they are, so
			// the feedback flow goes Initial, then Pending here, then Done in
			// CheckForFeedbackView.
			if (ProductSettings.Instance.GetFeedbackState() == ProductSettingsEntity.FeedbackStateMode.Initial)
			{
				ProductSettings.Instance.SaveFeedbackState(ProductSettingsEntity.FeedbackStateMode.Pending);
			}
		}


		/// <summary>
		/// Uses the non-short-circuit &amp; on two bools, which gives the same result as
		/// &amp;&amp;. It shows or hides the update-all button by license, raises eScanStartedEx,
		/// then starts the driver scan job. It returns false and sets error state 1 when the layer
		/// gives no job.
		/// </summary>
		public bool ScanDrivers(bool userClicked)
        {
            /* Set Ui in the state which we need */

            if (FirstDriverScan & userClicked)
            {
                ScanDriverClicked();
                FirstDriverScan = false;
            }

            if (IsProVersion())
            {
                CallJavascriptMethod("ExternalShowUpdateAllButton");
            }
            else
            {
                CallJavascriptMethod("ExternalHideUpdateAllButton");
            }

            Logger.Debug("UI-DriverScan job is started:  ) now sent Msg to UI");
            SendActionEvent(new UiActionEventArgs(EuiActionName.eScanStartedEx));

            // The job id "#DriverScan#" and the remaining arguments are passed through as they
            // stand.
            var drivers = ApplicationController.Layer.ScanListOfDriversAsync("#DriverScan#", ScanOverService, false, -1);
            if (drivers != null)
            {
                // The handler is attached before StartJob so that a job finishing at once still
                // reaches it. It runs on the job's thread, and CallJavascriptMethod marshals the
                // script calls to the browser.
                drivers.Completed += (sender, e) =>
                {
                    if (e.State.SuccessfullEnd())
                    {
                        OnDriverScanDone(userClicked);
                    }
                    else
                    {
                        // On failure, the page is told the scan finished so it can leave its busy
                        // state, and a 5-second error notification is shown.
                        CallJavascriptMethod("ExternalDriverScanFinished");
                        // DriverScan error
                        DisplayTimedNotification(EMessageType.Error, null, "global.error.driver.databaseconnection", null, 5000);
                    }
                };
                drivers.StartJob();
                return true;
            }
            else
            {
                SetErrorState(1);
                return false;
            }
        }
        
        /// <summary>
        /// For an initial scan, results younger than 600 seconds are reused: a scan 300 seconds old
        /// goes straight to OnScanDone without starting a job, while one 700 seconds old starts a
        /// new scan. Non-initial scans always start a job.
        /// </summary>
        public bool ScanApplications(bool initialScan)
		{
		    if (initialScan)
		    {
		        int intervalTestScan = 10 * 60; // 10 Minuten
		        LastScanInfo lastScan = ApplicationController.Layer.GetLastScanInfo(ScanOverService);
		        if (lastScan != null)
		        {
		            if ((DateTime.UtcNow - lastScan.LastScanTime).TotalSeconds < intervalTestScan)
		            {
		                OnScanDone(initialScan);
		                return true;
		            }
		        }
		    }

		    Logger.Debug("UI-Scan job is started:  ) now sent Msg to UI");
		    
			SendActionEvent(new UiActionEventArgs(EuiActionName.eScanStarted));
			
			var op = ApplicationController.Layer.ScanListOfApplicationsAsync("#Scan#", ScanOverService, false);  

			if (op != null)
			{
			    // A CurrentCount of -1 switches the page to a text message passed as a string; any
			    // other value sends the progress percentage, for example "45", as a non-string
			    // parameter.
			    op.StateChanged += (sender, args) =>
			    {
			                           if (args.State.CurrentCount == -1)
			                           {
			                               CallJavascriptMethod("ExternalSetProgressText", "global.updatingConfiguration", true);
			                           }
			                           else
			                           {
			                               CallJavascriptMethod("ExternalSetProgress", args.State.ProgressPercentage.ToString(), false);
			                           }
			    
			    };			    

                // On failure, only the global error is set; OnScanDone does not run, so the page
                // does not get ExternalAsyncScanFinished from this path.
                op.Completed += (sender, e) =>
			     {
                    // This will be new thread from thread pool
                    if (e.State.SuccessfullEnd())
			         {
                        OnScanDone(initialScan);
			         }
			         else
			         {
			             // scan error und DB error
			             ApplicationController.SetGlobalError(1);
			         }
			 };

				// Started only after both handlers are attached, so no progress or completion
				// event can be missed.
				op.StartJob();
				return true;
			}

			SetErrorState(1);
			return false;
		}

		/// <summary>
		/// Sorting by IsOutDated descending puts outdated drivers first, then groups them by driver
		/// class and name. For 10 drivers with 3 outdated, the record holds 10 installed and
		/// managed, 7 up to date and 3 outdated. The list and counts go to the page in one JSON
		/// object.
		/// </summary>
		public void OnDriverScanDone(bool userClicked)
        {            
            Logger.Debug("UI-DriverScan job is completed");
            List<Product> products = ApplicationController.Layer.ListOfInstalledDrivers(EApplicationTypes.PresentDriver)
                .OrderByDescending(x => x.IsOutDated)
                .ThenBy(x => x.DriverClass)
                .ThenBy(x => x.DisplayName)
                .ToList();
		    
			int applicationCount = products.Count;
			int outDated = products.Count(x => x.IsOutDated);
            
            LastScanInfo lastScan = new LastScanInfo
            {
                LastScanTime = DateTime.UtcNow.ToUniversalTime(),
                CountOfInstalledApplications = applicationCount,
                CountOfManagedProducts = applicationCount,
                CountOfUnsupportedProducts = 0,
                CountOfUptodateProducts = applicationCount - outDated,
                CountOfOutdatedProducts = outDated
            };


            // Sends the up-to-date and outdated counts to the tracker before the page is updated.
            ScanDriverDone(lastScan.CountOfUptodateProducts, outDated);

            DriverInfoex = new LastScanInfoEx(lastScan);
            var listForClient = new ListInfoForClient()
            {
                Items = products.ToArray(),
                ScanInfo = DriverInfoex
            };
            String jsonized = ScriptSerializer.Serialize(listForClient);

			
			// ExternalShowDrivers must run before ExternalDriverScanFinished so the list is in
			// place when the page leaves its scanning state.
			CallJavascriptMethod("ExternalShowDrivers", jsonized);
           
            CallJavascriptMethod("ExternalDriverScanFinished");

			// The update button is enabled only when at least one driver is outdated.
			if (outDated > 0)
			{
                CallJavascriptMethod("ExternalDriverEnableUpdateButton");
			}
		}



		/// <summary>
		/// The order matters: the page is told the scan finished, other listeners get eScanEnded,
		/// and then running update jobs are reconnected with RegisterUpdateNotifications so their
		/// progress reaches the page again. Only the first completion across all instances runs the
		/// version and feedback checks and raises eScanForFirstTimeEnded.
		/// </summary>
		public void OnScanDone(bool initialScan)
		{
			Logger.Debug("UI-Scan job is completed: 1 ) now sent Msg from api to js" );
			CallJavascriptMethod("ExternalAsyncScanFinished");

			Logger.Debug("UI-Scan job is completed: 2 ) now sent SendActionEvent" );
			SendActionEvent(new UiActionEventArgs(EuiActionName.eScanEnded));

			Logger.Debug("UI-Scan job is completed: 3 ) was initial, reconnect to downloads");

			ApplicationController.Layer.ReconnectToUpdateJobs(RegisterUpdateNotifications, initialScan);
            
			CheckForNewVersionUpdate(firstScan);
		    
			CheckForFeedbackView(firstScan);

			if (firstScan)
			{
				SendActionEvent(new UiActionEventArgs(EuiActionName.eScanForFirstTimeEnded));
			}
		
			// Cleared after the checks above have used it; being static, it stays false for every
			// page afterwards.
			firstScan = false;
		}

		public void NavigateTo(string url)
		{
			if (ApplicationController != null)
				ApplicationController.ShowView(url);
		}

		public void CloseApplication()
		{
			ApplicationController.CloseMe();
		}

		public void DocumentLoaded()
		{
			ApplicationController.DocumentLoaded();
		}

		/// <summary>
		/// The notification is shown before the dashboard opens; if OpenDashboard throws, a
		/// no-connection error replaces it.
		/// </summary>
		public void OnUserClicked()
		{
			try
			{
				DisplayTimedNotification(EMessageType.Information, null, "global.tryOpenExternalUrl", null, 3000);
				ApplicationController.Layer.OpenDashboard();			
			}
			catch (Exception)
			{
				DisplayTimedNotification(EMessageType.Error, null, "global.error.noConnection", null, 3000);
			}
		}

		/// <summary>
		/// An empty url falls back to the help address stored in the string table.
		/// </summary>
		public void OnHelpClicked(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				url = GetCurrentGlobalStringTranslation("global.topmenu.help");
			}
			NewBrowserWindows(url, 0);
		}

		/// <summary>
		/// An empty url is built from the "navigation.feedbackUrl" text with the machine id filling
		/// {0}. The url is passed to NewBrowserWindows even after an exception, and
		/// NewBrowserWindows then rejects it if it is blank or not a url.
		/// </summary>
		public void OnFeedbackClicked(string url)
		{
			try
			{
				if (string.IsNullOrEmpty(url))
				{
					string machineId = DeviceInfo.GetMachineId();
					url = GetCurrentGlobalStringTranslation("navigation.feedbackUrl", machineId);
				}
				else
				{
					Logger.Error("Invalid product url found. Unable to open it in browser");
				}

			}
			catch (Exception exception)
			{
				Logger.Error(exception);
			}

			NewBrowserWindows(url, 0);
		}

		public void MinimizeApplication()
		{
			ApplicationController.MinimizeMe();
		}

		public void ChildFrameLoaded()
		{
			ApplicationController.ChildFrameLoaded();
		}

		public bool CanCloseApplication()
		{
			return true;
		}

		public void GotoAnchor(string anchor)
		{
			// The anchor is wrapped in single quotes, so "top" reaches the page as 'top'.
			CallJavascriptMethod("ExternalGotoAnchor", string.Format("'{0}'", anchor));
		}

		/// <summary>
		/// Parses a query-style string such as "startscan=1&amp;page=x"; any non-blank startscan
		/// value starts an application scan in the page, and every other key is ignored.
		/// </summary>
		public void HandleParameters(string parameters)
		{
			NameValueCollection queryParameters = HttpUtility.ParseQueryString(parameters);

			string value = queryParameters.Get("startscan");

			if (!String.IsNullOrWhiteSpace(value))
			{
				CallJavascriptMethod("ExternalBeginScanApplication");
			}
		}

		/// <summary>
		/// Builds the resource path by replacing hyphens in the language, so "en-US" with category
		/// "global" reads Lng\en_US\global.json. A null lng or a failed read is logged and yields
		/// an empty string.
		/// </summary>
		public string GetCoreStringTableAsJson(string lng, string category)
		{
			string stringTable = string.Empty;
			try
			{
	            string fileName = string.Format(@"Lng\{0}\{1}.json", lng.Replace("-","_"), category);
	            stringTable = Helper.GetFileContentFromResource(fileName);
	        }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
       
			return stringTable;
		}

		public void ActivateView()
		{
			// Calls ExecuteScript directly instead of going through InvokeIfNecessary as
			// CallJavascriptMethod does, so the caller has to be on a thread the browser accepts.
			Browser.ExecuteScript("ActivateView");
		}

		public void SetProVersion(bool isPro)
		{
			Browser.ExecuteScript("SetProVersion", isPro.ToString(), true);
		}

		public void SetLanguage(string lng)
		{
		    Logger.Debug("ScriptApiBase:SetLanguage ");

			Browser.ExecuteScript("SetLanguage", lng, true);
		}

		/// <summary>
		/// Only stores the flag on the controller; IsChromium reads it back.
		/// </summary>
		public void SetToChroniumBrowser(bool useChromium)
		{
			ApplicationController.IsChromBrowser = useChromium;
		}

		public void SetScanOverService(bool overService)
		{
			ScanOverService = overService;
		}

		public bool IsChromium()
		{
			return ApplicationController.IsChromBrowser;
		}


		/// <summary>
		/// When the browser is not valid, the call is only logged at debug level and still
		/// attempted. The script runs through InvokeIfNecessary on the browser's thread, and any
		/// exception is logged and swallowed, so callers on worker threads never see it fail.
		/// </summary>
		public void CallJavascriptMethod(string methodName, string jsonizedParameter, bool paramIsString = false)
		{
			try
			{
				if (!Browser.IsValid)
				{
					Logger.Debug("CallJavascriptMethod with params: {0}", methodName);
				}
                Browser.InvokeIfNecessary(
                   () => Browser.ExecuteScript(methodName, jsonizedParameter, paramIsString));
            }
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}

		public void CallJavascriptMethod(string methodName)
		{
			try
			{
				if (!Browser.IsValid)
				{
					Logger.Debug("CallJavascriptMethod: {0}", methodName);
				}
                Browser.InvokeIfNecessary(
                   () => Browser.ExecuteScript(methodName));
            }
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}

		/// <summary>
		/// Opens url with the shell's default handler. An option above 0 also sends a tracking
		/// event, with "Direct" true only when option is 1; option 0 opens silently. Blank or
		/// non-url values are logged and not opened.
		/// </summary>
		public void NewBrowserWindows(string url, int option)
		{
			try
			{
				if (!string.IsNullOrWhiteSpace(url) && url.IsUrl())
				{
					if (option > 0)
					{
						string licensType = IsProVersion() ? LicenseTypes.Paid.ToString() : LicenseTypes.Free.ToString();
						Tracker.Instance.SendEventAsync(EventType.VendorUrlOpened, new Dictionary<string, object> {
							{ "Vendor Url Clicked", url },
							{ "Timestamp", DateTime.Now.ToString(CultureInfo.CurrentCulture) },
							{ "Direct", option == 1 },
							{ "LicenseType", licensType }
						});
					}

					DisplayTimedNotification(EMessageType.Information, null, "global.tryOpenExternalUrl", null, 3000);  
					Process.Start(url);
				}
				else
				{
					Logger.Error("Invalid product url found. Unable to open it in browser");
				}
			}
			catch (Exception exception)
			{
				Logger.Error(exception);
			}
		}

		/// <summary>
		/// Deserializes the product with ServiceStack's JsonSerializer and records the link click
		/// in the diary; bad JSON is logged and ignored.
		/// </summary>
		public void UpdateDiaryOnLink(string data)
		{
			try
			{
				var product = JsonSerializer.DeserializeFromString<Product>(data);

				if (product != null)
				{
					var diary = new DiaryWriter();
					diary.AddProductLinkClicked(product.DisplayName, product.DisplayVersion, product.ProductDefaultUrl);
				}
			}
			catch (Exception e)
			{
				Logger.Error(e);
			}
		}

	    public void OpenUpgradeLink()
	    {
	        DisplayTimedNotification(EMessageType.Information, null, "global.tryOpenExternalUrl", null, 3000);
	        // OpenUpgradeLink reports failure as false, which is only logged here; the page has
	        // already been shown the "trying to open" notification.
	        if (!ApplicationController.Layer.OpenUpgradeLink())
	            Logger.Error("Error opening upgrade link");
	    }


        /// <summary>
        /// The url is treated as a format string: a {0} in it is replaced by the machine id before
        /// opening. The notification is shown before validation, so it appears even for an invalid
        /// url, and NewBrowserWindows shows its own one again.
        /// </summary>
        public void NewFeedbackBrowserWindows(string url)
		{
			try
			{
				DisplayTimedNotification(EMessageType.Information, null, "global.tryOpenExternalUrl", null, 3000);
				if (!string.IsNullOrWhiteSpace(url) && url.IsUrl())
				{
					string newUrl = string.Format(url, DeviceInfo.GetMachineId());
					NewBrowserWindows(newUrl, 0);
				}
				else
				{
					Logger.Error("Invalid product url found. Unable to open it in browser");
				}
			}
			catch (Exception exception)
			{
				Logger.Error(exception);
			}
		}

		public void MouseDownEvent()
		{
			ApplicationController?.MoveMe();
			Browser.ExecuteScript("endMove");

			// The cast requires Browser to be a Windows Forms Control; otherwise it throws, and
			// nothing here catches it.
			Browser.InvokeIfNecessary(() => ((System.Windows.Forms.Control)this.Browser).Focus() );
		}

		public void MouseResizeEvent()
		{
			ApplicationController?.ResizeMe();
		}

		/// <summary>
		/// The offset handlers forward page coordinates to the controller unchanged; with no
		/// controller they do nothing.
		/// </summary>
		public void OnMouseDownEvent(int offsetX, int offsetY)
		{
			ApplicationController?.StartResizing(offsetX, offsetY);
		}

		public void OnMouseUpEvent(int offsetX, int offsetY)
		{
			ApplicationController?.StopResizing(offsetX, offsetY);
		}

		public void OnMouseMoveEvent(int offsetX, int offsetY)
		{
			ApplicationController?.MoveControl(offsetX, offsetY);
		}

		/// <summary>
		/// Same as GetStringTable with the "default" language folder.
		/// </summary>
		public string GetDefaultStringTable(string pageid = "global")
		{
			return GetStringTable("default", pageid);
		}

		/// <summary>
		/// Loads the page's table for lng, appends the global table of the same language, and
		/// returns the combined table as JSON. A missing page table or any error gives an empty
		/// string.
		/// </summary>
		public string GetStringTable(string lng, string pageid = "global")
		{
			string table = string.Empty;
			try
			{
				string jsonGlobalTable = GetCoreStringTableAsJson(lng, pageid);

				if (!string.IsNullOrWhiteSpace(jsonGlobalTable))
				{
					var myTable = ScriptSerializer.Deserialize<StringTableData>(jsonGlobalTable);
					MergeStringTable(myTable, lng, "global");
					table = ScriptSerializer.Serialize(myTable);
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}

			return table;
		}

		/// <summary>
		/// Appends every entry of the extra table to source without removing duplicates; when an id
		/// occurs twice, FirstOrDefault lookups return the entry that came first. Returns false
		/// when the extra JSON is empty or deserializes to null.
		/// </summary>
		internal bool MergeStringTable(StringTableData source, string lng, string pageId)
		{
			var jsonTable = GetCoreStringTableAsJson(lng, pageId);
			if (!string.IsNullOrWhiteSpace(jsonTable))
			{
				StringTableData extra = ScriptSerializer.Deserialize<StringTableData>(jsonTable);
				if (extra != null)
				{
					source.StringTable.AddRange(extra.StringTable);
					return true;
				}
			}

			return false;
		}

		public void RefreshView()
		{
			Browser.ExecuteScript("RefreshView");
		}

		public string GetCurrentLanguage()
		{
			return CurrentLanguage;
		}

		/// <summary>
		/// Sends the pair to the page as one JSON object with Name and Value fields.
		/// </summary>
		public void SetGlobalProperty(string name, object value)
		{
			String jsonized = ScriptSerializer.Serialize(new NameValue { Name = name, Value = value });
			Browser.ExecuteScript("setGlobalProperty", jsonized, true);
		}

		public void DistributeGlobalProperty(string name, object value)
		{
			SetGlobalProperty(name, value);
		}

		

		/// <summary>
		/// Clears the language and the current table so the next construction calculates the
		/// language again and reloads its table; the default table is kept.
		/// </summary>
		internal static void ResetCurrentLanguage()
		{
			CurrentLanguage = null;
			currentGlobalTable = null;
		}





		/// <summary>
		/// Handlers run synchronously on the calling thread, which is often a job or worker thread,
		/// before this method returns.
		/// </summary>
		public void SendActionEvent(UiActionEventArgs action)
		{
			if (this.ActionCompleted != null)
			{
				this.ActionCompleted(this, action);
			}
			else
			{
				string productInfo = string.Empty;
				if(action.Product != null)
					productInfo = action.Product.NameAndArchitecture;

				Logger.Debug("****** ActionCompleted == null action:{0} Product.NameAndArchitecture:{1}", action.Action.ToString(), productInfo);
			}
		}
	

		#endregion




		#region Methods


		/// <summary>
		/// Raises eChangeStarted, shows a 6-second notification whose text id depends on the change
		/// type, and creates the change job. Its completion maps Canceled to Aborted, Finished to
		/// Succeeded and every other job state to Failed, then reports through ProductChanged.
		/// Always returns an empty string.
		/// </summary>
		public string ChangeProductAsync(Product product, EProductModficationType type)
		{
            /* Set Ui in the state which we need */
            SendActionEvent(new UiActionEventArgs(EuiActionName.eChangeStarted));

			// display notification
			EMessageType changeStateType = EMessageType.Information;
			string text = string.Empty;
			int time = 6000;

			
			// A type not listed keeps an empty resource id in the notification.
			switch (type)
			{
				case EProductModficationType.Uninstall:
					text = "global.rescanAfterDeinstallation";
					break;
				case EProductModficationType.Repair:
					text = "global.rescanAfterRepair";
					break;
				case EProductModficationType.Modify:
					text = "global.rescanAfterModify";
					break;
			}  

			DisplayTimedNotification(changeStateType, null, text,null, time);

			/* start job process for change */
			var op = ApplicationController.Layer.ChangeProductAsync(null, false, product, type, false);
			op.Completed += (sender, args) =>
			{
				EProductChangeState state = EProductChangeState.Failed;

				switch (args.State.StateValue)
				{
					case (int)EJobState.Canceled:
						state = EProductChangeState.Aborted;
						break;
					case (int)EJobState.Finished:
						state = EProductChangeState.Succeeded;
						break;
				}

				ProductChanged(state, args.State.ErrorMessage, (EJobType)args.State.CurrentJobTypeValue);
			};

			return string.Empty;
		}

		public void DisplayOverlayNotification(EMessageType type, string title, string text = null, string button = null)
		{
            var tmp = new OverlayNotification
            {
                Type = type, Title = title, Text = text, Button = button
            };
            String jsonized = ScriptSerializer.Serialize(tmp);
            CallJavascriptMethod("ExternalDisplayOverlayNotification", jsonized);
        }

		/// <summary>
		/// Normalises the duration before sending: -1 becomes the 4000 ms default and 0 becomes 3 *
		/// 60 * 1000 = 180,000 ms. Any other value, including other negatives, is passed through.
		/// Callers in this class set either translated text or a resource id.
		/// </summary>
		public void DisplayTimedNotification(EMessageType type, string text, string resourceId, string uniqueId, int timeInMSec = 4000)
		{
			if (timeInMSec == -1)
			{
				timeInMSec = 4000;
			}
			if (timeInMSec == 0)
			{
				timeInMSec = 3 * 60 * 1000;
			}
			var tmp = new TimedNotification
			{
				Type = type, Text = text, ResourceId = resourceId, UniqueId = uniqueId, Time =  timeInMSec
			};
			String jsonized = ScriptSerializer.Serialize(tmp);
			CallJavascriptMethod("ExternalDisplayTimedText", jsonized);
		}

		/// <summary>
		/// Every state change becomes eDownloadInProgress and every completion becomes
		/// eDownloadComplete, whatever the job's outcome.
		/// </summary>
		public void RegsiterDownloadNotifications(TypedJobContext<IEnumerable<ProductInstallInfo>> callback)
        {
            callback.StateChanged += (sender, args) =>
            {
                SendActionEvent(new UiActionEventArgs(EuiActionName.eDownloadInProgress, args));
            };
            callback.Completed += (sender, args) =>
            {
                SendActionEvent(new UiActionEventArgs(EuiActionName.eDownloadComplete, args));
            };

        }
        /// <summary>
        /// Sorts events by the job type currently running. Download progress and completion map to
        /// download actions. An install update with CurrentCount 0 is reported as a state change
        /// and later counts as install progress. Other job types raise nothing. OnScanDone and the
        /// update commands rely on this to keep the page in step.
        /// </summary>
        public void RegisterUpdateNotifications(TypedJobContext<IEnumerable<ProductInstallInfo>> callback)
        {
            callback.StateChanged += (sender, args) =>
            {
                if (args.State.CurrentJobTypeValue == (int)EJobType.DownloadApplication)
                    {
                        SendActionEvent(new UiActionEventArgs(EuiActionName.eDownloadInProgress, args));
                    }				
				else if (args.State.CurrentJobTypeValue == (int)EJobType.InstallApplication)
                    {						
						if (args.State.CurrentCount == 0)
						{
                            SendActionEvent(new UiActionEventArgs(EuiActionName.eProductInstallStateChanged, args));
						}
						else
						{
							SendActionEvent(new UiActionEventArgs(EuiActionName.eInstallInProgress, args));
						}
                    }

            };

            callback.Completed += (sender, args) =>
            {
                if (args.State.CurrentJobTypeValue == (int)EJobType.DownloadApplication)
                {
                    SendActionEvent(new UiActionEventArgs(EuiActionName.eDownloadComplete, args));
                }
                else if (args.State.CurrentJobTypeValue == (int)EJobType.InstallApplication)
                {
                    SendActionEvent(new UiActionEventArgs(EuiActionName.eInstallCompleted, args));
                }

            };

        }



		
		public void DownloadAllClicked(int count)
		{
			Tracker.Instance.SendEventAsync(EventType.DownloadAllClicked, new Dictionary<string, object> {{"Outdated Software", count}});
		}

		public void UpdateAllClicked(int count)
		{
			Tracker.Instance.SendEventAsync(EventType.UpdateAllClicked, new Dictionary<string, object> {{"Outdated Software", count}});
		}

        public void ScanDriverClicked()
        {
            Tracker.Instance.SendEventAsync(EventType.ScanDriverClicked);
        }

        public void ScanDriverDone(int uptodateCount, int outdatedCount)
        {
            Tracker.Instance.SendEventAsync(EventType.ScanDriverDone, new Dictionary<string, object> {
                { "Uptodate", uptodateCount },
                { "Outdated", outdatedCount }
            });
        }

        public void UpdateDriverClicked(int count, bool all)
        {
            Tracker.Instance.SendEventAsync(EventType.UpdateDriverClicked, new Dictionary<string, object> {
                { "Outdated driver", count },
                { "All", all }
            });
        }

        public bool IsProVersion()
		{
			return ApplicationController.IsPro;
		}
        /// <summary>
        /// Called by the UI if a overview is shown
        /// </summary>
        public void NewViewSelected(string viewName)
		{
            // Only the "freeToPaidState" view disables the ad view temporarily; any other view
            // turns it back on.
            if (viewName == "freeToPaidState")
            {
                // AdView window is inactive
                ApplicationController.TempDisableAdView(true);
            }
            else
            {
                ApplicationController.TempDisableAdView(false);
            }
        }
		/// <summary>
		/// Runs on a worker task. The tracking event is sent even for a free license, which then
		/// returns before any job starts. For each product in the JSON array, eProductStartInstall
		/// is raised; eProductStarted follows only when the layer returns a job, and a null job is
		/// skipped without a message.
		/// </summary>
		public void SendProductUpdateAllCommand(string jsonizedParameter)
		{
			Task.Factory.StartNew(() =>
			{
				Tracker.Instance.SendEventAsync(EventType.UpdateAllClicked, new Dictionary<string, object> { { "Update all clicked", string.Empty } });

				if (!IsProVersion())
				{
					return;
				}

				UpdateFeedbackState();

				if (!string.IsNullOrWhiteSpace(jsonizedParameter))
				{
					Product[] products = ScriptSerializer.Deserialize<Product[]>(jsonizedParameter);

					foreach (var product in products)
					{
                        SendActionEvent(new UiActionEventArgs(EuiActionName.eProductStartInstall, null, product));

                        var job = ApplicationController.Layer.DownloadProductAndInstallAsync(null, true, product, null, false);
                        if (job != null)
                        {
                            RegisterUpdateNotifications(job);
                            job.StartJob();
                            SendActionEvent(new UiActionEventArgs(EuiActionName.eProductStarted, null, product));
                        }
					}
				}
			});
		}


        /// <summary>
        /// Runs on a worker task with no license check. All products go into one driver update job.
        /// Its completion notifies the page only when the job succeeds and returns a
        /// DriverUpdateResultInfo; other outcomes show nothing.
        /// </summary>
        public void SendProductUpdateAllDriverCommand(string jsonizedParameter)
        {
            Task.Factory.StartNew(() =>
            {
                
                UpdateFeedbackState();

                if (!string.IsNullOrWhiteSpace(jsonizedParameter))
                {
                    Product[] products = ScriptSerializer.Deserialize<Product[]>(jsonizedParameter);

                    DisplayTimedNotification(EMessageType.Information, GetCurrentGlobalStringTranslation("driver.notification.beginUpdateAll"), null, null, 4000);
                    UpdateDriverClicked(products.Length, true);

					var ctx = ApplicationController.Layer.UpdateDriversAsync(null, true, products.ToList(), true);
					ctx.Completed += (sender, args) =>
					{
						var result = args.Result as DriverUpdateResultInfo;
						if (args.State.SuccessfullEnd() && result != null)
						{
							var json = ScriptSerializer.Serialize(result);
							DisplayTimedNotification(EMessageType.Information, GetCurrentGlobalStringTranslation("driver.notification.endUpdateAll"), null, null, 4000);
							CallJavascriptMethod("ExternalDriverUpdateFinished", json);
						}
					};
                }

            });
        }
        /// <summary>
        /// Runs on a worker task and does nothing while the page is disabled or the JSON gives no
        /// product. An unknown cmd is ignored, and "default" and "remove" both uninstall. Only
        /// "update" sets jobid.
        /// </summary>
        public void SendProductCommand(string cmd, string jsonizedParameter)
		{
			Task.Factory.StartNew(() =>
			{
				if (Disabled)
				{
					return;
				}
				Product product = ScriptSerializer.Deserialize<Product>(jsonizedParameter);
                string jobid = string.Empty;
				if (product != null)
				{
					switch (cmd)
					{
						case "download":
							{
                                // The tracking event is sent before the job is created, so it is
                                // recorded even when no job can be started.
                                Tracker.Instance.SendEventAsync(EventType.DownloadPackageClicked, GetMixpanelProductInfo(product));
								var job = ApplicationController.Layer.DownloadProductAsync(null, true, product, null, false);
                                if (job != null)
                                {
                                    RegsiterDownloadNotifications(job);
                                    job.StartJob();
                                    SendActionEvent(new UiActionEventArgs(EuiActionName.eProductStarted, null, product));
                                }
                                else
                                {
                                   DisplayTimedNotification(EMessageType.Error, null, "global.error.General", null, 4000);
								}

								break;
							}

							case "updateDriver":
							{
                                DisplayTimedNotification(EMessageType.Information, GetCurrentGlobalStringTranslation("driver.notification.beginUpdate"), null, null, 4000);
                                UpdateDriverClicked(1, false);

								var ctx = ApplicationController.Layer.UpdateDriversAsync(null, true, new List<Product>(){ product }, true);
								ctx.Completed += (sender, args) =>
								{
									var result = args.Result as DriverUpdateResultInfo;
									// Success also requires at least one device id in the result;
									// otherwise the page gets the error notification and
									// ExternalDriverUpdateFinishedWithError.
									if (args.State.SuccessfullEnd() && result != null && result.DeviceIds != null && result.DeviceIds.Length > 0)
									{
										var json = ScriptSerializer.Serialize(result);
										DisplayTimedNotification(EMessageType.Information, GetCurrentGlobalStringTranslation("driver.notification.endUpdate"), null, null, 4000);
										CallJavascriptMethod("ExternalDriverUpdateFinished", json);
                                    }
									else
									{
										DisplayTimedNotification(EMessageType.Error, GetCurrentGlobalStringTranslation("driver.notification.updateError"), null, null, 4000);
										CallJavascriptMethod("ExternalDriverUpdateFinishedWithError");
                                    }
								};

									break;
							}

						case "update":
                            {
                                Tracker.Instance.SendEventAsync(EventType.UpdatePackageClicked, GetMixpanelProductInfo(product));
                                // The return ends the whole task, after the tracking event was
                                // already sent.
                                if (!IsProVersion())
                                {
                                    //Should not happend, UI will not play
                                    return;
                                }
                                SendActionEvent(new UiActionEventArgs(EuiActionName.eProductStartInstall, null, product));
                                UpdateFeedbackState();
                                var job = ApplicationController.Layer.DownloadProductAndInstallAsync(null, true, product, null, false);
                                if (job != null)
                                {
                                    RegisterUpdateNotifications(job);
                                    job.StartJob();
                                    SendActionEvent(new UiActionEventArgs(EuiActionName.eProductStarted, null, product));
                                    jobid = job.JobId;
                                }
                                else
                                {
									DisplayTimedNotification(EMessageType.Error, null, "global.error.General", null, 8000);
								}
								break;
                            }

						case "install":
							{
								UpdateFeedbackState();

                                Tracker.Instance.SendEventAsync(EventType.InstallPackageClicked, GetMixpanelProductInfo(product));
                                // The doubled braces escape to literal braces, so a UniqueId of
                                // "abc" gives {"id":"abc","state":8 }.
                                CallJavascriptMethod("ExternalSetProductActionState", string.Format("{{\"id\":\"{0}\",\"state\":8 }}", product.UniqueId)); //JobState.Installing

                                DisplayTimedNotification(EMessageType.Information, null, "global.rescanAfterInstall", null, 8000);
                                // The install goes through the controller rather than the layer
                                // and returns a bool; eInstallInProgress is raised only when it
                                // returns true.
                                bool ok = ApplicationController.InstallProductAsync(true, product, true);
                                if (ok)
								{
                                    SendActionEvent(new UiActionEventArgs(EuiActionName.eInstallInProgress, null, product));
                                }
								break;
							}
						case "cancel":
							{
                                SendActionEvent(new UiActionEventArgs(EuiActionName.eProductStoppedManuel, null, product));
                                // The two job types are combined with |, so both downloads and
                                // installs for the product are cancelled in one call.
                                ApplicationController.Layer.Cancel(EJobType.DownloadApplication | EJobType.InstallApplication, product); 
								break;
							}
						case "default":
						case "remove":
							{
								// Diary entries are written only for products that are not user
								// installations; the change itself runs in both cases.
								if (!product.UserInstallation)
								{
									ApplicationController.DiaryWriter.AddProductUninstallTriggeredEntry(product.DisplayName, product.DisplayVersion, product.NameAndArchitecture);
								}
                                ChangeProductAsync(product, EProductModficationType.Uninstall);
								break;
							}
						case "modify":
							{
								if (!product.UserInstallation)
								{
									ApplicationController.DiaryWriter.AddProductModifyTriggeredEntry(product.DisplayName, product.DisplayVersion, product.NameAndArchitecture);
								}
                                ChangeProductAsync(product,EProductModficationType.Modify);
								break;
							}
						case "repair":
							{
								if (!product.UserInstallation)
								{
									ApplicationController.DiaryWriter.AddProductRepairTriggeredEntry(product.DisplayName, product.DisplayVersion, product.NameAndArchitecture);
								}
                                ChangeProductAsync(product,EProductModficationType.Repair);
								break;
							}
					}

                    // When the started job's id differs from the product Guid, the page is told to
                    // rekey the product, so later events carrying the job id match its entry.
                    if (!string.IsNullOrWhiteSpace(jobid) && !jobid.Equals(product.Guid))
                    {
                        /* We have to shange the key for the product*/
                        string jsonInfo = string.Format("{{'OldGuid':'{0}','NewGuid':'{1}'}}", product.Guid, jobid);
                        CallJavascriptMethod("ExternalUpdateProductGuid", jsonInfo);
                    }
				}
			});
		}

		/// <summary>
		/// Runs two independent checks: the general messages map to text ids shown with the
		/// message's own type, and self-update messages map to fixed notifications. Duration 0
		/// keeps the missing-configuration message up for three minutes, while -1 gives the other
		/// the 4000 ms default.
		/// </summary>
		public virtual void GeneralMessage(GeneralMessageArg generalMessage)
		{
			string strId = null;

			switch (generalMessage.Message)
			{
				case EMessage.UnknownAppInstlalled: strId = "global.error.unsupportedUpdatableApplication";
					break;
				case EMessage.MissingConfiguration: strId = "global.error.description.missingConfiguration";
					break;

			}

			if (generalMessage.MessageType == EMessageType.SelfUpdate)
			{
				switch (generalMessage.Message)
				{
					case EMessage.UpdateNoUpdate:
						DisplayTimedNotification(EMessageType.Information, null, "setting.updateResult.ok", null, 0);
						break;
					case EMessage.UpdateError:
						DisplayTimedNotification(EMessageType.Error, null, "setting.updateResult.globalError", null, 0);
						break;
					case EMessage.UpdateHasUpdatePerform:
						{
							CallJavascriptMethod("ExternalRequestForCloseForSelfUpdate");
							break;
						}
					case EMessage.UpdateStarted:
						{
							DisplayTimedNotification(EMessageType.Information, null, "setting.updateResult.downloadStarted", null, 4000);
							break;
						}
					case EMessage.UpdateReady:
						{
							DisplayTimedNotification(EMessageType.Information, null, "setting.updateResult.downloadCompleted", null, 4000);
							break;
						}
					case EMessage.UpdateAborted:
						{
							DisplayTimedNotification(EMessageType.Error, null, "setting.updateResult.downloadAborted", null, 4000);
							break;
						}
				}
			}

			if (strId != null)
			{
				string result = GetCurrentGlobalStringTranslation(strId);

				int time = generalMessage.Message == EMessage.MissingConfiguration ? 0 : -1;
				DisplayTimedNotification(generalMessage.MessageType, result, null, null, time);
			}
		}

		/// <summary>
		/// Blocks later SendProductCommand calls on this instance only; other pages are not
		/// affected.
		/// </summary>
		public virtual void DisableApplication()
		{
			Disabled = true;
		}

		/// <summary>
		/// The Completed flag is tested as a bit. A completed change with state exactly Updated, on
		/// the "applications" or "overview" page, sends the new product with its icon as a data URI
		/// to ExternalSetProductUptodate. Other completed states are only logged, and states
		/// without the flag go to the overload below.
		/// </summary>
		public virtual void ProductChanged(ProductEventArg productChanges)
		{
			if ((productChanges.ChangeState & EProductChangeState.Completed) > 0)
			{
				Logger.Info("Change {0} on {1} in {2} detected", productChanges.ChangeState.ToString(), productChanges.UniqueId, this.PageId);
				if (productChanges.ChangeState == EProductChangeState.Updated
					&& (string.CompareOrdinal("applications", PageId) == 0
						|| string.CompareOrdinal("overview", PageId) == 0))
				{
					productChanges.NewProduct.ProductIconBinary = GetImageAsBase64ByteArray(productChanges.NewProduct.ProductIcon);
					productChanges.NewProduct.DisplayName = productChanges.NewProduct.DisplayName;
					String newProduct = ScriptSerializer.Serialize(productChanges.NewProduct);
					string json = string.Format("{{\"id\":\"{0}\",\"newProduct\":{1} }}", productChanges.UniqueId, newProduct);
					CallJavascriptMethod("ExternalSetProductUptodate", json);
				}
			}
			else
			{
				ProductChanged(productChanges.ChangeState, productChanges.Error, productChanges.Type);
			}
		}

		/// <summary>
		/// Succeeded gives Information, Aborted gives Warning, and every other state gives Error. A
		/// success produces a message only for installs, since the other job types leave
		/// errorMessage null and nothing is shown. Since useMsgOverlay is false, the timed
		/// notification branch runs, with the translated text and a 4-second duration.
		/// </summary>
		public virtual void ProductChanged(EProductChangeState productChangeState, string errorText,  EJobType productChangesType)
		{
			bool success = productChangeState == EProductChangeState.Succeeded;
			bool error = productChangeState == EProductChangeState.Aborted;
			EMessageType type = EMessageType.Information;
			bool useMsgOverlay = false;
			if(error)
				type = EMessageType.Warning;
			else if(!success)
				type = EMessageType.Error;

			string errorMessage = null;
			string titel = null;
			string button = null;

			switch (productChangesType)
			{
				case EJobType.InstallApplication:
					if (success)
					{
						errorMessage = "global.info.installSuccesfull";
					}
					else if(error)
					{
						errorMessage = "global.installAborted";
					}
                    else if (productChangeState == EProductChangeState.RebootRequired)
                    {
	                    type = EMessageType.Warning;
						errorMessage = "global.rebootRequiredMessage";
						titel = "global.rebootRequired";
	                    button = "global.button.ok";
                    }
                    else
					{
						errorMessage = "global.error.installError";
					}
					break;
				case EJobType.UserModify:
					if (success)
					{
					}
					else if (error)
					{
						errorMessage = "global.modificationAborted";
					}
					else
					{
						errorMessage = "global.error.modifyError";
					}
					break;
				case EJobType.UserChange:
					if (success)
					{
					}
					else if (error)
					{
						errorMessage = "global.operationAborted";
					}
					else
					{
						errorMessage = "global.error.changeError";
					}
					break;
				case EJobType.UserUninstall:
					if (success)
					{
					}
					else if (error)
					{
						errorMessage = "global.deinstallationAborted";
					}
					else
					{
						// This exact error text marks an uninstall that needs a restart, which is
						// reported as a warning instead of an uninstall error.
						if (errorText == "RebootRequiredSuccessError")
						{
							type = EMessageType.Warning;
							errorMessage = "global.warning.rebootrequired";
						}
						else
						{
							errorMessage = "global.error.uninstallError";
						}
                    
					}
					break;
				case EJobType.UserRepair:
					if (success)
					{
					}
					else if (error)
					{
						errorMessage = "global.repairAborted";
					}
					else
					{
						errorMessage = "global.error.repairError";
					}
					break;
				default:
					if (success)
					{
					}
					else if (error)
					{
						errorMessage = "global.operationAborted";
					}
					else
					{
						errorMessage = "global.error.changeError";
					}
					break;
			}

			if (errorMessage != null)
			{
                string result = GetCurrentGlobalStringTranslation(errorMessage);
				if(useMsgOverlay)
				{
					string title = GetCurrentGlobalStringTranslation(titel);
					string bt = GetCurrentGlobalStringTranslation(button);
					DisplayOverlayNotification(type, title, result, bt);
				}else
					DisplayTimedNotification(type, result, null, null, 4000);
			}
		}

		/// <summary>
		/// Only the three connection messages produce a notification. The two fixed arguments fill
		/// the {0} and {1} placeholders of the translated text, and any other message is ignored.
		/// </summary>
		public virtual void ShowNotification(NotificationObject notification)
		{
			string strId = null;

			switch (notification.Message)
			{
				case EMessage.NoConnectionToServer: strId = "global.error.noConnection";
					break;
				case EMessage.ConnectionTimeout: strId = "global.connectionTimeout";
					break;
				case EMessage.ExecutionTimeout: strId = "global.executionTimeout";
					break;
			}

			if (strId != null)
			{
				DisplayTimedNotification(notification.Type, GetCurrentGlobalStringTranslation(strId, "Launcher" , 23), null, null, 4000);
			}
		}

		#endregion




		#region IDisposable

		private bool disposed;

		/// <summary>
		/// The base only sets the flag; derived classes can override to release their own
		/// resources.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			this.disposed = true;
		}

		public void Dispose()
		{
			this.Dispose(true);

			GC.SuppressFinalize(this);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Forwards the timer tick to the virtual TimerEvent, which does nothing in the base.
		/// </summary>
		public void TimerTick()
		{
			this.TimerEvent();
		}


		protected virtual void TimerEvent()
		{
		}

		protected virtual void HandleActionExtension(object sender, UiActionEventArgs actionArgs)
		{
			//Nothing to do
		}

		/// <summary>
		/// Each instance subscribed to the controller runs this, so every open page reacts to the
		/// same action. The derived extension runs before the shared HandleAction.
		/// </summary>
		internal void OnRegisterForAction(object sender, UiActionEventArgs actionArgs)
		{
			HandleActionExtension(sender, actionArgs);
			HandleAction(sender, actionArgs);
		}

		/// <summary>
		/// "default" fills defaultGlobalTable; any other value, such as "de-DE" read from
		/// Lng\de_DE\global.json, fills currentGlobalTable. Deserialization errors are not caught
		/// here and reach the caller, including the constructor.
		/// </summary>
		protected void SetCurrentGlobalLanguageTable(string lng = "default")
		{
			if (lng == "default")
			{
				string jsonGlobalTable = GetCoreStringTableAsJson(lng, "global");
				defaultGlobalTable = ScriptSerializer.Deserialize<StringTableData>(jsonGlobalTable);
			}
			else
			{
				string jsonGlobalTable = GetCoreStringTableAsJson(lng, "global");
				currentGlobalTable = ScriptSerializer.Deserialize<StringTableData>(jsonGlobalTable);
			}
		}


        /// <summary>
        /// eScanStarted is forwarded only when the sender is a ScriptApiBase, and the page id of
        /// the page that started the scan is sent as a string. eScanEnded goes to every page
        /// without arguments, and other actions are ignored.
        /// </summary>
        protected void HandleAction(object sender, UiActionEventArgs actionArgs)
        {
            switch (actionArgs.Action)
            {
                case EuiActionName.eScanStarted:
                    // Called for different pages
                    ScriptApiBase api = sender as ScriptApiBase;
                    if (api != null)
                    {
                        CallJavascriptMethod("ExternalScanStarted", api.PageId, true);
                    }
                    break;
                case EuiActionName.eScanEnded:
                    // Called for different pages
                    CallJavascriptMethod("ExternalScanCompleted");
                    break;
            }
        }

		/// <summary>
		/// A value that is already a PNG data URI is returned unchanged. Otherwise the image is
		/// loaded from the path, the fallback icon replaces a missing image, and the result is
		/// returned as "data:image/png;base64," plus the PNG bytes. An empty string means no image
		/// and no fallback.
		/// </summary>
		protected string GetImageAsBase64ByteArray(string imagepath)
		{
			if (!string.IsNullOrWhiteSpace(imagepath) && imagepath.StartsWith("data:image/png;base64,"))
			{
				return imagepath;
			}

			var image = Dalrotia.SoftwareUpdater.Core.Utils.Helper.GetImageSourceFromPath(imagepath);
			if (image == null && fallbackImage != null)
			{
				image = fallbackImage;
			}

			//Prevent multible threads to export the images in base64 (Each image took about 700ms) an image may have two bitmaps . Bitmap.ToString (maket the convert to ms) blocks all threads (at least for us)
			lock (LockObject)
			{
				if (image != null)
				{
					using (var ms = new MemoryStream())
					{
						image.Save(ms, ImageFormat.Png);
						return "data:image/png;base64," + Convert.ToBase64String(ms.ToArray());
					}
				}
			}

		    return string.Empty;
		}

		/// <summary>
		/// Changes the products in place: each CanAutoUpdate is first set to false and then set to
		/// true only when the product's Guid is in autoUpdateList. With autoUpdateList ["a"], only
		/// the product with Guid "a" is true. A null list returns an empty string.
		/// </summary>
		protected string PrepareAndSerializeListForClient(List<Product> list, string[] autoUpdateList = null)
		{
			if (list == null)
			{
				return string.Empty;
			}

			foreach (var product in list)
			{
				product.CanAutoUpdate = false;
				if (autoUpdateList != null && autoUpdateList.Contains(product.Guid))
				{
					product.CanAutoUpdate = true;
				}
			}

			return ScriptSerializer.Serialize(list.ToArray());
		}

        /// <summary>
        /// Setting up Mixpanel product stat
        /// </summary>
        /// <param name="product"></param>
        private Dictionary<string, object> GetMixpanelProductInfo(Product product)
		{
		    // A null product gives null event properties to the tracker.
		    if (product == null)
		        return null;
		    return new Dictionary<string, object>
		    {
		        {"Product Latest Version", product.LatestProductVersion},
		        {"Product", product.UniqueId},
		        {"Product ID", product.ProductIdDalrotia}
		    };
		}

		#endregion
		#region Methods

		/// <summary>
		/// Three product ids get special handling that opens the product's url with a particular
		/// installed executable. The first two look up another installed product in the cached list
		/// to find the executable's folder; the third starts its executable by file name. If the
		/// executable cannot be started or the lookup product is missing, the user gets a warning
		/// message box and the url is not opened. Any other product goes to NewBrowserWindows.
		/// </summary>
		private void NewBrowserWindowsByProduct(Product product)
		{
			if (string.IsNullOrWhiteSpace(product?.ProductDefaultUrl))
			{
				return;
			}

			string url = product.ProductDefaultUrl;

			try
			{
				string appFlashPluin = "flshf";
				string appFlash = "flshn";
				string appFlashActive = "flsha";
				string firefox = "frfx";
				string chrom = "2chrm";
				string ffbrowser = "firefox.exe";
				string chromebrowser = "chrome.exe";
				string iebrowser = "iexplore.exe";
				string exe = string.Empty;

				if (appFlashPluin == product.ProductIdDalrotia || appFlash == product.ProductIdDalrotia || appFlashActive == product.ProductIdDalrotia)
				{
					Product prod = null;
					if (cachedListOfProducts == null)
					{
						// Filled on first use; later calls reuse this list even if installed
						// applications change.
						cachedListOfProducts = ApplicationController.Layer.ListOfInstalledApplications(EApplicationTypes.PresentApp).ToArray();
					}
					if (cachedListOfProducts != null)
					{
						if (product.ProductIdDalrotia == appFlashPluin)
						{
							prod = cachedListOfProducts.FirstOrDefault(x => x.ProductIdDalrotia == firefox);
							exe = ffbrowser;
						}

						if (product.ProductIdDalrotia == appFlash)
						{
							prod = cachedListOfProducts.FirstOrDefault(x => x.ProductIdDalrotia == chrom);
							exe = chromebrowser;
						}
						else if (product.ProductIdDalrotia == appFlashActive)
						{
							exe = iebrowser;
						}
					}

					if (!string.IsNullOrWhiteSpace(exe))
					{
						try
						{
							if (exe == iebrowser)
							{
								Process.Start(exe, product.ProductDefaultUrl);
								return;	
							}
							else if(prod != null)
							{
								// Joins the install folder and executable name; an InstallPath of
								// C:\Apps\B gives C:\Apps\B\ followed by the file name. A blank
								// InstallPath uses the product's icon path as the executable
								// instead.
								var exePath = string.Format("{0}\\{1}", prod.InstallPath, exe);
								if (string.IsNullOrWhiteSpace(prod.InstallPath))
								{
									exePath = prod.ProductIcon;
								}

								Process.Start(exePath, product.ProductDefaultUrl);
								return;									
							}
						}
						catch (Exception ){}
					}

					Logger.Warn("Selected browser not found! Continue with default browser");
					var message = new GeneralMessageArg();
					message.MessageType = EMessageType.Warning;
					message.MessageText = GetCurrentGlobalStringTranslation("global.warning.assignedApplicationMissing", product.DisplayName, exe);
					ScriptApiBase.ShowUserMessageBox(message);
					return;
				}
			}
			catch (Exception e)
			{
				Logger.Error(e);
			}

            NewBrowserWindows(url, 0);
			
        }
	    #endregion

        /// <summary>
        /// The JSON shape sent to ExternalShowDrivers: the sorted drivers under Items and the scan
        /// counts under ScanInfo.
        /// </summary>
        private class ListInfoForClient
        {
            public Product[] Items { get; set; }

            public LastScanInfoEx ScanInfo { get; set; }
        }
    }
}
