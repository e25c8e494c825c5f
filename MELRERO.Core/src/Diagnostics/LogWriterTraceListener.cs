using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32.SafeHandles;
using MELRERO.Core.Configuration;
using MELRERO.Core.Diagnostics.Configuration;

namespace MELRERO.Core.Diagnostics {
    /// <summary>
    /// Provides a trace listener that writes the messages to a log file.
    /// </summary>
    public sealed class LogWriterTraceListener : TraceListener2 {
        /// <summary>
        /// The name of the log file.
        /// </summary>
        private string _fileName;
        
        /// <summary>
        /// Indicates whether the listener has been initialized.
        /// </summary>
        private bool _initialized;
        
        /// <summary>
        /// Used to lock read/write operations on the log file.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// The maximum size of the log file.
        /// </summary>
        private long _maxFileSize = -1;

        /// <summary>
        /// The maximum number of log files.
        /// </summary>
        private int _maxNumberOfFiles = 1;

        /// <summary>
        /// Used to write messages in the log file.
        /// </summary>
        private StreamWriter _writer;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogWriterTraceListener"/> class with the specified log file name.
        /// </summary>
        /// <param name="fileName">
        /// The name of the log file.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="fileName"/> is <see langword="null"/>.
        /// </para>
        /// <para>-or</para>
        /// <para>
        /// <paramref name="fileName"/> is equal to <see cref="string.Empty"/>.
        /// </para>
        /// </exception>
        public LogWriterTraceListener(string fileName) 
            : this(fileName, string.Empty) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogWriterTraceListener"/> class with the specified name and log file name.
        /// </summary>
        /// <param name="fileName">
        /// The name of the log file.
        /// </param>
        /// <param name="name">
        /// The name of the new instance.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="fileName"/> is <see langword="null"/>.
        /// </para>
        /// <para>-or</para>
        /// <para>
        /// <paramref name="fileName"/> is equal to <see cref="string.Empty"/>.
        /// </para>
        /// </exception>
        public LogWriterTraceListener(string fileName, string name)
            : base(name) {
            // The name may still contain |TOKEN| markers. These are expanded on first use, not
            // here.
            Argument.NotNullOrEmpty(fileName, "fileName");
            _fileName = fileName;
        }

