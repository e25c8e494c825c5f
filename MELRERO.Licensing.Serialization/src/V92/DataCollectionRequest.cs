/*
 * Carries one V92 data collection report: a required collection time and machine identity, plus
 * optional database, deployment, hardware and operating system sections. These contracts use a
 * different XML namespace from the V8 ones, so they stay distinct on the wire even where names
 * match. Optional sections that were not sent deserialize as null.
 */
using System;
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization.V92
{
    [DataContract(Name = "DataCollectionReq", Namespace = "http://schemas.patchvendor.example/Services/Licensing/V92")]
    public sealed class DataCollectionRequest
    {
        private DateTime _collectedOn;
        private DatabaseDataDto _databaseData;
        private DeploymentDataDto _deploymentData;
        private HardwareDataDto _hardwareData;
        /// <summary>
        /// This is the V92 MachineIdentificationDto, not the V8 one. The two are separate types and
        /// cannot be swapped for each other in code.
        /// </summary>
        private MachineIdentificationDto _machine;
        private OSDataDto _osData;

        /// <summary>
        /// CollectedOn is a value type, so a default DateTime is still written when it is unset;
        /// IsRequired only guards deserialization.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime CollectedOn
        {
            get { return _collectedOn; }
            set { _collectedOn = value; }
        }

        [DataMember(IsRequired = false)]
        public DatabaseDataDto DatabaseData
        {
            get { return _databaseData; }
            set { _databaseData = value; }
        }

        [DataMember(IsRequired = false)]
        public DeploymentDataDto DeploymentData
        {
            get { return _deploymentData; }
            set { _deploymentData = value; }
        }

        [DataMember(IsRequired = false)]
        public HardwareDataDto HardwareData
        {
            get { return _hardwareData; }
            set { _hardwareData = value; }
        }

        [DataMember(IsRequired = true)]
        public MachineIdentificationDto Machine
        {
            get { return _machine; }
            set { _machine = value; }
        }

        [DataMember(IsRequired = false)]
        public OSDataDto OSData
        {
            get { return _osData; }
            set { _osData = value; }
        }
    }
}
