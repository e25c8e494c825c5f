/*
 * Carries the error details that the ILicense and IKeyMaintenance operations declare as their
 * fault, pairing a text description with an ErrorNumberDto code.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces
{
    [DataContract(Name = "LicenseFault", Namespace = "http://schemas.smb.evteto.com/Services/Licensing")]
    public sealed class LicenseFault
    {
        private string _description;

        [DataMember]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private ErrorNumberDto _errorNumber;

        [DataMember]
        public ErrorNumberDto ErrorNumber
        {
            get { return _errorNumber; }
            set { _errorNumber = value; }
        }

        /// <summary>
        /// Returns the description alone, without the error number, and returns null when no
        /// description was set.
        /// </summary>
        public override string ToString()
        {
            return _description;
        }
    }
}
