using System;
using System.Net;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Utils;
using NLog;

namespace Dalrotia.SoftwareUpdater.Core.UpdateBridge
{
    /// <summary>
    /// Asks the update server (JSON-RPC over HTTP) whether a newer version of the updater exists
    /// for this version and licence. The server's address is the given one, else the application
    /// setting "UpdateBridgeUri"; with neither, the answer is an error.
    /// </summary>
    public class UpdateBridge
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private const int NoServerError = -32000;
        private readonly string serverUri;

        public UpdateBridge(string serverUri)
        {
            this.serverUri = serverUri ?? System.Configuration.ConfigurationManager.AppSettings["UpdateBridgeUri"];
        }

        public UpdateBridgeResponse CheckForUpdate(SwuLicenseStatus licenseStatus)
        {
            if (string.IsNullOrEmpty(serverUri))
            {
                return new UpdateBridgeResponse { Error = new UpdateBridgeError { Code = NoServerError, Message = "No update server configured" } };
            }
            var request = string.Format(
                "{{\"jsonrpc\":\"2.0\",\"id\":1,\"method\":\"checkForUpdate\",\"params\":{{\"product\":\"swu\",\"version\":\"{0}\",\"license\":\"{1}\"}}}}",
                ProductInfo.CurrentVersion, licenseStatus?.LicenseType);
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    var answer = client.UploadString(serverUri, request);
                    return (UpdateBridgeResponse)Helper.DeserializeObject<UpdateBridgeResponse>(answer);
                }
            }
            catch (WebException e)
            {
                Logger.Error("Update server not reached: " + e.Message);
                return new UpdateBridgeResponse { Error = new UpdateBridgeError { Code = NoServerError, Message = e.Message } };
            }
        }
    }
}
