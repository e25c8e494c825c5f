using System;
using System.Security.Principal;
namespace MELRERO.Engines
{
    /// <summary>
    /// Lists types of a message sender.
    /// </summary>
    [Serializable]
    public enum SourceType
    {
        /// <summary>
        /// Undefined.
        /// </summary>
        None = 0,

        /// <summary>
        /// The sender name is a user name provided by <see cref="WindowsIdentity.Name"/>.
        /// </summary>
        InteractiveUser,

        /// <summary>
        /// The sender name is the computer name providing messages to STLib.
        /// </summary>
        Agent,

        /// <summary>
        /// The sender name is the name of the application invoking STLib.
        /// </summary>
        ApplicationProgramInterface,
    }
}