        /// <summary>
        /// Disposes managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        /// <c><see langword="true"/></c> to release both managed and unmanaged resources,
        /// <c><see langword="false"/></c> to release unmanaged resources only.
        /// </param>
        protected override void Dispose(bool disposing) {
            // The unlocked test avoids taking the lock when no writer exists. The test is repeated
            // under the lock.
            if (disposing && _writer != null) {
                lock (_lock) {
                    if (_writer != null) {
                        _writer.Dispose();   
                    }
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Flushes the output buffer of the log file.
        /// </summary>
        public override void Flush() {
            lock (_lock) {
                var writer = _writer;
                if (writer == null) {
                    return;
                }
                writer.Flush();
            }
        }

        /// <summary>
        /// Gets the custom attributes supported by the trace listener.
        /// </summary>
        /// <returns>
        /// A string array naming the custom attributes supported by the trace listener,
        /// or <see langref="null"/> if there are no custom attributes.
        /// </returns>
        protected override string[] GetSupportedAttributes() {
            return new[] {
                "maximumFileSize",
                "maximumNumberOfFiles"
            };
        }

        /// <summary>
        /// Writes trace information, a message, and event data to the log file.
        /// </summary>
        /// <param name="eventData">
        /// A <see cref="TraceEventData"/> instance that provides detailed information about the trace event.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="eventData"/> is <see langword="null"/>.</exception>
        protected internal override void TraceEventCore(TraceEventData eventData) {
            Argument.NotNull(eventData, "eventData");

            lock (_lock) {
                if (EnsureWriter() == false) {
                    return;
                }

                string threadId;
                // The thread id is fixed at four characters: "7" becomes "0007" and "12345"
                // becomes "2345".
                if (eventData.ThreadId.Length < 4) {
                    threadId = new string('0', 4 - eventData.ThreadId.Length) + eventData.ThreadId;                    
                }
                else if (eventData.ThreadId.Length > 4) {
                    threadId = eventData.ThreadId.Substring(eventData.ThreadId.Length - 4);    
                }
                else {
                    threadId = eventData.ThreadId;
                }
                // Each line holds a round-trip timestamp, the thread id, the first letter of the
                // event type (Information gives I) and the message.
                _writer.WriteLine("{0:o} {1} {2} {3}", eventData.DateTime, threadId, eventData.EventType.ToString()[0], eventData.Message);
            }
        }

        /// <summary>
        /// Creates the stream used to write the messages on disk.
        /// </summary>
        /// <returns>
        /// <c><see langword="true"/></c> if the writer has been created successfully,
        /// <c><see langword="false"/></c> otherwise.
        /// </returns>
        private bool CreateWriter() {
            try {
                // Only IO and access errors are caught below. Token or attribute parsing errors
                // propagate to the caller.
                EnsureInitialized();
                if (_writer != null) {
                    _writer.Close();
                    _writer = null;
                }
                _writer = new StreamWriter(_fileName, true, System.Text.Encoding.UTF8);
                return true;
            }
            catch (IOException) {
                return false;
            }
            catch (UnauthorizedAccessException) {
                return false;
            }
            finally {
                // When no writer could be made, the file name is cleared. EnsureWriter then
                // returns false, and this listener stops writing.
                if (_writer == null) {
                    _fileName = null;
                }
            }
        }

        /// <summary>
        /// Enforces the log file retention policy.
        /// </summary>
        /// <returns>
        /// <c><see langword="true"/></c> if the policy succeeds,
        /// <c><see langword="false"/></c> otherwise.
        /// </returns>
        private bool EnforceRetentionPolicy() {
            // With a single file there is never any rotation, and the file grows without limit.
            if (_maxNumberOfFiles == 1) {
                return true;
            }
            // A maximum size of -1 means unlimited. Position counts the bytes already in the
            // current file.
            if (_maxFileSize == -1 || _writer.BaseStream.Position < _maxFileSize) {
                return true;
            }

            try {
                // For app.log the pattern is "app.*", which finds the master file and its numbered
                // siblings.
                var searchPattern = Path.GetFileNameWithoutExtension(_fileName) + ".*";
                var directory = Path.GetDirectoryName(_fileName);
                var files = Directory.GetFiles(string.IsNullOrEmpty(directory) ? "." : directory, searchPattern);
                var auxTable = new SortedDictionary<int, string>();
                var originalExtension = Path.GetExtension(_fileName);
                foreach(var logFile in files) {
                    var extension = Path.GetExtension(logFile);
                    // The master file and names without an extension are skipped. Non-numeric
                    // extensions fail to parse below and are ignored.
                    if (string.IsNullOrEmpty(extension) || string.Compare(extension, originalExtension, StringComparison.Ordinal) == 0) {
                        continue;
                    }
                    try {
                        var number = int.Parse(extension.Substring(1), NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                        auxTable.Add(number, logFile);
                    }
                    catch (FormatException) { }
                }

                // Descending order renames the highest number first, so no move collides with a
                // file that still exists.
                var logTable = new SortedDictionary<int, string>(new ReverseComparer());
                foreach (var entry in auxTable) {
                    // Numbers up to max-2 are kept and all others are deleted. With a maximum of
                    // 5, files .1 to .3 become .2 to .4 and the master becomes .1, so 5 files
                    // remain.
                    if (entry.Key <= _maxNumberOfFiles - 2) {
                        logTable.Add(entry.Key, entry.Value);
                        continue;
                    }
                    File.Delete(entry.Value);
                }

                // From bottom to top: Shift the file names to the next upper value and rename them
                foreach (var entry in logTable) {
                    var oldName = entry.Value;
                    var newName = entry.Value;
                    File.Move(oldName, Path.ChangeExtension(newName, (entry.Key + 1).ToString(NumberFormatInfo.InvariantInfo)));
                }

                // Create the new master log file
                _writer.Close();
                // The master must be closed before it can be renamed. CreateWriter then opens a
                // fresh, empty master.
                File.Move(_fileName, Path.ChangeExtension(_fileName, "1"));
                return CreateWriter();
            }
            catch (IOException) {
                _writer.Close();
                _writer = null;
                return false;
            }
            catch (UnauthorizedAccessException) {
                _writer.Close();
                _writer = null;
                return false;
            }
        }

        /// <summary>
        /// Ensures that the trace listener is properly initialized before use.
        /// </summary>
        private void EnsureInitialized() {
            // _initialized is set in the finally block, so a failed attribute parse is not retried
            // on later writes.
            if (_initialized) {
                return;
            }

            try {
                if (Attributes.ContainsKey("maximumFileSize")) {
                    long maxFileSize = long.Parse(Attributes["maximumFileSize"], NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                    _maxFileSize = maxFileSize;
                }
                if (Attributes.ContainsKey("maximumNumberOfFiles")) {
                    int maxNumberOfFiles = int.Parse(Attributes["maximumNumberOfFiles"], NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                    _maxNumberOfFiles = maxNumberOfFiles;
                }

                ParseFileName();
            }
            finally {
                _initialized = true;
            }
        }

        /// <summary>
        /// Ensures that the <see cref="_writer"/> field is not <c><see langword="null"/></c>.
        /// </summary>
        /// <returns>
        /// <c><see langword="true"/></c> if the writer is available,
        /// <c><see langword="false"/></c> otherwise.
        /// </returns>
        private bool EnsureWriter() {
            // The writer is created lazily on the first trace. The rotation check then runs on
            // every write.
            if (_writer == null) {
                if (string.IsNullOrEmpty(_fileName)) {
                    return false;
                }
                if (_writer != null) {
                    return true;
                }
                if (CreateWriter() == false) {
                    return false;
                }
            }
            return EnforceRetentionPolicy();
        }

        /// <summary>
        /// Evaluates special tokens in the name of the log file.
        /// </summary>
        /// <param name="match">
        /// The match for the named expression.
        /// </param>
        /// <returns>
        /// The appropriate replacement string.
        /// </returns>
        /// <exception cref="ConfigurationErrorsException">
        /// An unknown token was found while parsing the name of the log file.
        /// </exception>
        private static string FileNameTokenEvaluator(Match match) {
            // Token names are matched case-insensitively, including the surrounding pipes.
            if (string.Equals(match.Value, "|LOGDIRECTORY|", StringComparison.OrdinalIgnoreCase)) {
                var config = STConfigurationManager.GetSection<STDiagnosticsSection>(ConfigurationUserLevel.None, "st/st.diagnostics");
                return config.LogDirectoryExpanded;
            }
            if (string.Equals(match.Value, "|USERNAME|", StringComparison.OrdinalIgnoreCase)) {
                // An invalid token handle makes this run under the process identity rather than
                // any impersonated user.
                return WindowsIdentity.RunImpersonated(SafeAccessTokenHandle.InvalidHandle, 
                    delegate {
                        using (var identity = WindowsIdentity.GetCurrent(TokenAccessLevels.Query)) {
                            if (identity.Name.Contains("\\")) {
                                var parts = identity.Name.Split(new []{'\\'});
                                Array.Reverse(parts);
                                return string.Join("@", parts);
                            }
                            return identity.Name;
                        }
                    });
            }

            // Any other token is looked up as an environment variable, named by the text between
            // the pipes.
            var token = match.Value.Remove(0, 1);
            token = token.Remove(token.Length - 1);
            string value = Environment.GetEnvironmentVariable(token);
            if (value == null) {
                throw new ConfigurationErrorsException(
                    string.Format(CultureInfo.CurrentCulture, Properties.Resources.ConfigurationUnknownToken_1, match.Value));
            }
            return value;
        }

        /// <summary>
        /// Parses the name of the log file.
        /// </summary>
        private void ParseFileName() {
            // The pattern matches a pipe, any run of non-pipe characters, and a closing pipe, e.g.
            // |USERNAME|.
            var regex = new Regex(@"\|[^\|]*\|", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            _fileName = regex.Replace(_fileName, FileNameTokenEvaluator);
        }

        // Overrides the default IComparer.Compare to reverse sorted lists
        private sealed class ReverseComparer : Comparer<int> {
            public override int Compare(int x, int y) {
                // Negating the comparison sorts keys in descending order.
                return -x.CompareTo(y);
            }
        }
    }
}
