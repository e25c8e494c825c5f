using System;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// A signing service, such as a timestamp server, could not be reached or gave no usable answer.
    /// </summary>
    [Serializable]
    public sealed class CodeSigningException : Exception
    {
        public CodeSigningException()
        {
        }

        public CodeSigningException(string message) : base(message)
        {
        }

        public CodeSigningException(string message, Exception innerException) : base(message, innerException)
        {
        }

        private CodeSigningException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
