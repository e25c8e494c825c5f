/*
 * Payload posted to IDataCollector.AddAsync. It describes one machine at a collection time, with
 * optional database, deployment, hardware and operating-system sections.
 */
using System;
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces.V92
{
    [DataContract(Name = "DataCollectionReq", Namespace = "http://schemas.calvavex.com/Services/Licensing/V92")]
    public sealed class DataCollectionRequest
    {
        /// <summary>
        /// Required, like Machine, so a message lacking either one is rejected when deserialized.
        /// </summary>
        private DateTime _collectedOn;

        [DataMember(IsRequired = true)]
        public DateTime CollectedOn
        {
            get { return _collectedOn; }
            set { _collectedOn = value; }
        }

        private DatabaseDataDto _databaseData;

        [DataMember] // this Dto is optional in the request
        public DatabaseDataDto DatabaseData
        {
            get { return _databaseData; }
            set { _databaseData = value; }
        }

        /// <summary>
        /// The deployment, hardware and OS sections are optional, like DatabaseData, so each can be
        /// null. Once a section is present, all of its own members are required.
        /// </summary>
        private DeploymentDataDto _deploymentData;

        [DataMember]
        public DeploymentDataDto DeploymentData
        {
            get { return _deploymentData; }
            set { _deploymentData = value; }
        }

        private HardwareDataDto _hardwareData;

        [DataMember]
        public HardwareDataDto HardwareData
        {
            get { return _hardwareData; }
            set { _hardwareData = value; }
        }

        /// <summary>
        /// Refers to the V92 MachineIdentificationDto in this namespace, not the V8 class of the
        /// same name.
        /// </summary>
        private MachineIdentificationDto _machine;

        [DataMember(IsRequired = true)]
        public MachineIdentificationDto Machine
        {
            get { return _machine; }
            set { _machine = value; }
        }

        private OSDataDto _osData;

        [DataMember]
        public OSDataDto OSData
        {
            get { return _osData; }
            set { _osData = value; }
        }
    }
}
