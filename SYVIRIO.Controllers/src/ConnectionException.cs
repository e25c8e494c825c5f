using System;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// The update server could not be reached.
    /// </summary>
    [Serializable]
    public sealed class ConnectionException : Exception
    {
        public ConnectionException(string message)
            : base(message)
        {
        }
    }
}
