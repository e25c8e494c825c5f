using System;
using SYVIRIO.Controllers;

namespace SYVIRIO.Forms
{
    /// <summary>The user and console machine that own a scheduled task.</summary>
    internal readonly struct TaskOwner : IEquatable<TaskOwner>
    {
        public TaskOwner(string user, string machine)
        {
            User = user;
            Machine = machine;
        }

        public string User { get; }
        public string Machine { get; }
        public bool IsSet => !string.IsNullOrEmpty(User);

        /// <summary>The owner that a task saved now gets: the current user on this machine, as the editors set them.</summary>
        public static TaskOwner FromCurrentUserAndMachine() =>
            new TaskOwner(PropertiesController.FullCurrentUserName, PropertiesController.FullyQualifiedMachineName);

        public bool Equals(TaskOwner other) =>
            string.Equals(User, other.User, StringComparison.OrdinalIgnoreCase) &&
            string.Equals(Machine, other.Machine, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => obj is TaskOwner other && Equals(other);

        public override int GetHashCode() =>
            StringComparer.OrdinalIgnoreCase.GetHashCode(User ?? string.Empty) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(Machine ?? string.Empty);
    }
}
