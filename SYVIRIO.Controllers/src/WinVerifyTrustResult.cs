namespace SYVIRIO.Controllers
{
    /// <summary>
    /// The values are HRESULT codes returned by WinVerifyTrust. Any code not listed here does not
    /// map to a named member.
    /// </summary>
    public enum WinVerifyTrustResult : uint
    {
        Success = 0x00000000,
        ProviderUnknown = 0x800b0001, // Unknown trust provider
        ActionUnknown = 0x800b0002, // Trust action unknown
        SubjectFormUnknown = 0x800b0003, // Unknown subject type
        SubjectNotTrusted = 0x800b0004, // Subject failed verification
        FileNotSigned = 0x800B0100, // File not signed
        SubjectExplicitlyDistrusted = 0x800b0111, // Subject explicitly distrusted
        SignatureOrFileCorrupt = 0x80096010, // File is corrupt
        BadDigest = SignatureOrFileCorrupt,
        SubjectCertExpired = 0x800B0101, // Certificate has expired
        SubjectCertificateRevoked = 0x800B010C, // Certificate was revoked
        UntrustedRoot = 0x800B0109 // Certificate chains to an untrusted root
    }
}
