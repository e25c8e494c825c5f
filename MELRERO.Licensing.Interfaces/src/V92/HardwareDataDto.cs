/*
 * Three required numeric figures describing a host's memory and processors.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces.V92
{
    /// <summary>
    /// Hardware information about the host which was reported using the request.
    /// </summary>
    [DataContract(Name = "HardwareData", Namespace = "http://schemas.calvavex.com/Services/Licensing/V92")]
    public sealed class HardwareDataDto
    {
        /// <summary>
        /// An int, so it is capped at 2147483647.
        /// </summary>
        private int _physicalMemory;

        [DataMember(IsRequired = true)]
        public int PhysicalMemory
        {
            get { return _physicalMemory; }
            set { _physicalMemory = value; }
        }

        /// <summary>
        /// Processor figures are shorts with a maximum of 32767. An unchecked cast of 40000 would
        /// wrap to 40000 - 65536 = -25536, so senders must fit values before assigning them.
        /// </summary>
        private short _processorCount;

        [DataMember(IsRequired = true)]
        public short ProcessorCount
        {
            get { return _processorCount; }
            set { _processorCount = value; }
        }

        private short _processorSpeed;

        [DataMember(IsRequired = true)]
        public short ProcessorSpeed
        {
            get { return _processorSpeed; }
            set { _processorSpeed = value; }
        }
    }
}
