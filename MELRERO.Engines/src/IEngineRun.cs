/*
 * Contract for a cancellable run against a network address or offline file paths, each returning a
 * byte array.
 */
using System.Net;

namespace MELRERO.Engines
{
    public interface IEngineRun
    {
        void Cancel();

        byte[] Run(IPAddress ipAddress, string user, byte[] password);

        byte[] RunOffline(string inventoryPath, string vmxPath, string[] vmdkPaths, string hostName, string user, byte[] password);
    }
}
