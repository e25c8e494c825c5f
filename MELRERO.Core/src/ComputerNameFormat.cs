/*
 * Names the forms of a computer name; NetBIOS and JustName are aliases equal to NetBios and
 * DnsHostName.
 */
namespace MELRERO.Core
{
    public enum ComputerNameFormat
    {
        NetBios,
        DnsHostName,
        DnsDomain,
        DnsFullyQualified,
        PhysicalNetBios,
        PhysicalDnsHostName,
        PhysicalDnsDomain,
        PhysicalDnsFullyQualified,
        NetBIOS = NetBios,
        JustName = DnsHostName,
    }
}
