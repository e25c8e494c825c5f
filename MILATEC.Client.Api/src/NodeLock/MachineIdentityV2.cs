namespace MILATEC.Client.Api.NodeLock
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using ILS.Common.Utility;
    using ILS.Common.Security;
    using MILATEC.Client.Api.Properties;

    /// <summary>
    /// Defines the <see cref="MachineIdentityV2" />.
    /// </summary>
    public class MachineIdentityV2
        : IMachineIdentity
    {
        /// <summary>
        /// Defines the _drive.
        /// </summary>
        private readonly IDriveSignature _drive;

        /// <summary>
        /// Defines the _network.
        /// </summary>
        private readonly INetworkSignature _network;

        /// <summary>
        /// Defines the _machine.
        /// </summary>
        private readonly IMachineSignature _machine;

        /// <summary>
        /// Initializes a new instance of the <see cref="MachineIdentityV2"/> class.
        /// </summary>
        /// <param name="drive">The drive<see cref="IDriveSignature"/>.</param>
        /// <param name="network">The network<see cref="INetworkSignature"/>.</param>
        /// <param name="machine">The machine<see cref="IMachineSignature"/>.</param>
        public MachineIdentityV2(IDriveSignature drive, INetworkSignature network, IMachineSignature machine)
        {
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
            // The V2 layout differs from V1, so an id made by MachineIdentity will not match here
            // exactly.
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
                string decodedMachineId = machineId.Base64Decode();
                int mismatches = 0;
                string[] decodedMachineIdArray = decodedMachineId.Split(':');
                // Parts are compared by position, and the loop runs over the current parts. A
                // shorter stored id counts each missing position as a mismatch, and extra stored
                // parts are ignored; e.g. four current parts against stored "a:b:c" gives 1
                // mismatch and passes.
                string[] machinIdRawArray = MachineIdRaw.Split(':');

                for (int i = 0; i < machinIdRawArray.Length; i++)
                {
                    if (i >= decodedMachineIdArray.Length || !decodedMachineIdArray[i].Equals(machinIdRawArray[i], StringComparison.Ordinal))
                    {
                        mismatches++;
                    }
                }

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
                // Each part is hex and exactly 16 characters long, so the raw id is always 4*16+3
                // = 67 characters, and the colons can only be separators.
                string machineIdRaw = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
                    ToHexString(_network.Signature),
                    ToHexString(Environment.MachineName),
                    ToHexString(_machine.Signature),
                    ToHexString(_drive.Signature));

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
            get
            {
                string machineName = Environment.MachineName;

                return machineName;
            }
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

            // Positions are 0 MAC, 1 machine name, 2 board, 3 drive. An index past the end returns
            // null.
            string decodedMachineId = machineId.Base64Decode();
            string[] keys = decodedMachineId.Split(':');
            if (index < keys.Length)
                return keys[index];
            else
                return null;
        }

        /// <summary>
        /// The ToHexString.
        /// </summary>
        /// <param name="source">The source<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        private static string ToHexString(string source)
        {
            // ASCII encoding turns non-ASCII characters into '?'. A null source makes GetBytes
            // throw.
            byte[] inputBytes = Encoding.ASCII.GetBytes(source);

            // Only the first 8 bytes survive the cut to 16 hex digits. Short input is padded with
            // '0'; e.g. "PC" gives "5043000000000000". Two values sharing their first 8 ASCII
            // characters give the same part.
            var stringBuilder = new StringBuilder(inputBytes.Length * 2);
            foreach (byte hexValue in inputBytes)
                stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:x2}", hexValue);

            //  Pad the output to ensure enough characters.
            if (stringBuilder.Length < 16)
            {
                for (int i = stringBuilder.Length; i < 16; i++)
                {
                    stringBuilder.Append(0);
                }
            }

            return stringBuilder.ToString().Substring(0, 16);
        }

        /// <summary>
        /// The ZipAsync.
        /// </summary>
        /// <param name="str">The str<see cref="string"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task{string}"/>.</returns>
        private static async Task<string> ZipAsync(string str, CancellationToken cancellationToken)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(str);

            using (var msi = new MemoryStream(bytes))
            {
                using (var mso = new MemoryStream())
                {
                    using (var gs = new GZipStream(mso, CompressionMode.Compress))
                    {
                        await msi.CopyToAsync(gs, 4096, cancellationToken).ConfigureAwait(false);
                    }
                    return ToHexString(mso.ToString());
                }
            }
        }
    }
}
