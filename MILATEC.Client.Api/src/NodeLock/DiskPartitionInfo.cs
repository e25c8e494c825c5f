namespace MILATEC.Client.Api.NodeLock
{
    using System;

    /// <summary>
    /// Defines the <see cref="DiskPartitionInfo" />.
    /// </summary>
    public class DiskPartitionInfo
    {
        /// <summary>
        /// Gets or sets the Uid.
        /// </summary>
        public Guid Uid { get; set; }

        /// <summary>
        /// Gets or sets the Signature.
        /// </summary>
        public UInt32 Signature { get; set; }
    }
}
