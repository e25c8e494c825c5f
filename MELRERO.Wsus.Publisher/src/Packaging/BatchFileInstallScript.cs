/*
 * Keeps a batch script as a list of lines and lets callers replace two custom command blocks.
 * UpdateCustomScripts removes any blocks bounded by the REM marker lines. It then inserts
 * pre-install lines after the first line starting with set LSFN= and post-install lines after the
 * first line starting with :EOFDEPLOYMENT. The list round-trips through binary serialization as
 * numbered entries, and through XML as a RecommendedFileName element followed by Commands.
 */
namespace MELRERO.Wsus.Publisher.Packaging
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using MELRERO.Core;
    using MELRERO.Core.Collections.Generic;

    /// <summary>
    /// This allows the host application (i.e. main gui) to get and set the exact commands to run during deployment.
    /// </summary>
    [Serializable]
    public sealed class BatchFileInstallScript : ISerializable, IXmlSerializable
    {
        private string _recommendedFilename;

        public BatchFileInstallScript()
        {
        }

        public BatchFileInstallScript(string batchContents, string recommendedFileName)
        {
            Argument.NotNull(batchContents, "batchContents");

            _batchContents = batchContents.ToLines();

            // A null name falls back to setup.bat, and any other name has its directory stripped,
            // so C:\build\run.bat becomes run.bat. The setter below stores values exactly as
            // given.
            _recommendedFilename = recommendedFileName == null ? "setup.bat" : Path.GetFileName(recommendedFileName);
        }

        private BatchFileInstallScript(SerializationInfo info, StreamingContext context)
        {
            _recommendedFilename = info.GetString("recommendedFileName");
            // GetObjectData stores the file name plus one entry per line, so MemberCount minus one
            // is the line count. Three lines give four members, and the loop reads line1 through
            // line3.
            for (int index = 1; index <= (info.MemberCount - 1); index++)
            {
                string value = info.GetString("line" + index);
                _batchContents.Add(value);
            }
        }

        /// <summary>
        /// This is provided so that this class shadows the old explicit XML class.
        /// </summary>
        [System.Security.SecurityCritical]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Argument.NotNull(info, "info");

            info.AddValue("recommendedFileName", _recommendedFilename);
            int lineCount = 0;
            foreach (string currentLine in _batchContents)
            {
                // The prefix increment numbers lines from 1, which matches the loop in the
                // deserialization constructor.
                info.AddValue("line" + ++lineCount, currentLine);
            }
        }

        public string RecommendedFileName
        {
            get { return _recommendedFilename; }

            set { _recommendedFilename = value; }
        }

        public override string ToString()
        {
            var allLines = new StringBuilder();
            // Every line, including the last, is followed by a newline.
            _batchContents.ForEach(line => allLines.AppendLine(line));
            return allLines.ToString();
        }

        /// <summary>
        /// The initializer runs in every constructor, including the serialization one, so the list
        /// exists before lines are added there.
        /// </summary>
        private readonly List<string> _batchContents = new List<string>();

        private const string PreInstallStart = "REM *** Start pre-install ***";
        private const string PreInstallEnd = "REM *** End pre-install ***";
        private const string PostInstallStart = "REM *** Start post-install ***";
        private const string PostInstallEnd = "REM *** End post-install ***";
        private const string PreInstallPrevious = "set LSFN=";
        private const string PostInstallPrevious = ":EOFDEPLOYMENT";

        public IReadOnlyCollection<string> BatchContents
        {
            get { return _batchContents.AsReadOnlyCollection(); }
        }

        /// <summary>
        /// Removing first means repeated calls replace the custom blocks instead of stacking them.
        /// An empty collection leaves its block out.
        /// </summary>
        public void UpdateCustomScripts(ICollection<string> preinstall, ICollection<string> postInstall)
        {
            RemoveCustomCommands();
            AddCustomCommands(preinstall, isPreInstall: true);
            AddCustomCommands(postInstall, isPreInstall: false);
        }

        private void RemoveCustomCommands()
        {
            int lineNumber = -1;
            // The slots hold the indexes of pre start, pre end, post start and post end, or -1
            // when a marker is absent. A repeated marker keeps its last index, because later
            // matches overwrite it.
            var delimiters = new int[] { -1, -1, -1, -1 };

            // Records the start and end (pre/post-install) delimiters
            foreach (string currentLine in _batchContents)
            {
                ++lineNumber;

                if (string.CompareOrdinal(currentLine, PreInstallStart) == 0)
                {
                    delimiters[0] = lineNumber;
                }

                if (string.CompareOrdinal(currentLine, PreInstallEnd) == 0)
                {
                    delimiters[1] = lineNumber;
                }

                if (string.CompareOrdinal(currentLine, PostInstallStart) == 0)
                {
                    delimiters[2] = lineNumber;
                }

                if (string.CompareOrdinal(currentLine, PostInstallEnd) == 0)
                {
                    delimiters[3] = lineNumber;
                }
            }

            // The post block is removed first: when it follows the pre block, removing it leaves
            // the pre indexes valid. For example, with pre at 2 to 4 and post at 7 to 9, three
            // lines are removed at 7, then three at 2.
            if ((delimiters[3] > 0) && (delimiters[2] >= 0))
            {
                // Remove the post delimiters
                _batchContents.RemoveRange(delimiters[2], delimiters[3] - delimiters[2] + 1);
            }

            if ((delimiters[1] > 0) && (delimiters[0] >= 0))
            {
                // Remove the pre delimiters
                _batchContents.RemoveRange(delimiters[0], delimiters[1] - delimiters[0] + 1);
            }
        }

        private void AddCustomCommands(ICollection<string> newCommands, bool isPreInstall)
        {
            // An empty collection inserts nothing and skips the anchor search, so no exception is
            // raised for it.
            if (newCommands.Count > 0)
            {
                int insertPoint = 0;
                bool foundPoint = false;

                foreach (string currentLine in _batchContents)
                {
                    // Counting before the test makes insertPoint the index just after the matching
                    // line. For example, an anchor at index 3 with two commands puts the start
                    // marker at 4, the commands at 5 and 6, and the end marker at 7.
                    ++insertPoint;

                    if (currentLine.StartsWith(isPreInstall ? PreInstallPrevious : PostInstallPrevious,
                                               StringComparison.OrdinalIgnoreCase))
                    {
                        foundPoint = true;
                        _batchContents.Insert(insertPoint++, isPreInstall ? PreInstallStart : PostInstallStart);
                        foreach (string command in newCommands)
                        {
                            _batchContents.Insert(insertPoint++, command);
                        }
                        _batchContents.Insert(insertPoint, isPreInstall ? PreInstallEnd : PostInstallEnd);
                        // Leaving the loop at once is needed because the list has been changed,
                        // and continuing the enumeration would throw.
                        break;
                    }
                }

                if (!foundPoint)
                {
                    throw new BuilderException("Could not find the insert point for custom script commands.");
                }
            }
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Argument.NotNull(reader, "reader");

            reader.MoveToContent();
            reader.ReadStartElement();
            // The wrapper start tag was consumed above, so RecommendedFileName is read by position
            // as the first child.
            _recommendedFilename = reader.ReadElementContentAsString();
            reader.ReadStartElement("Commands");
            // Every child of Commands is read as a line, whatever its element name.
            while (reader.IsStartElement())
            {
                _batchContents.Add(reader.ReadElementContentAsString());
            }
            reader.ReadEndElement();
            reader.ReadEndElement();
        }

        public string[] ToStringArray()
        {
            return _batchContents.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            Argument.NotNull(writer, "writer");

            // Only the children are written here. The enclosing element comes from the caller,
            // while ReadXml consumes both its start and end tags.
            writer.WriteElementString("RecommendedFileName", _recommendedFilename);
            writer.WriteStartElement("Commands");
            foreach (string command in _batchContents)
            {
                writer.WriteElementString("Command", command);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
