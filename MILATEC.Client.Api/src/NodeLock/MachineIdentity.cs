namespace MILATEC.Client.Api.NodeLock
{
    using System;
    using ILS.Common.Security;
    using System.Globalization;
    using ILS.Common.Utility;
    using MILATEC.Client.Api.Properties;

    /// <summary>
    /// Defines the <see cref="MachineIdentity" />.
    /// </summary>
    public class MachineIdentity
        : IMachineIdentity
    {
        /// <summary>
        /// Defines the _drive.
        /// </summary>
        private IDriveSignature _drive;

        /// <summary>
        /// Defines the _network.
        /// </summary>
        private INetworkSignature _network;

        /// <summary>
        /// Defines the _machine.
        /// </summary>
        private IMachineSignature _machine;

        /// <summary>
        /// Initializes a new instance of the <see cref="MachineIdentity"/> class.
        /// </summary>
        /// <param name="drive">The drive<see cref="IDriveSignature"/>.</param>
        /// <param name="network">The network<see cref="INetworkSignature"/>.</param>
        /// <param name="machine">The machine<see cref="IMachineSignature"/>.</param>
        public MachineIdentity(IDriveSignature drive, INetworkSignature network, IMachineSignature machine)
        {
            // The constructor arguments set the three signatures. The drive signature takes
            // no part in this id.
            _drive = drive;
            _network = network;
            _machine = machine;
        }

        /// <summary>
        /// The VerifyMachineId.
        /// </summary>
        /// <param name="machineId">The machineId<see cref="string"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool VerifyMachineId(string machineId)
        {
            // This requires an exact match against the encoded id built from current hardware.
            if (machineId == null)
            {
                return false;
            }
            else
                return MachineId == machineId;
        }

        /// <summary>
        /// Machine Id Close Enough for Porting Licenses from physical hardware to a Virtual Host and the like.
        /// </summary>
        /// <param name="machineId">The machineId<see cref="string"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool MachineIdCloseEnough(string machineId)
        {
            if (machineId == null)
            {
                return false;
            }
            else
            {
                // Each stored part that is absent anywhere among the current parts counts as one
                // mismatch. For example, stored "A:B:C" against current "A:X:C" gives 1 mismatch
                // and passes.
                string decodedMachineId = machineId.Base64Decode();
                int mismatches = 0;
                string[] decodedMachineIdArray = decodedMachineId.Split(':');

                foreach (string decodedMachineIdKey in decodedMachineIdArray)
                {
                    bool matchfound = false;

                    foreach (string machineIdkey in this.MachineId.Base64Decode().Split(':'))
                    {
                        if (machineIdkey == decodedMachineIdKey)
                        {
                            matchfound = true;
                            break;
                        }
                    }

                    if (!matchfound)
                    {
                        mismatches++;
                    }
                }

                // Current parts that have no stored counterpart are not counted. Only stored parts
                // can add mismatches.
                return mismatches <= 1;
            }
        }

        /// <summary>
        /// Gets the MachineId.
        /// </summary>
        public string MachineId
        {
            get
            {
                return MachineIdRaw.Base64Encode();
            }
        }

        /// <summary>
        /// Gets the MachineIdRaw.
        /// </summary>
        public string MachineIdRaw
        {
            get
            {
                string machineName = Environment.MachineName;
                // The raw id is "macs:name:board". A colon inside any component would split into
                // extra parts when decoded.
                string machineIdRaw = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}", _network.Signature, machineName, _machine.Signature);

                return machineIdRaw;
            }
        }

        /// <summary>
        /// The Strip.
        /// </summary>
        /// <param name="value">The value<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        private string Strip(string value)
        {
            string[] charsToRemove = { "+", "=", "@", ",", ".", ";", "'", "/" };
            foreach (string c in charsToRemove)
            {
                value = value.Replace(c, string.Empty);
            }

            return value;
        }

        /// <summary>
        /// Gets the MachineName.
        /// </summary>
        public string MachineName
        {
            get { return Environment.MachineName; }
        }

        /// <summary>
        /// The GetSignatureAt.
        /// </summary>
        /// <param name="machineId">The machineId<see cref="string"/>.</param>
        /// <param name="index">The index<see cref="int"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string GetSignatureAt(string machineId, int index)
        {
            Argument.NullOrEmpty(machineId, Resources.MachineIdCantBeNullOrEmpty);
            string decodedMachineId = machineId.Base64Decode();
            string[] keys = decodedMachineId.Split(':');
            // An index past the end returns null rather than throwing. Index 0 is the MAC list, 1
            // the name and 2 the board serial.
            if (index < keys.Length)
                return keys[index];
            else
                return null;
        }
    }
}
