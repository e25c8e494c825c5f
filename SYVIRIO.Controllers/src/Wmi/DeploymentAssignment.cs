using System.Collections.Generic;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// A deployment of updates (SMS_UpdatesAssignment) with the SMS ids of the updates it assigns.
    /// </summary>
    public sealed class DeploymentAssignment
    {
        public DeploymentAssignment(uint assignmentId, string name, IReadOnlyList<uint> assignedUpdates)
        {
            AssignmentId = assignmentId;
            Name = name;
            AssignedUpdates = assignedUpdates;
        }

        public uint AssignmentId { get; }

        public string Name { get; }

        public IReadOnlyList<uint> AssignedUpdates { get; }
    }
}
