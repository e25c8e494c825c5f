/*
 * Describes the database the reporting machine uses: whether it is local, its edition string and
 * its version string. All three are required whenever the DatabaseData section is present.
 */
using System;
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization.V92
{
    [DataContract(Name = "DatabaseData", Namespace = "http://schemas.patchvendor.example/Services/Licensing/V92")]
    public sealed class DatabaseDataDto
    {
        /// <summary>
        /// A missing IsLocal element fails deserialization instead of defaulting to false.
        /// </summary>
        private bool _isLocal;
        private string _productEdition;
        private string _version;

        [DataMember(IsRequired = true)]
        public bool IsLocal
        {
            get { return _isLocal; }
            set { _isLocal = value; }
        }

        [DataMember(IsRequired = true)]
        public string ProductEdition
        {
            get { return _productEdition; }
            set { _productEdition = value; }
        }

        [DataMember(IsRequired = true)]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
    }
}
