/*
 * Derives a network signature from the physical addresses of the host's network interfaces.
 * GetMacAddressList takes the address of each interface whose description lacks "VIRTUAL" and
 * sorts the results. GetMacAddress joins the list with no separator, and Signature recomputes it
 * on every read. Equals accepts a stored signature when every current address occurs somewhere
 * inside it.
 */
namespace MILATEC.Client.Api.NodeLock
{
    using System.Collections.Generic;
    using System.Net.NetworkInformation;
    using System.Text;
    using System.Linq;

    /// <summary>
    /// Defines the <see cref="MacAddress" />.
    /// </summary>
    public class MacAddress
        : INetworkSignature, IDeviceSignature
    {
        /// <summary>
        /// Gets the Signature.
        /// </summary>
        public string Signature
        {
            get { return GetMacAddress(); }
        }

        /// <summary>
        /// The GetMacAddress.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public static string GetMacAddress()
        {
            var stringBuilder = new StringBuilder();
            List<string> temp = GetMacAddressList();

            foreach (string item in temp)
            {
                stringBuilder.Append(item);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// The GetMacAddressList.
        /// </summary>
        /// <returns>The <see cref="List{string}"/>.</returns>
        private static List<string> GetMacAddressList()
        {
            List<string> str = new List<string>();
            NetworkInterface[] mc = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface mac in mc)
            {
                // Because the description is upper-cased first, "virtual" in any casing excludes
                // the interface.
                if (!mac.Description.ToUpperInvariant().Contains("VIRTUAL"))
                    str.Add(mac.GetPhysicalAddress().ToString());
            }
            // Sorting makes the joined signature independent of the order in which interfaces are
            // enumerated.
            str.Sort();
            return str;
        }

        /// <summary>
        /// The Equals.
        /// </summary>
        /// <param name="signature">The signature<see cref="string"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool Equals(string signature)
        {
            if (signature == null)
            {
                return false;
            }
            else
            {
                bool encompassed = true;
                // Each current address is a substring test against the stored value; for example,
                // stored "AABBCCDDEEFF112233445566" against a current list of only "112233445566"
                // gives true. An empty current list also gives true.
                foreach (string mac in GetMacAddressList())
                {
                    if (!signature.Contains(mac))
                    {
                        encompassed = false;
                    }
                }
                return encompassed;
            }
        }
    }
}
