using System;
using System.Runtime.Serialization;

namespace MELRERO.Wsus.Publisher
{
  /// <summary>
  /// Raised when the deployment package of an update cannot be built.
  /// </summary>
  [Serializable]
  public sealed class BuilderException : Exception
  {
    public BuilderException()
    {
    }

    public BuilderException(String message) : base(message)
    {
    }

    public BuilderException(String message, Exception innerException) : base(message, innerException)
    {
    }

    private BuilderException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
