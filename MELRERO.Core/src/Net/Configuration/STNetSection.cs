using System.Configuration;
using MELRERO.Core.Configuration;

namespace MELRERO.Core.Net.Configuration
{
    /// <summary>
    /// The &lt;st.net&gt; section of the application's configuration (under the "st" group):
    /// its ipAddressHandling attribute sets how resolved addresses are ordered.
    /// </summary>
    public sealed class STNetSection : ConfigurationSection
    {
        private const string SectionName = "st/st.net";

        [ConfigurationProperty("ipAddressHandling", DefaultValue = IPAddressHandling.Default)]
        public IPAddressHandling IPAddressHandling
        {
            get { return (IPAddressHandling)base["ipAddressHandling"]; }
            set { base["ipAddressHandling"] = value; }
        }

        /// <summary>
        /// The section from the application's configuration, or one holding the defaults when the
        /// file has none.
        /// </summary>
        public static STNetSection GetSection()
        {
            return STConfigurationManager.GetSection<STNetSection>(ConfigurationUserLevel.None, SectionName) ?? new STNetSection();
        }
    }
}
