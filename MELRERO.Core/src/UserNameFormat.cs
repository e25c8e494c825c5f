/*
 * Name formats with gaps in their values: UniqueId jumps to 6 and DnsDomain to 12; SamAccountName,
 * UserPrincipalName and UPN are aliases.
 */
namespace MELRERO.Core
{
  public enum UserNameFormat
  {
    Unknown,
    FullyQualifiedDN,
    SamCompatible,
    Display,
    UniqueId = 6,
    Canonical,
    UserPrincipal,
    CanonicalEx,
    ServicePrincipal,
    DnsDomain = 12,
    SamAccountName = SamCompatible,
    UserPrincipalName = UserPrincipal,
    UPN = UserPrincipal
  }
}
