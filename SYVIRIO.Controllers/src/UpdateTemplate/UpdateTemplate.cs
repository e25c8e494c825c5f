using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;

namespace SYVIRIO.Controllers.UpdateTemplate
{
     /// <summary>
     /// This type makes up an update template entity.
     /// </summary>
     [DebuggerDisplay("Name = {TemplateName}")]
     [XmlType(TypeName = "UpdateTemplate")] // This maintains backwards compatibility with templates 4.2 and earlier, since the class was renamed to 5.0.
     public sealed class UpdateTemplate
     {
          /// <summary>
          /// The list of file names needing downloading for this template.
          /// </summary>
          private IList<string> _fileNames;
          /// <summary>
          /// The last time that the template's configuration file was modified.
          /// </summary>
          private DateTime _lastModifiedAt;
          /// <summary>
          /// The last machine name that modified the template's configuration file.
          /// </summary>
          private string _lastModifiedByMachine;
          /// <summary>
          /// The last user that modified the template's configuration file.
          /// </summary>
          private string _lastModifiedByUser;
          /// <summary>
          /// The path to this template.
          /// </summary>
          private string _pathToFiles;
          /// <summary>
          /// The post install script.
          /// </summary>
          private IList<string> _postInstallScript;
          /// <summary>
          /// The pre install script.
          /// </summary>
          private IList<string> _preInstallScript;
          /// <summary>
          /// The description of the update template.
          /// </summary>
          private string _templateDescription;
          /// <summary>
          /// The ID of the update template.
          /// </summary>
          private Guid _templateId;
          /// <summary>
        /// The name of the update template.
        /// </summary>
          private string _templateName;

          /// <summary>
          /// Initializes a new instance of the UpdateTemplate class
          /// </summary>
          public UpdateTemplate()
          {
               // The parameterless constructor is the one used by XML deserialization, so the
               // lists start empty and the Serialized setters replace them.
               _templateId = Guid.NewGuid();
               _preInstallScript = new List<string>();
               _postInstallScript = new List<string>();
               _fileNames = new List<string>();
          }

          public UpdateTemplate(Guid templateId, string templateName, string templateDescription, IList<string> preInstallScript, IList<string> postInstallScript, string pathToFiles, IList<string> fileNames)
          {
               _templateId = templateId;
               _templateName = templateName;
               _templateDescription = templateDescription;
               // These lists are stored as given, so later changes by the caller also show up in
               // the template.
               _preInstallScript = preInstallScript;
               _postInstallScript = postInstallScript;
               _pathToFiles = pathToFiles;
               _fileNames = fileNames;
          }

          /// <summary>
          /// Gets the file names.
          /// </summary>
          /// <value>The file names.</value>
          [XmlIgnore]
          public IList<string> FileNames
          {
               get { return _fileNames; }
          }

          /// <summary>
          /// Gets and sets the time that the template was modified.
          /// </summary>
          /// <value>The last modified by.</value>
          [XmlIgnore]
          public DateTime LastModifiedAt
          {
               get { return _lastModifiedAt; }
               set { _lastModifiedAt = value; }
          }

          /// <summary>
          /// Gets and sets the name of the machine that modified the template configuration file.
          /// </summary>
          /// <value>The last modified by.</value>
          [XmlIgnore]
          public string LastModifiedByMachine
          {
               get { return _lastModifiedByMachine; }
               set { _lastModifiedByMachine = value; }
          }

          /// <summary>
          /// Gets and sets the username of the user that modified the template configuration file.
          /// </summary>
          /// <value>The last modified by.</value>
          [XmlIgnore]
          public string LastModifiedByUser
          {
               get { return _lastModifiedByUser; }
               set { _lastModifiedByUser = value; }
          }

          /// <summary>
          /// Gets or sets the path to files.
          /// </summary>
          /// <value>The path to files.</value>
          [XmlAttribute(AttributeName = "path")]
          public string PathToFiles
          {
               get { return _pathToFiles; }
               set { _pathToFiles = value; }
          }

          /// <summary>
          /// Gets the post install script.
          /// </summary>
          /// <value>The post install script.</value>
          [XmlIgnore]
          public IList<string> PostInstallScript
          {
               get { return _postInstallScript; }
          }

          /// <summary>
          /// Gets the pre install script.
          /// </summary>
          /// <value>The pre install script.</value>
          [XmlIgnore]
          public IList<string> PreInstallScript
          {
               get { return _preInstallScript; }
          }

          /// <summary>
          /// Used by the Xml Serialization so that the File Names are serialized into an array rather than serialized as
          /// a List. Needed for DCM Pro since it's not compiled against .Net 3.5.
          /// </summary>
          [XmlArray(ElementName = "Files")]
          public string[] SerializedFiles
          {
               // The lists cannot be serialized directly because of XmlIgnore; these array
               // properties copy them in and out, and a null list makes ToArray throw.
               get { return _fileNames.ToArray(); }
               // The setter makes a new list, so the array handed to it is not shared.
               set { _fileNames = new List<string>(value); }
          }

          /// <summary>
          /// Used by the Xml Serialization so that the Post Install Script is serialized into an array rather than serialized as
          /// a List. Needed for DCM Pro since it's not compiled against .Net 3.5.
          /// </summary>
          [XmlArray(ElementName = "PostInstallScript")]
          public string[] SerializedPostInstallScript
          {
               get { return _postInstallScript.ToArray(); }
               set { _postInstallScript = new List<string>(value); }
          }

          /// <summary>
          /// Used by the Xml Serialization so that the Pre Install Script is serialized into an array rather than serialized as
          /// a List. Needed for DCM Pro since it's not compiled against .Net 3.5.
          /// </summary>
          [XmlArray(ElementName = "PreInstallScript")]
          public string[] SerializedPreInstallScript
          {
               get { return _preInstallScript.ToArray(); }
               set { _preInstallScript = new List<string>(value); }
          }

          /// <summary>
          /// Gets and sets the description of the update template.
          /// </summary>
          [XmlAttribute(AttributeName = "description")]
          public string TemplateDescription
          {
               get { return _templateDescription; }
               set { _templateDescription = value; }
          }

          /// <summary>
          /// Gets or sets the template guid.
          /// </summary>
          /// <value>The template guid.</value>
          [XmlAttribute(AttributeName = "id")]
          public Guid TemplateId
          {
               // TemplateId is serialized as the id attribute, and a deserialized value replaces
               // the one made in the constructor.
               get { return _templateId; }
               set { _templateId = value; }
          }

          /// <summary>
          /// Gets and sets the name of the update template.
          /// </summary>
          [XmlAttribute(AttributeName = "name")]
          public string TemplateName
          {
               get { return _templateName; }
               set { _templateName = value; }
          }
     }
}
