/*
 * Finds and reads the per-user settings file. The path is the folder returned by
 * MigrationUtilities.GetFolder for a given SID, combined with the branded product folder name plus
 * ".config". Load creates the folder if needed and returns an empty SettingsData when the file is
 * absent. Otherwise it deserializes the XML and retries transient I/O failures before giving up.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{
    public static class UserSettingsRepository
    {
        private static readonly string _userSettingsFile = Branded.ProductFolderName + ".config";

        /// <summary>
        /// The path GetFilePath gives for a null SID.
        /// </summary>
        internal static string UserSettingsPath => GetFilePath(null);

        public static string GetFilePath(string onBehalfOfSid) => Path.Combine(MigrationUtilities.GetFolder(onBehalfOfSid), _userSettingsFile);

        internal static SettingsData Load(string settingsFilePath)
        {
            Argument.NotNullOrEmpty(settingsFilePath, nameof(settingsFilePath));

            EnsureUserSettingsFolder(settingsFilePath);

            // A missing file is not an error: callers get default settings.
            if (!File.Exists(settingsFilePath))
            {
                return new SettingsData();
            }

            Exception lastError = null;
            // Up to five attempts. Each IOException other than FileNotFoundException is followed
            // by a one-second pause, so a file held open by another process gets about five
            // seconds to be released.
            for (int i = 5; i > 0; --i)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SettingsData));
                    using (var stream = File.OpenRead(settingsFilePath))
                    {
                        // With XmlResolver set to null, the reader does not resolve external
                        // entities or DTD references in the settings file.
                        using (var read = XmlReader.Create(stream, new XmlReaderSettings {XmlResolver = null}))
                        {
                            return (SettingsData)serializer.Deserialize(read);
                        }
                    }
                }
                catch (IOException e)
                {
                    // A file that vanished between the existence check and the open will not come
                    // back, so it is reported at once instead of retried.
                    if (e is FileNotFoundException)
                    {
                        throw new SettingsException(e.Message, e);
                    }

                    lastError = e;
                    System.Threading.Thread.Sleep(1000);
                }
                catch (Exception e)
                {
                    // Argument and InvalidOperation errors are not retried; XmlSerializer reports
                    // malformed or mismatched XML as InvalidOperationException. Any other
                    // exception type propagates unchanged.
                    if (e is ArgumentException || e is InvalidOperationException)
                    {
                        throw new SettingsException(e.Message, e);
                    }

                    throw;
                }
            }

            // Reached only after all five attempts failed with retryable I/O errors; it carries
            // the last one.
            throw new SettingsException(lastError?.Message, lastError);
        }

        private static void EnsureUserSettingsFolder(string userSettingsFilePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(userSettingsFilePath));
        }
    }
}
