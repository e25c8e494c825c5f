/*
 * Declares operations on software update groups: creating, finding one by name or all, adding
 * updates, listing members, mapping WsusUpdates to SMS updates and removing updates from groups.
 */
using SYVIRIO.Controllers.Categories;
using MELRERO.Wsus.Publisher;
using System.Collections.Generic;

namespace SYVIRIO.Controllers.Wmi
{
    public interface ISccmSoftwareUpdateGroupCommands
    {
        /// <summary>
        /// This overload adds by update GUID and returns a GUID list; the next one does the same
        /// with uint SMS ids and returns uints.
        /// </summary>
        IReadOnlyList<System.Guid> AddToSoftwareUpdateGroup(uint groupId, string groupName, IReadOnlyList<System.Guid> updateIdsToAdd);
        IReadOnlyList<uint> AddToSoftwareUpdateGroup(uint groupId, string groupName, IReadOnlyList<uint> smsIdsToAdd);

        /// <summary>
        /// Takes SMS update ids as int, while AddToSoftwareUpdateGroup and
        /// FindSoftwareUpdatesInGroup use uint, so callers convert between them.
        /// </summary>
        SoftwareUpdateGroup CreateSoftwareUpdateGroup(string name, string description, IReadOnlyList<int> smsUpdateIds);
        SoftwareUpdateGroup FindSoftwareUpdateGroup(string groupName);
        IReadOnlyList<SoftwareUpdateGroup> FindSoftwareUpdateGroups();

        /// <summary>
        /// The group id is an int here but a uint in AddToSoftwareUpdateGroup.
        /// </summary>
        IReadOnlyList<uint> FindSoftwareUpdatesInGroup(int groupId);

        IReadOnlyList<SoftwareUpdate> FindSoftwareUpdatesInGroups(IReadOnlyList<WsusUpdate> wsusUpdates);

        /// <summary>
        /// Maps the wsus updates included in packages to existing sms updates
        /// </summary>
        /// <param name="publishedUpdates">WSUS updates in packages</param>
        /// <returns>Existing sms updates</returns>
        IReadOnlyList<SmsUpdate> MapToSmsUpdate(IReadOnlyList<WsusUpdate> publishedUpdates);

        void RemoveFromSoftwareUpdateGroups(IReadOnlyList<SoftwareUpdate> updatesToRemove);
    }
}
