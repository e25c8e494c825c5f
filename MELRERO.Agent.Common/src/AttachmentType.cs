namespace MELRERO.Agent.Common
{
    /// <summary>Lists the types of attachments.</summary>
    public enum AttachmentType
    {
        /// <summary>The attachment type is not known.</summary>
        Unknown = 0,
    }
}
