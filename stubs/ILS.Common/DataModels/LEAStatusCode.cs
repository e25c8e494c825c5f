// Stand-in for the outside ILS.Common library: the status codes of the licence portal's answers.
// Values below 600 are the HTTP status that the portal answered; callers write OK and Ok alike.
namespace ILS.Common.DataModels
{
    public enum LEAStatusCode
    {
        OK = 200,
        Ok = OK,
        NoContent = 204,
        Unauthorized = 401,
        NotFound = 404,
        UnprocessableEntity = 422,
        ServiceUnavailable = 503,
        DidNotFoundInLocalStorage = 600,
        InvalidLicense,
        InvalidMachineIdentity,
        LicenseVerificationFailed,
        LicenseVerificationFailedBadDid,
        LicenseVerificationFailedBadSignature,
        LicenseExpirationExceeded,
        RepairUnsuccessful
    }
}
