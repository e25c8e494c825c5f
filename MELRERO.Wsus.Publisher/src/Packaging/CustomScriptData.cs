using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using MELRERO.Core;

namespace MELRERO.Wsus.Publisher.Packaging
{
	/// <summary>
	/// Holds user data about custom pre and post scripts and included files.
	/// </summary>
	/// <remarks>You cannot inherit from this class.</remarks>
	public sealed class CustomScriptData : IXmlSerializable
	{
		/// <summary>
		/// Each dirty flag marks one section as changed since it was last persisted; IsDirty is
		/// true if any of the three is set.
		/// </summary>
		private bool _postInstallDirty;

		private readonly StringCollection _postInstallScript = new StringCollection();

		private bool _preInstallDirty;

		private readonly StringCollection _preInstallScript = new StringCollection();

		private readonly StringCollection _userFiles = new StringCollection();

		private bool _userFilesDirty;

		/// <summary>
		/// Initializes an empty instance of the <see cref="CustomScriptData"/> class.
		/// </summary>
		public CustomScriptData()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomScriptData"/> class.
		/// </summary>
		/// <param name="preinstallCommands">The pre-install scripts to run prior to installing an update to update.</param>
		/// <param name="preInstallDirty">true if updates have been made since the CustomScriptData was last persisted to disk; otherwise, false.</param>
		/// <param name="postInstallCommands">The post-install scripts to run after installing an update to update.</param>
		/// <param name="postInstallDirty">true if updates have been made since the CustomScriptData was last persisted to disk; otherwise, false.</param>
		/// <param name="userFiles">The user files to include in the package.</param>
		/// <param name="userFilesDirty">true if updates have been made since the CustomScriptData was last persisted to disk; otherwise, false.</param>
		public CustomScriptData(IEnumerable<string> preinstallCommands, bool preInstallDirty, IEnumerable<string> postInstallCommands,
			bool postInstallDirty, IEnumerable<string> userFiles, bool userFilesDirty)
		{
			// A null sequence leaves that list empty instead of throwing; the items are copied
			// into this instance's own collection.
			if (preinstallCommands != null)
			{
				_preInstallScript.AddRange(preinstallCommands.ToArray());
			}

			_preInstallDirty = preInstallDirty;

			if (postInstallCommands != null)
			{
				_postInstallScript.AddRange(postInstallCommands.ToArray());
			}

			_postInstallDirty = postInstallDirty;

			if (userFiles != null)
			{
				_userFiles.AddRange(userFiles.ToArray());
			}

			_userFilesDirty = userFilesDirty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomScriptData"/> class.
		/// </summary>
		/// <param name="scriptData">The script data to copy.</param>
		public CustomScriptData(CustomScriptData scriptData)
		{
			Argument.NotNull(scriptData, "scriptData");

			// The items are copied into this instance's own collections, so a later edit to either
			// instance's scripts or files does not show in the other.
			_preInstallScript.AddRange(scriptData.PreInstallScript.Cast<string>().ToArray());
			_preInstallDirty = scriptData.PreInstallDirty;

			_postInstallScript.AddRange(scriptData.PostInstallScript.Cast<string>().ToArray());
			_postInstallDirty = scriptData.PostInstallDirty;

			_userFiles.AddRange(scriptData.UserFiles.Cast<string>().ToArray());
			_userFilesDirty = scriptData.UserFilesDirty;
		}

		/// <summary>
		/// Gets a value indicating whether this object is dirty.
		/// <para>Dirty = true when updates have been made since this object was last persisted to disk;</para>
		/// <para>otherwise, false.</para>
		/// </summary>
		/// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
		public bool IsDirty
		{
			// Only ClearDirty resets these flags; nothing in this class sets them again after
			// construction.
			get { return _preInstallDirty || _postInstallDirty || UserFilesDirty; }
		}

		/// <summary>
		/// Gets a value indicating whether the user made changes to the post-install script.
		/// </summary>
		/// <value><c>true</c> if post-install changes exist; otherwise, <c>false</c>.</value>
		public bool PostInstallDirty
		{
			get { return _postInstallDirty; }
		}

		/// <summary>
		/// Gets the post-install script to run after installing an update.
		/// </summary>
		/// <value>The post-install script.</value>
		public StringCollection PostInstallScript
		{
			get { return _postInstallScript; }
		}

		/// <summary>
		/// Gets a value indicating whether the user made changes to the pre-install script.
		/// </summary>
		/// <value><c>true</c> if pre-install changes exist; otherwise, <c>false</c>.</value>
		public bool PreInstallDirty
		{
			get { return _preInstallDirty; }
		}

		/// <summary>
		/// Gets the pre-install script to run prior to installing an update to update.
		/// </summary>
		/// <value>The pre-install script.</value>
		public StringCollection PreInstallScript
		{
			get { return _preInstallScript; }
		}

		/// <summary>
		/// Gets the user files to include in the package.
		/// </summary>
		/// <value>The user files.</value>
		public StringCollection UserFiles
		{
			get { return _userFiles; }
		}

		/// <summary>
		/// Gets a value indicating whether the user made changes to the UserFiles value.
		/// </summary>
		/// <value><c>true</c> if user files changed; otherwise, <c>false</c>.</value>
		public bool UserFilesDirty
		{
			get { return _userFilesDirty; }
		}

		/// <summary>
		/// Clears the dirty state of all data.
		/// </summary>
		public void ClearDirty()
		{
			_preInstallDirty = _postInstallDirty = _userFilesDirty = false;
		}

		#region IXmlSerializable Members

		/// <summary>
		/// Returns an <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.
		/// </returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Generates an object from its XML representation.
		/// </summary>
		/// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
		public void ReadXml(XmlReader reader)
		{
			Argument.NotNull(reader, "reader");

			reader.MoveToContent();
			reader.ReadStartElement();

			// A missing or unparsable IsDirty attribute reads as false, so data written without
			// the attribute loads as clean.
			if (!Boolean.TryParse(reader.GetAttribute("IsDirty"), out _preInstallDirty))
			{
				_preInstallDirty = false;
			}

			// IsEmptyElement has to be read before ReadStartElement moves past the tag, since an
			// empty element such as <PreInstall/> has no end tag to consume.
			bool empty = reader.IsEmptyElement;

			reader.ReadStartElement("PreInstall");
			if (!empty)
			{
				while (reader.IsStartElement("Command"))
				{
					// Items are appended to whatever the lists already hold, so reading into a
					// filled instance keeps the old entries.
					_preInstallScript.Add(reader.ReadElementContentAsString());
				}

				reader.ReadEndElement();
			}

			if (!Boolean.TryParse(reader.GetAttribute("IsDirty"), out _postInstallDirty))
			{
				_postInstallDirty = false;
			}

			empty = reader.IsEmptyElement;

			reader.ReadStartElement("PostInstall");
			if (!empty)
			{
				while (reader.IsStartElement("Command"))
				{
					_postInstallScript.Add(reader.ReadElementContentAsString());
				}

				reader.ReadEndElement();
			}

			if (!Boolean.TryParse(reader.GetAttribute("IsDirty"), out _userFilesDirty))
			{
				_userFilesDirty = false;
			}

			empty = reader.IsEmptyElement;

			reader.ReadStartElement("UserFiles");
			if (!empty)
			{
				while (reader.IsStartElement("UserFile"))
				{
					_userFiles.Add(reader.ReadElementContentAsString());
				}

				reader.ReadEndElement();
			}

			// Closes the wrapper element opened by ReadStartElement at the top; the three sections
			// must appear in the order PreInstall, PostInstall, UserFiles.
			reader.ReadEndElement();
		}

		/// <summary>
		/// Converts an object into its XML representation.
		/// </summary>
		/// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
		public void WriteXml(XmlWriter writer)
		{
			Argument.NotNull(writer, "writer");

			// This writes only the three sections; the caller writes the enclosing element that
			// ReadXml expects to open and close.
			writer.WriteStartElement("PreInstall");
			// bool.ToString writes "True" or "False", which Boolean.TryParse in ReadXml accepts.
			writer.WriteAttributeString("IsDirty", PreInstallDirty.ToString(null));
			foreach (string script in PreInstallScript)
			{
				writer.WriteElementString("Command", script);
			}

			writer.WriteEndElement();

			writer.WriteStartElement("PostInstall");
			writer.WriteAttributeString("IsDirty", PostInstallDirty.ToString(null));
			foreach (string script in PostInstallScript)
			{
				writer.WriteElementString("Command", script);
			}

			writer.WriteEndElement();

			writer.WriteStartElement("UserFiles");
			writer.WriteAttributeString("IsDirty", UserFilesDirty.ToString(null));
			foreach (string userFile in UserFiles)
			{
				writer.WriteElementString("UserFile", userFile);
			}

			writer.WriteEndElement();

		}

		#endregion
	}
}
