using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ServiceStack.Text;
using Dalrotia.SoftwareUpdater.Core.UserLicenseData.Response;
using System.Web.Script.Serialization;
using System.Security.Principal;
using NLog;
using Dalrotia.SoftwareUpdater.Core.Extensions;
using Dalrotia.SoftwareUpdater.Core.Utils;

namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    /// <summary>
    /// Contains code for requesting licensing information
    /// </summary>
    public sealed class LicenseRequester
    {
        /// <summary>
        /// Lazy gives a single instance built on first access to Instance; the private
        /// constructor's exceptions surface there, on every access, since Lazy caches the
        /// exception.
        /// </summary>
        private static readonly Lazy<LicenseRequester> lazy = new Lazy<LicenseRequester>(() => new LicenseRequester());
        /// <summary>
        /// One static lock for every instance, so activation, lookups and license requests run one
        /// at a time process-wide, including the network calls inside them.
        /// </summary>
        private static readonly object Locker = new object();
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private readonly string deviceId;
        private readonly IHttpClient httpClientToUse;
        private readonly ILauncherTokenProvider launcherTokenProviderToUse;
        private readonly LicensePersist licensePersist;

        private readonly string clientMyaId = "updater";
        private readonly string myAccountApiUrl = System.Configuration.ConfigurationManager.AppSettings["AccountApiUrl"] ?? "https://api.account.example/v2/";
        private readonly string myAccountUrl = System.Configuration.ConfigurationManager.AppSettings["AccountUrl"] ?? "https://api.account.example/oauth/";

        /// <summary>
        ///     Testing Constructor
        /// </summary>
        /// <param name="httpClient"> IHttpClient instance used to provide a mock</param>
        /// <param name="launcherToken">launcher token IPC provider</param>
        /// <param name="testDeviceId">Used for development/testing</param>
        internal LicenseRequester(IHttpClient httpClient, ILauncherTokenProvider launcherToken, string testDeviceId)
        {
            deviceId = testDeviceId;
            httpClientToUse = httpClient;
            launcherTokenProviderToUse = launcherToken;
            licensePersist = new LicensePersist();
        }

        /// <summary>
        /// Provides an interface to the licensing information - Constructor of the must be used in IPC services situations
        /// </summary>
        /// <param name="deviceIdOverride">Used for development/testing</param>
        internal LicenseRequester(string deviceIdOverride = null)
        {
            // Both non-test constructors refuse to run without administrator rights, so any caller
            // of Instance must be elevated.
            WindowsPrincipal pricipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            bool hasAdministrativeRight = pricipal.IsInRole(WindowsBuiltInRole.Administrator);
            if (!hasAdministrativeRight)
            {
                Log.Error("License rerieval stack error: Not running elevated");
                throw new UnauthorizedAccessException("Calling process has to run elevated to use this class");
            }

            //Check if the  my Account url, because of  acc ,needs special handling.
            var accDetect = new AccDetect();
            // The account endpoints are switched before any request is made; the readonly fields
            // can only be changed here in the constructor.
            if (accDetect.IsAcc())
            {
                myAccountApiUrl = "https://acc.account.example/v2/";
                myAccountUrl = "https://acc.account.example/oauth/";
            }

            // An empty override counts as absent and falls back to the machine id.
            if (!string.IsNullOrEmpty(deviceIdOverride))
            {
                deviceId = deviceIdOverride;
            }
            else
            {
                //RETRIEVE the value for the unique deviceid registered - in APP mode.
                deviceId = DeviceInfo.GetMachineId();
                if (string.IsNullOrEmpty(deviceId))
                {
                    Log.Error("License retrieval stack error: Device Id not found");
                    throw new ApplicationException("This code is allowed to run on machines with installed Dalrotia products only (Device Id missing)");
                }
            }
            licensePersist = new LicensePersist();
        }

        /// <summary>
        /// Singleton constructor, uses the device id of the machine
        /// </summary>
        private LicenseRequester()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                Log.Error("License rerieval stack error: Not running elevated");
                throw new UnauthorizedAccessException("Calling process has to run elevated to use this class");
            }

            var accDetect = new AccDetect();
            if (accDetect.IsAcc())
            {
                myAccountApiUrl = "https://acc.account.example/v2/";
                myAccountUrl = "https://acc.account.example/oauth/";
            }

            deviceId = DeviceInfo.GetMachineId();
            if (deviceId.IsEmpty())
            {
                Log.Error("License retrieval stack error: Device Id not found");
                throw new ApplicationException("This code is allowed to run on machines with installed Dalrotia products only (Device Id missing)");
            }
            licensePersist = new LicensePersist();
        }

        //Singleton access
        public static LicenseRequester Instance => lazy.Value;

        /// <summary>
        /// Returns true only when a token was obtained and the service handed back a non-empty
        /// license id; every failure, including exceptions, gives false.
        /// </summary>
        public bool ActivateOtc(string otc)
        {
            lock (Locker)
            {
                string myaQueryResponse = null;
                string mya_access_token = null;

                // STEP 1 GET the Myaccess token
                try
                {
                    myaQueryResponse = QueryMyaAccessToken();
                    // STEP 2 EXTRACT the token from the reply
                    mya_access_token = ExtractTokenFromMyaAnswer(myaQueryResponse);
                    // STEP 3 ACTIVATE the OTC with the user id
                    if (mya_access_token != null)
                    {
                        var licenseId = CreateLicenseFromOtc(mya_access_token, otc);
                        if (!licenseId.IsEmpty())
                            return true;
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Failed to activate OTC"+ e.Message);
                    return false;
                }

                return false;
            }
        }
        #region Public Methods

        /// <summary>
        ///     Collects Launcher data From Named Pipe
        /// </summary>
        /// <returns>LauncherUserInfo object with received data (or null)</returns>
        public LauncherUserInfo GetLauncherData()
        {
            lock (Locker)
            {
                // With the test provider the names are fixed placeholders; only the token comes
                // from the provider.
                if (launcherTokenProviderToUse != null)
                {
                    return new LauncherUserInfo
                    {
                        LauncherToken = launcherTokenProviderToUse.CurrentToken,
                        UserFirstName = "Unit",
                        UserLastName = "Test"
                    };
                }

                var launcherTokenProvider = new LauncherTokenProvider();
                return new LauncherUserInfo
                {
                    LauncherToken = launcherTokenProvider.CurrentToken,
                    UserFirstName = launcherTokenProvider.FirstName,
                    UserLastName = launcherTokenProvider.LastName
                };
            }
        }

        /// <summary>
        ///     Extracts Licenses From a licenseDictionary
        /// </summary>
        /// <returns>SwuLicenseInfo object with the proper license info</returns>
        public SwuLicenseStatus ExtractReceivedLicenseBlock(Dictionary<string, LicenseBackendData> licenseDictionary)
        {
            // Never throws: on any exception the default free "swu" status built first is
            // returned.
            lock (Locker)
            {
                var decodedLicenses = new SwuLicenseStatus("swu");
                Log.Info("Try to convert license");
                try
                {
                    decodedLicenses = ExtractLicenseInfoFromRawAnswer(licenseDictionary);
                    Log.Info(decodedLicenses.LicenseType == LicenseTypes.Paid ||
                                       decodedLicenses.LicenseType == LicenseTypes.Evaluation
                                           ? "License is Paid"
                                           : "License is Free");
                }
                catch (Exception)
                {
                    // ignored
                }

                return decodedLicenses;
            }
        }

        /// <summary>
        ///     Checks license status using remote web services
        ///     Returns default Free license SWU license if there are no available licenses
        /// </summary>
        ///<returns>SwuLicenseInfo object with the proper license info</returns>
        public SwuLicenseStatus RequestLicense()
        {
            // Order matters: the online answer wins, and the persisted copy is read only when the
            // online result is not paid or evaluation.
            lock (Locker)
            {
                var decodedLicenses = new SwuLicenseStatus("swu");
                string rawLicenseAnswer = null;

                // ->> query mya access token
                string myaQueryAccessToken = QueryMyaAccessToken();
                string myaAccessToken = ExtractTokenFromMyaAnswer(myaQueryAccessToken);
                if (myaAccessToken != null)
                    rawLicenseAnswer = QueryMyaLicenseData(myaAccessToken);

                // A null here leaves the default free status in place.
                if (rawLicenseAnswer != null)
                    decodedLicenses = ExtractLicenseInfoFromRawAnswer(rawLicenseAnswer);

                // If license is LicenseTypes.Paid, save the license file
                // we might have received an "all empty" file from the webservice -> in that case don't save
                if (decodedLicenses?.LicenseType == LicenseTypes.Paid || decodedLicenses?.LicenseType == LicenseTypes.Evaluation)
                {
                    Log.Info("Running a paid version (from be)");
                    // The raw service reply is saved, not the decoded status, so the fallback path
                    // decodes it the same way as a fresh reply.
                    licensePersist.SecureSaveLicenseInfo(rawLicenseAnswer);
                }
                else
                {
                    // Here the decode license failed, thus we look for any pending paid licenses
                    string initStateFileContent = licensePersist.SecureReadLicenseInfo();
                    // A persisted copy older than yesterday is still returned once (and then
                    // deleted), so this can report paid from stale data one more time.
                    if(initStateFileContent != null)
                    {
                        decodedLicenses = ExtractLicenseInfoFromRawAnswer(initStateFileContent);
                        Log.Info("Pending paid license");
                    }
                }
                // The result is logged at error level whether paid or free.
                Log.Error(decodedLicenses?.LicenseType == LicenseTypes.Paid ||
                          decodedLicenses?.LicenseType == LicenseTypes.Evaluation
                                ? "License is Paid"
                                : "License is Free");

                return decodedLicenses;
            }
        }
        #endregion

        #region OTC API methods
        /// <summary>
        /// Creates an OTC license
        /// Sends a POST request to the SWU OTC (license) generation
        /// API to obtain the license representign the OTC used
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="otc"></param>
        /// <returns></returns>
        private string CreateLicenseFromOtc(string accessToken, string otc)
        {
            // An empty id is logged and passed on; the caller treats empty as failure.
            string license = GetUserLicenseId(accessToken, otc);
            if (license.IsEmpty())
            {
                Log.Error("CreateLicense failed for OTC: {0}, license object is empty", otc);
            }

            return license;
        }
        #endregion
        #region Extract methods
        /// <summary>
        /// Convert raw input from link layer (QueryLicenseData) to object
        /// </summary>
        /// <param name="rawMyaLicenseAnswer">raw input from the linklayer</param>
        /// <returns>new SWU info license status object (if could deserialize) or null</returns>
        private SwuLicenseStatus ExtractLicenseInfoFromRawAnswer(string rawMyaLicenseAnswer)
        {
            // Returns null rather than a free status, so callers must handle null.
            if (string.IsNullOrWhiteSpace(rawMyaLicenseAnswer))
            {
                Log.Warn("Error processing license data. Empty license raw data");
                return null;
            }
            try
            {
                // Throws inside the try if data is missing, because GetAllUserLicenses iterates it
                // without a null check; that ends as null here.
                var encodedLicenses = JsonSerializer.DeserializeFromString<UserBackendResponse.LicenseBackendResponse>(rawMyaLicenseAnswer);
                var licenseDictionary = encodedLicenses.GetAllUserLicenses();
                return ExtractLicenseInfoFromRawAnswer(licenseDictionary);
            }
            catch (Exception e)
            {
                Log.Fatal("Error processing License data. Defaults to free license. " + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Retrieve the minimal chunk of license information out of the complete license block:
        /// AppId, LicenseExpirationDate, LicenseType
        /// 
        /// CONTRACT: 
        /// This method will return valid paid or eval license information only if they are backed up with a proper sign 
        /// ( not this case - handled in VerifyDatafile.cs ), 
        /// 
        /// If no paid license is found then the Free type is used in license info object.It is the responsibility 
        /// of the consumer (or the place that calls) to determine if the license has been settled or not. Consumer still needs to call a different function
        /// to verify that the data has not been tampered.
        /// </summary>
        /// <param name="licenseDictionary">UserBackendData object holding lists of the received licenses from Mya </param>
        /// <returns></returns>
        private SwuLicenseStatus ExtractLicenseInfoFromRawAnswer(Dictionary<string, LicenseBackendData> licenseDictionary)
        {
            SwuLicenseStatus licenseInfoAnswer = new SwuLicenseStatus("swu");
            try
            {
                // Throws if the dictionary is null; the outer catch then returns the free default.
                foreach (var licenseEntry in licenseDictionary.Values)
                {
                    Log.Info("Loop through all licenses -> " + JsonSerializer.SerializeToString(licenseEntry));
                }

                //select paid or eval licenses.
                var paidOrEvalLicenses = licenseDictionary.Values.Where(x =>
                                                        string.Compare(x.LicenseType, "paid", StringComparison.OrdinalIgnoreCase) == 0 ||
                                                        string.Compare(x.LicenseType, "eval", StringComparison.OrdinalIgnoreCase) == 0);
                foreach (var paidLicense in paidOrEvalLicenses)
                {
                    DateTime? date = null;
                    Log.Info("Loop through Licenses ");
                    try
                    {
                        // A failed parse leaves date null, and comparisons with a null DateTime?
                        // are false, so that license changes nothing.
                        date = DateTime.Parse(paidLicense.ExpirationDate, (IFormatProvider)CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        Log.Error("Invalid expiration date: " + e.Message + " [" + paidLicense.ExpirationDate + "]");
                    }

                    // check subscription
                    if (paidLicense.Subscription > 0)
                    {
                        licenseInfoAnswer.HasSubscription = true;
                        if (date > licenseInfoAnswer.SubscriptionExpirationDate && !paidLicense.Expired)
                        {
                            licenseInfoAnswer.SubscriptionExpirationDate = date.Value;
                        }
                        Log.Info("Subscription License found with expiration date:  [" + licenseInfoAnswer.ExpirationDate + "]");
                    }

                    // if licence is greater than already there then assign it
                    // also check for appID
                    if (date > licenseInfoAnswer.ExpirationDate && !paidLicense.Expired)
                    {
                        licenseInfoAnswer.ExpirationDate = date.Value;
                        licenseInfoAnswer.AppId = paidLicense.AppId;
                        Log.Info("Valid License found with expiration date:  [" + licenseInfoAnswer.ExpirationDate + "]");
                    }
                }

                // ok_license got  one of the two values
                licenseInfoAnswer.LicenseType = (licenseInfoAnswer.ExpirationDate > DateTime.Now || licenseInfoAnswer.LicenseType == LicenseTypes.Evaluation)
                    ? LicenseTypes.Paid
                    : LicenseTypes.Free;
            }
            catch (Exception e)
            {
                Log.Fatal("Error processing License data. Defaults to free license. " + e.Message);
            }

            return licenseInfoAnswer;
        }

        /// <summary>
        /// Same rules as the dictionary overload applied to one license, but AppId stays "swu".
        /// </summary>
        public SwuLicenseStatus GetLicenseStatus(LicenseBackendData licenseData)
        {
            SwuLicenseStatus licenseStatus = new SwuLicenseStatus("swu");
            try
            {
                // An unparsable date leaves date null, so the status stays free.
                DateTime? date = null;

                try
                {
                    date = DateTime.Parse(licenseData.ExpirationDate, (IFormatProvider)CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    Log.Error("Invalid expiration date: " + e.Message + " [" + licenseData.ExpirationDate + "]");
                }

                // check subscription
                if (licenseData.Subscription > 0)
                {
                    licenseStatus.HasSubscription = true;
                    if (date > licenseStatus.SubscriptionExpirationDate && !licenseData.Expired)
                    {
                        licenseStatus.SubscriptionExpirationDate = date.Value;
                    }
                }

                // if licence is greater than already there then assign it
                if (date > licenseStatus.ExpirationDate && !licenseData.Expired)
                {
                    licenseStatus.ExpirationDate = date.Value;
                }

                // ok_license got  one of the two values
                licenseStatus.LicenseType = (licenseStatus.ExpirationDate > DateTime.Now ||
                                             licenseStatus.LicenseType == LicenseTypes.Evaluation)
                    ? LicenseTypes.Paid
                    : LicenseTypes.Free;
            }
            catch (Exception e)
            {
                Log.Fatal("Error processing License data. Defaults to free license. " + e.Message);
            }

            return licenseStatus;
        }

        /// <summary>
        /// Extracts Access token from the raw( ->JSON) string sent by MyAccount
        /// </summary>
        /// <param name="myaAnswer"></param>
        /// <returns></returns>
        private string ExtractTokenFromMyaAnswer(string myaAnswer)
        {
            try
            {
                // Assumes the token value starts at a fixed offset of 18 characters and ends at
                // the next quote; a reply laid out differently yields a wrong token or an
                // exception, which is logged and gives null.
                if (!myaAnswer.IsEmpty())
                {
                    var from = 18;
                    var to = (myaAnswer.IndexOf("\"", from, StringComparison.Ordinal));
                    return myaAnswer.Substring(from, to - from);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error when processing the received token: "+ e.Message);
            }
            return null;
        }

        #endregion

        // requests a new licenseId for the OTC
        private string GetUserLicenseId(String accessToken, string otc)
        {
            // The licenses endpoint is always built from myAccountApiUrl; the test HTTP client is
            // not used here.
            HttpClient mya_client = new HttpClient(new Uri(myAccountApiUrl + "licenses"),
                                                   "Bearer " + accessToken);
            var creator = new LicenseCreateRequest();
             
            string reply;

            var licenseOtcPost = creator.CreateRequest(otc);

            Log.Info("Get User LicenseId (POST): " + licenseOtcPost);
            var parameterDict = new Dictionary<string, object> { { "Activation triggered", string.Empty }, { "OTC" , otc } };
            // The activation event, with the code, is sent before the POST, so it is tracked even
            // when activation fails.
            Tracker.Instance.SendEventAsync(EventType.LicenseActivate, parameterDict);

            reply = mya_client.Post(licenseOtcPost);

            if (reply.IsEmpty())
            {
                Log.Error("GetUserLicenseId failed due to Post error.");
                return string.Empty;
            }
            var ser = new JavaScriptSerializer();
            var response = ser.Deserialize<UserLicenseResponse>(reply);

            if (response == null)
            {
                Log.Error("GetUserLicenseId failed due to Response serialization");

                return string.Empty;
            }

            // Throws if the reply has no data object; ActivateOtc catches that and returns false.
            return response.data.id;
        }

        #region Link layer methods
        /// <summary>
        /// Requests access token from user account cloud
        /// </summary>
        /// <returns>The received answer</returns>
        private string QueryMyaAccessToken()
        {
            // Get HttpClient object to perform query
            try
            {
                string launcherToken;

                //if the constructor for unit testing has been used we just use the launcherTokenProvider which has been provided, otherwise let's instantiate one.
                if (launcherTokenProviderToUse != null)
                {
                    launcherToken = launcherTokenProviderToUse.CurrentToken;
                }
                else
                {
                    var ltp = new LauncherTokenProvider();
                    launcherToken = ltp.CurrentToken;
                }

                // No launcher token means no account call at all; null then flows up as "no
                // token".
                if (String.IsNullOrEmpty(launcherToken))
                {
                    return null;
                }

                // Connect to user account 
                if (httpClientToUse != null)
                {
                    // The test client gets only the relative path, so its base address is its own
                    // concern.
                    return httpClientToUse.Get("token?grant_type=authorization_code&client_id=" + clientMyaId + "&code=lt-launcher-" + launcherToken);
                }
                HttpClient mya_client = new HttpClient(new Uri(myAccountUrl));
                return mya_client.Get("token?grant_type=authorization_code&client_id=" + clientMyaId + "&code=lt-launcher-" + launcherToken);
            }
            catch (Exception e)
            {
                Log.Error("Call to my account failed." + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Requests license data from Mya cloud
        /// </summary>
        /// <param name="accessToken">Access token value</param>
        /// <returns></returns>
        private string QueryMyaLicenseData(string accessToken)
        {
            try
            {
                if (httpClientToUse != null)
                {
                    // The access token travels in the query string here, unlike the Bearer header
                    // used for activation.
                    return httpClientToUse.Get("licenses?filter[app.service]=" + clientMyaId + "&include=device&access_token=" + accessToken);

                }
                HttpClient mya_client = new HttpClient(new Uri(myAccountApiUrl));
                return mya_client.Get("licenses?filter[app.service]=" + clientMyaId + "&include=device&access_token=" + accessToken);

            }
            catch (Exception e)
            {
                Log.Error("License call to my account failed."+e.Message);
            }
            return null;
        }
        #endregion
    }
}
