namespace MILATEC.Client.Api.NodeLock
{
    using System;
    using System.Management;

    /// <summary>
    /// Defines the <see cref="DeviceControl" />.
    /// </summary>
    public sealed class DeviceControl
        : IDriveSignature, IDeviceSignature
    {
        /// <summary>
        /// Defines the _signature.
        /// </summary>
        private readonly string _signature;

        /// <summary>
        /// Gets the Signature.
        /// </summary>
        public string Signature => _signature;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControl"/> class.
        /// </summary>
        public DeviceControl()
        {
			// The signature is the ToString text of the first disk drive WMI returns, not a single
			// property. It stays null when no drive is reported. Each object is disposed as it is
			// enumerated.
			using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive"))
			{
				using (ManagementObjectCollection vals = searcher.Get())
				{
					foreach (ManagementBaseObject share in vals)
					{
						using (share)
						{
							if (_signature == null)
							{
								_signature = share.ToString();
							}
						}
					}
				}
			}
        }

        /// <summary>
        /// The Equals.
        /// </summary>
        /// <param name="signature">The signature<see cref="string"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool Equals(string signature)
        {
            // Null never matches. Otherwise the comparison is ordinal and case-sensitive.
            if (signature == null)
            {
                return false;
            }
            else
                return signature.Equals(Signature, StringComparison.Ordinal);
        }
    }
}
