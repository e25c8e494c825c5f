
namespace SYVIRIO.Controllers
{
    /// <summary>
    /// A user or group as a directory lists it: its name and whether it is a user or a group.
    /// </summary>
    public sealed class GroupMember
    {
        public GroupMember(string name, PrincipalType principalType)
        {
            Name = name;
            PrincipalType = principalType;
        }

        public string Name { get; }

        public PrincipalType PrincipalType { get; }
    }
}
