/*
 * Carries a launcher token together with the user's first and last name, each property marked as a
 * data member.
 */
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    public class LauncherUserInfo
    {
        [DataMember]
        public string LauncherToken { get; set; }

        [DataMember]
        public string UserFirstName { get; set; }

        [DataMember]
        public string UserLastName { get; set; }
    }
}
