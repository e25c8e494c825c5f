/*
 * Reports the database a host uses: whether it is local, along with its edition and version
 * strings.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces.V92
{
    /// <summary>
    /// Database information for the database used by Patch Management Server.
    /// </summary>
    [DataContract(Name = "DatabaseData", Namespace = "http://schemas.calvavex.com/Services/Licensing/V92")]
    public sealed class DatabaseDataDto
    {
        /// <summary>
        /// A required bool, so an omitted element fails deserialization instead of silently reading
        /// as false.
        /// </summary>
        private bool _isLocal;

        [DataMember(IsRequired = true)]
        public bool IsLocal
        {
            get { return _isLocal; }
            set { _isLocal = value; }
        }

        /// <summary>
        /// The strings must be present as elements but may still carry null, and their format is
        /// not checked here.
        /// </summary>
        private string _productEdition;

        [DataMember(IsRequired = true)]
        public string ProductEdition
        {
            get { return _productEdition; }
            set { _productEdition = value; }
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
