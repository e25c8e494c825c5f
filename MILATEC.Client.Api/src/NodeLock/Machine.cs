namespace MILATEC.Client.Api.NodeLock
{
    using System;
    using System.Globalization;
    using System.Management;

    /// <summary>
    /// Defines the <see cref="Machine" />.
    /// </summary>
    public class Machine
        : IMachineSignature, IDeviceSignature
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
        /// Initializes a new instance of the <see cref="Machine"/> class.
        /// </summary>
        public Machine()
        {
            // The board serial is read once, when the object is constructed.
            _signature = GetMotherBoardID();
        }

        /// <summary>
        /// The GetMotherBoardID.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public static string GetMotherBoardID()
        {
            string mbSerialNumber = string.Empty;
            // This connects to the local cimv2 namespace through the machine name and reads the
            // Win32_BaseBoard instance tagged "Base Board".
            var scope = new ManagementScope("\\\\" + Environment.MachineName + "\\root\\cimv2");
            scope.Connect();

            using (var wmiClass = new ManagementObject(scope, new ManagementPath("Win32_BaseBoard.Tag=\"Base Board\""), new ObjectGetOptions()))
            {
                foreach (PropertyData prop in wmiClass.Properties)
                {
                    // Only SerialNumber is kept. A null value becomes an empty string, and an
                    // absent property leaves the result empty.
                    if (prop.Name == "SerialNumber")
                        mbSerialNumber = string.Format(CultureInfo.InvariantCulture, "{0}", Convert.ToString(prop.Value, CultureInfo.InvariantCulture));
                }
                return mbSerialNumber;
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
