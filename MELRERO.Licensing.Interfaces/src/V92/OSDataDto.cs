/*
 * Carries three required strings about a host's operating system: culture, name and version.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces.V92
{
    /// <summary>
    /// Operating System information about the host which was reported using the request.
    /// </summary>
    [DataContract(Name = "OSData", Namespace = "http://schemas.calvavex.com/Services/Licensing/V92")]
    public sealed class OSDataDto
    {
        /// <summary>
        /// Required only means each element must be present. A null value still serializes, and no
        /// culture or version format is validated.
        /// </summary>
        private string _culture;

        [DataMember(IsRequired = true)]
        public string Culture
        {
            get { return _culture; }
            set { _culture = value; }
        }

        private string _name;

        [DataMember(IsRequired = true)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _version;

        [DataMember(IsRequired = true)]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
    }
}
