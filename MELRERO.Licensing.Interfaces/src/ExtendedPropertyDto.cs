/*
 * A serializable pair of name and value strings, carried in arrays such as
 * ActivationKeyPropertiesDto.ExtendedProperties.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces
{
    /// <summary>
    /// It represents a key-value-pair.  Both are strings.
    /// </summary>
    [DataContract(Name = "ExtendedProperty", Namespace = "http://schemas.smb.evteto.com/Services/Licensing")]
    public sealed class ExtendedPropertyDto
    {
        private string _name;

        [DataMember]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _value;

        [DataMember]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// There is no parameterless constructor, so code must supply both strings, and either may
        /// be null. Neither DataMember is required, so a missing element leaves its field null
        /// after deserialization.
        /// </summary>
        public ExtendedPropertyDto(string name, string value)
        {
            _name = name;
            _value = value;
        }
    }
}
