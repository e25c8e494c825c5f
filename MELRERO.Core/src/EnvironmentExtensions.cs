using System;
using System.ComponentModel;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;

namespace MELRERO.Core
{
    /// <summary>
    /// The names of this computer and of the current user in the forms Windows gives them.
    /// </summary>
    public static class EnvironmentExtensions
    {
        private const int ERROR_MORE_DATA = 234;

        /// <summary>
        /// This computer's name in the given form; the physical forms equal the others, as no
        /// cluster name is set apart here.
        /// </summary>
        public static string GetComputerName(ComputerNameFormat format)
        {
            string hostName = Dns.GetHostName().Split('.')[0];
            string domain = IPGlobalProperties.GetIPGlobalProperties().DomainName ?? string.Empty;
            switch (format)
            {
                case ComputerNameFormat.NetBios:
                case ComputerNameFormat.PhysicalNetBios:
                    return Environment.MachineName;
                case ComputerNameFormat.DnsHostName:
                case ComputerNameFormat.PhysicalDnsHostName:
                    return hostName;
                case ComputerNameFormat.DnsDomain:
                case ComputerNameFormat.PhysicalDnsDomain:
                    return domain;
                case ComputerNameFormat.DnsFullyQualified:
                case ComputerNameFormat.PhysicalDnsFullyQualified:
                    return domain.Length == 0 ? hostName : hostName + "." + domain;
                default:
                    throw new ArgumentOutOfRangeException(nameof(format), format, string.Empty);
            }
        }

        public static string GetUserName(UserNameFormat format)
        {
            uint size = 0;
            if (!NativeMethods.GetUserNameEx(format, null, ref size) && Marshal.GetLastWin32Error() != ERROR_MORE_DATA)
                throw new Win32Exception();
            var name = new StringBuilder((int)size);
            if (!NativeMethods.GetUserNameEx(format, name, ref size))
                throw new Win32Exception();
            return name.ToString();
        }
    }
}
