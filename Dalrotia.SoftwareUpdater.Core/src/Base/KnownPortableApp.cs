/*
 * Describes one portable app as a data contract: its directory, executable name, icon path, latest
 * version and Guid, all stored as strings and all five marked for serialization.
 */
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    [DataContract]
    public class KnownPortableApp
    {
        #region properties

        [DataMember]
        public string DirectoryName { get; set; }

        [DataMember]
        public string LatestVersion { get; set; }

        [DataMember]
        public string ExecutableName { get; set; }

        [DataMember]
        public string IconPath { get; set; }

        [DataMember]
        public string Guid { get; set; }
        #endregion
    }
}
