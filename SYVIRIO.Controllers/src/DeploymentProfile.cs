using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;

using MELRERO.Core;
using MELRERO.Core.Xml;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Represents a profile taken from CM site to deploy updates and packages. 
    /// </summary>
    public sealed class DeploymentProfile
    {
        /// <summary>
        /// These constants are the keys written to and read from the XML; the int constants are
        /// values, not keys.
        /// </summary>
        public const string AdvanceVerbosityLevel = "AdvanceVerbosityLevel";
        public const string AlertOnFailure = "RaiseMomAlertsOnFailure";
        /// <summary>
        /// AlertTime and AlertUnit exist only in memory; in XML they form the two ints of
        /// RelativeDateTimeAlert.
        /// </summary>
        public const string AlertTime = "RelativeDateTimeAlert1";
        public const string AlertUnit = "RelativeDateTimeAlert2";
        public const string AllowMetered = "DPLocality.AllowUseMeteredNetwork";
        public const string CollectionId = "TargetCollectionID";
        public const string DeploymentOptions = "DPLocality.Remote";
        public const string DeploymentOptionsDefault = "DPLocality.Unprotected";
        public const string DeploymentType = "DeploymentIntent";
        public const int DeploymentTypeRequired = 0;
        public const string DisableAlert = "DisableMomAlerts";
        public const string DownloadFromMicrosoft = "DPLocality.AllowWUMU";
        public const string GenerateAlert = "WarnMeAlert";
        public const string InstallOutsideOfServiceWindows = "InstallOutsideOfServiceWindows";
        public const string Notifications = "UserExperience";
        public const int NotificationsShowAll = 0;
        public const int NotificationsShowReboot = 1;
        public const int NotificationsHide = 2;
        public const string PercentAlert = "PercentAlert";
        public const string RebootOutsideOfServiceWindows = "RebootOutsideOfServiceWindows";
        public const string RelativeDateTimeAlert = "RelativeDateTimeAlert";
        public const string SuppressReboot = "SuppressReboot";
        public const string UseUtc = "UseGMTTimes";
        public const string VerbosityLevel = "VerbosityLevel";
        public const string WakeOnLan = "SendWakeupPackets";

        private readonly Guid _id;
        /// <summary>
        /// Keys are case sensitive here, while BuildXml and ParseXml compare the alert keys
        /// ignoring case.
        /// </summary>
        private readonly Dictionary<string, (string type, string value)> _deploymentOptions
            = new Dictionary<string, (string type, string value)>(StringComparer.Ordinal);
        private readonly DateTime _lastModifiedUtc;
        private string _description;
        private string _name;
        private string _xmlData;

        /// <summary>
        /// Initializes a new object of a the <see cref="DeploymentProfile"/> type.
        /// </summary>
        public DeploymentProfile()
        {
            // An empty id marks a profile that has not been stored yet.
            _id = Guid.Empty;
            _lastModifiedUtc = DateTime.UtcNow;
        }

        /// <summary>
        /// Initializes a new object of a the <see cref="DeploymentProfile"/> type
        /// with an existing one as a source.
        /// </summary>
        /// <param name="id">The unique identifier of the profile.</param>
        /// <param name="name">The name of the relevant to the profile.</param>
        /// <param name="description">The profile's description.</param>
        /// <param name="xmlData">The XML field of the profile including all the settings.</param>
        /// <param name="lastModifiedUtc">The date and time in UTC at which the profile was last modified.</param>
        public DeploymentProfile(Guid id, string name, string description, string xmlData, DateTime lastModifiedUtc)
        {
            _id = id;
            _name = name;
            _description = description;
            _xmlData = xmlData;
            _lastModifiedUtc = lastModifiedUtc;
            // Parsing the XML fills the options; duplicate keys in the XML make Add throw.
            ParseXml();
        }

        /// <summary>
        /// Gets or sets the profile's description.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Gets the unique identifier of this object. Read-only.
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Gets the date and time in UTC last modified.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                return _lastModifiedUtc;
            }
        }

        /// <summary>
        /// Gets or sets the profile's name. Read-Write. Should be unique.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set 
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets the profile's XML data associated with this profile. Read-only. This property should be 
        /// called by the profile's manager (usually a repository) so the profile can be stored. It will be 
        /// empty unless the <see cref="BuildXml"/> metod is called first.
        /// </summary>
        public string XmlData
        {
            get
            {
                return _xmlData;
            }
        }

        /// <summary>
        /// This method should be called in order to build the XML associated to a profile before ot can be stored.
        /// </summary>
        public void BuildXml()
        {
            // The writer must be disposed before the builder is read, so that all elements are
            // closed and flushed.
            var sb = new StringBuilder(3000);
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ArrayOfSccmTemplatePropertyOption");
                writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");

                foreach (var key in _deploymentOptions.Keys)
                {
                    // The alert pair is skipped here and written once, after the loop, as a single
                    // array entry.
                    if (string.Equals(key, AlertTime, StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(key, AlertUnit, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    writer.WriteStartElement("SccmTemplatePropertyOption");
                    writer.WriteAttributeString("Key", key);

                    (string type, string value) property = _deploymentOptions[key];
                    string xsiType = property.type;
                    string xsiValue = property.value;

                    // An empty value writes the key with no Value child, which ParseXml reads back
                    // as an empty type and value.
                    if (string.IsNullOrEmpty(xsiValue))
                    {
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("Value");
                        writer.WriteAttributeString("xsi", "type", null, xsiType);
                        writer.WriteValue(xsiValue);
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                }

                // AlertUnit is assumed to be present whenever AlertTime is; without it the indexer
                // throws.
                if (_deploymentOptions.ContainsKey(AlertTime))
                {
                    writer.WriteStartElement("SccmTemplatePropertyOption");
                    writer.WriteAttributeString("Key", RelativeDateTimeAlert);

                    writer.WriteStartElement("Value");
                    writer.WriteAttributeString("xsi", "type", null, "ArrayOfInt");

                    writer.WriteStartElement("int");
                    writer.WriteValue(_deploymentOptions[AlertTime].value);
                    writer.WriteEndElement();

                    writer.WriteStartElement("int");
                    writer.WriteValue(_deploymentOptions[AlertUnit].value);
                    writer.WriteEndElement();

                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }
                writer.WriteEndDocument();
            }

            _xmlData = sb.ToString();
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The other <see cref="DeploymentProfile"/> to compare.</param>
        /// <returns><c>true</c> if both profiles are equal.</returns>
        public bool Equals(DeploymentProfile other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The count check lets the loop below compare only this profile's keys. XmlData and
            // LastModified are not compared.
            if (other == null ||
                !_id.Equals(other.Id) ||
                !string.Equals(_name, other.Name, StringComparison.Ordinal) ||
                !string.Equals(_description, other.Description, StringComparison.Ordinal) ||
                (_deploymentOptions.Count != other._deploymentOptions.Count))
            {
                return false;
            }

            foreach (var key in _deploymentOptions.Keys)
            {
                // GetProperty gives an empty string for a missing key, so a missing key equals an
                // empty value; the types are not compared.
                if (!string.Equals(GetProperty(key), other.GetProperty(key), StringComparison.Ordinal))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the property value associated to the provided key, if existing.
        /// </summary>
        /// <param name="name">The name or key associated to the property.</param>
        public string GetProperty(string name)
        {
            Argument.NotNull(name, nameof(name));

            if (_deploymentOptions.TryGetValue(name, out (string type, string value) property))
            {
                return property.value;
            }

            // An empty string, not null, is returned for unknown keys.
            return string.Empty;
        }

        /// <summary>
        /// Sets the property associated to the provided key.
        /// </summary>
        /// <param name="name">The name or key associated to the property.</param>
        /// <param name="type">The type of the property to store.</param>
        /// <param name="value">The value associated to the key provided.</param>
        public void SetProperty(string name, string type, string value)
        {
            Argument.NotNull(name, nameof(name));
            Argument.NotNull(type, nameof(type));
            Argument.NotNull(value, nameof(value));

            // Replaces any existing entry with the same key.
            _deploymentOptions[name] = (type, value);
        }

        /// <summary>
        /// Parses all the deployment profile settings.
        /// </summary>
        private void ParseXml()
        {
            if (string.IsNullOrEmpty(_xmlData))
            {
                return;
            }

            using (var reader = new StringReader(_xmlData).CreateContentOnly())
            {
                // Entries without a Key attribute are skipped.
                while (reader.ReadToFollowing("SccmTemplatePropertyOption"))
                {
                    string key = reader.GetAttribute("Key");

                    if(key == null)
                    {
                        continue;
                    }

                    using (XmlReader subReader = reader.ReadSubtree())
                    {
                        if (subReader.ReadToDescendant("Value"))
                        {
                            if (string.Equals(key, RelativeDateTimeAlert, StringComparison.OrdinalIgnoreCase))
                            {
                                // The alert array holds exactly two ints, time then unit; the
                                // second read relies on the reader being left on the next int.
                                subReader.ReadToDescendant("int");
                                string value = subReader.ReadElementContentAsString();
                                _deploymentOptions.Add(AlertTime, ("xsd:int", value));

                                value = subReader.ReadElementContentAsString();
                                _deploymentOptions.Add(AlertUnit, ("xsd:int", value));
                                // This continue skips only the rest of this entry; the using block
                                // still disposes the subreader.
                                continue;
                            }

                            string type = subReader.GetAttribute("xsi:type");
                            string val = subReader.ReadElementContentAsString();
                            _deploymentOptions.Add(key, (type, val));
                        }
                        else
                        {
                            // An entry with no Value is stored with an empty type and value.
                            _deploymentOptions.Add(key, (string.Empty, string.Empty));
                        }
                    }
                }
            }
        }
    }
}
