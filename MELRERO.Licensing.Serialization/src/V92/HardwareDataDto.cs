/*
 * Reports the machine's physical memory, processor count and processor speed, all required
 * whenever the HardwareData section is present.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization.V92
{
    [DataContract(Name = "HardwareData", Namespace = "http://schemas.patchvendor.example/Services/Licensing/V92")]
    public sealed class HardwareDataDto
    {
        private int _physicalMemory;
        /// <summary>
        /// ProcessorCount and ProcessorSpeed are short, so each value must fit between -32768 and
        /// 32767. This type does not fix the units for memory or speed.
        /// </summary>
        private short _processorCount;
        private short _processorSpeed;

        [DataMember(IsRequired = true)]
        public int PhysicalMemory
        {
            get { return _physicalMemory; }
            set { _physicalMemory = value; }
        }

        [DataMember(IsRequired = true)]
        public short ProcessorCount
        {
            get { return _processorCount; }
            set { _processorCount = value; }
        }

        [DataMember(IsRequired = true)]
        public short ProcessorSpeed
        {
            get { return _processorSpeed; }
            set { _processorSpeed = value; }
        }
    }
}
