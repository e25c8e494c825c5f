// Stand-in for the outside ILS.Common library: the results of a licence verification.
namespace ILS.Common.Security
{
    public static class LicenseVerificationResult
    {
        public const int Success = 0;
        public const int InvalidSignature = 1;
        public const int ExpirationExceeded = 2;
        public const int InvalidMachineID = 3;
    }
}
