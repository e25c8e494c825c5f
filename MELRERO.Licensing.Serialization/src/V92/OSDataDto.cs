/*
 * Describes the operating system as three required strings, culture, name and version, sent as the
 * optional OSData section of DataCollectionRequest.
 */
using System;
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization.V92
{
    [DataContract(Name = "OSData", Namespace = "http://schemas.patchvendor.example/Services/Licensing/V92")]
    public sealed class OSDataDto
    {
        private string _culture;
        private string _name;
        private string _version;

        /// <summary>
        /// No format is enforced on these strings here, and a present but empty or nil element
        /// still passes the required check.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Culture
        {
            get { return _culture; }
            set { _culture = value; }
        }

        [DataMember(IsRequired = true)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [DataMember(IsRequired = true)]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
    }
}
