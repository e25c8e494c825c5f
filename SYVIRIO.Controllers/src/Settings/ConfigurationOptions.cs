using SYVIRIO.Branding;
using SYVIRIO.Controllers.Properties;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Class manages reading and saving configuration options.
    /// This file is stored per machine, not per user.
    /// </summary>
    public sealed class ConfigurationOptions
    {
        /// <summary>
        /// The file name is "ConfigurationOptions.config", under the machine-wide folder built in
        /// the constructor.
        /// </summary>
        private readonly string _configurationOptionsFile = $"{nameof(ConfigurationOptions)}.config";
        private readonly string _configurationOptionsFolder;
        private readonly string _configurationOptionsPath;
        private bool _useProxy;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConfigurationOptions()
        {
            // CommonApplicationData is shared by every user on the machine, so all users see one
            // UseProxy value.
            _configurationOptionsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Branded.CompanyFolderName, Branded.ProductFolderName);
            _configurationOptionsPath = Path.Combine(_configurationOptionsFolder, _configurationOptionsFile);
        }

        /// <summary>
        /// Gets the full path to the configuration options file.
        /// </summary>
        public string ConfigurationOptionsPath => _configurationOptionsPath;

        /// <summary>
        /// Gets or sets whether update globally uses proxy when connecting with the Internet. (Only relevant when running in offline mode).
        /// </summary>
        public bool UseProxy
        {
            get { return _useProxy; }
            set { _useProxy = value; }
        }

        /// <summary>
        /// Reads the configuration options file.
        /// </summary>
        /// <exception cref="ConfigurationOptionsException">Exception thrown when not able to load configuration options.</exception>
        public async Task LoadAsync()
        {
            // Doing this to ensure that directory exists right before using it.
            Directory.CreateDirectory(_configurationOptionsFolder);

            if (!File.Exists(_configurationOptionsPath))
            {
                Logging.WriteLog(Resources.FileNotFound_1, _configurationOptionsPath);
                // A missing file is not an error: UseProxy keeps its current value.
                return;
            }

            Exception error = null;
            // At most 5 attempts with 1 second between them, so a locked file delays the caller by
            // about 5 seconds before it fails.
            int retryCount = 5;

            // Try a few times before failing (e.g. when some other application has the file locked)
            while (retryCount > 0)
            {
                try
                {
                    // XmlSerializer writes only public read/write properties. That makes UseProxy
                    // the only persisted value, because ConfigurationOptionsPath has no setter.
                    var serializer = new XmlSerializer(typeof(ConfigurationOptions));

                    using (FileStream stream = File.OpenRead(_configurationOptionsPath))
                    using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { XmlResolver = null }))
                    {
                        var configurationOptions = (ConfigurationOptions)serializer.Deserialize(reader);
                        // Only the proxy flag is copied; the path fields of this instance stay as
                        // built.
                        _useProxy = configurationOptions._useProxy;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    switch (ex)
                    {
                        // Converting any XML related exceptions to an application exception
                        case ArgumentException _:
                        // XmlSerializer reports malformed content as InvalidOperationException.
                        // Retrying cannot help, so it is wrapped and thrown at once.
                        case InvalidOperationException _:
                            throw new ConfigurationOptionsException(ex.Message, ex);

                        // File is locked by us or some other process; assuming that it will be released shortly and trying again
                        case IOException _:
                            {
                                // FileNotFoundException derives from IOException, so it has to be
                                // split out here. The file vanished after the Exists check, and
                                // waiting will not bring it back.
                                if (ex is FileNotFoundException)
                                {
                                    throw new ConfigurationOptionsException(ex.Message, ex);
                                }

                                error = ex;
                                // The break only leaves the switch; the loop then counts down and
                                // tries again.
                                await Task.Delay(1000).ConfigureAwait(false);
                                break;
                            }

                        // Allow this exception to filter to callers; these should never be handled
                        default:
                            throw;
                    }
                }

                retryCount--;
            }

            // This is reached only after every attempt hit an IOException, and it carries the last
            // one.
            throw new ConfigurationOptionsException(error?.Message, error);
        }

        /// <summary>
        /// Saves the configuration options.
        /// </summary>
        /// <exception cref="ConfigurationOptionsException">Exception thrown when not able to save configuration options.</exception>
        public void Save()
        {
            try
            {
                var serializer = new XmlSerializer(typeof(ConfigurationOptions));
                // Passing false overwrites the file. The folder is not created here, so a missing
                // folder surfaces as a wrapped IOException.
                using (var writer = new StreamWriter(_configurationOptionsPath, false))
                {
                    serializer.Serialize(writer, this);
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is IOException || ex is UnauthorizedAccessException)
            {
                // Converting any XML related exceptions to an application exception
                throw new ConfigurationOptionsException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Save configuration options.
        /// </summary>
        /// <exception cref="ConfigurationOptionsException">Exception thrown when not able to save configuration options.</exception>
        public async Task SaveAsync()
        {
            Exception error = null;
            int retryCount = 5;

            // Try a few times before failing (e.g. when some other application has the file locked)
            while (retryCount > 0)
            {
                try
                {
                    Save();
                    return;
                }
                catch (ConfigurationOptionsException ex)
                {
                    error = ex;

                    // Do not retry if the serialization is not going to work; otherwise assuming that the file is locked by some other process and will be released in less than a second.
                    if (ex.InnerException is InvalidOperationException)
                    {
                        Logging.WriteLog(ex.InnerException.ToString());
                        throw error;
                    }

                    // Any other wrapped failure, such as a lock or access denial, is retried after
                    // 1 second.
                    await Task.Delay(1000).ConfigureAwait(false);
                }

                retryCount--;
            }

            // This is reached only after 5 failed attempts, and it rethrows the last wrapped
            // exception.
            throw error;
        }
    }
}
