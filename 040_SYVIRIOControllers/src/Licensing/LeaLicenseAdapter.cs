using System.Security.Cryptography.X509Certificates;

using MELRERO.Licensing.Lea;

namespace SYVIRIO.Controllers.Licensing
{
    internal static class LeaLicenseAdapter
    {

        /// <summary>
        /// Seats count only when the server reports the licence as Valid; any other status gives
        /// zero.
        /// </summary>
        internal static int GetValidSeatCount(ConsumedLicense license)
        {
            if (license.StatusFromServer != ServerLicenseStatus.Valid)
            {
                return 0;
            }

            return license.SeatCount;
        }
    }
}
