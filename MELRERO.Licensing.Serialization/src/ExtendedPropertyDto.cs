/*
 * Holds a name/value string pair carried in ActivationKeyPropertiesDto.ExtendedProperties.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization
{
    [DataContract(Name = "ExtendedProperty", Namespace = "http://schemas.suitevendor.example/Services/Licensing")]
    public sealed class ExtendedPropertyDto
    {
        private string _name;
        private string _value;

        /// <summary>
        /// DataContractSerializer does not run constructors when deserializing, so having no
        /// parameterless constructor does not stop it. Both members are optional and stay null when
        /// their elements are absent.
        /// </summary>
        public ExtendedPropertyDto(string name, string value)
        {
            _name = name;
            _value = value;
        }

        [DataMember]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [DataMember]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
