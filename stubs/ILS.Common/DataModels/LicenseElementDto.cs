// Stand-in for the outside ILS.Common library: one answer of a batch licence request.
namespace ILS.Common.DataModels
{
    public class LicenseElementDto
    {
        public int StatusCode { get; set; }
        public LicenseRequestDto Request { get; set; }
        public LicenseDto Response { get; set; }
    }
}
