using System;
using System.Collections.Generic;
using System.Linq;
using MELRERO.Core;

namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// A collection of files such as a set of patches.
    /// </summary>
    public abstract class FileSet
    {
        private readonly List<DownloadableFile> _files;
        private readonly string _destinationDirectory;
        private readonly string _mutexId;

        private readonly string _sourceSubdirectory = String.Empty;


        /// <summary>
        /// Constructs a base class customized for downloading a set of files.
        /// </summary>
        /// <param name="destinationDirectory">Directory to store this file-set in.</param>
        /// <param name="mutexId">Id to wrap download in, null if not.</param>
        protected FileSet(string destinationDirectory, string mutexId)
        {
            // The source subdirectory defaults to an empty string, never null, so the
            // three-argument constructor must reject null to keep that rule.
            Argument.NotNull(destinationDirectory, "destinationDirectory");
            _destinationDirectory = destinationDirectory;
            _mutexId = mutexId;
            _files = new List<DownloadableFile>();
        }


        /// <summary>
        /// Constructs a base class customized for downloading a set of files.
        /// </summary>
        /// <param name="destinationDirectory">Directory to store this file-set in.</param>
        /// <param name="sourceSubdirectory">Where the source files for this file-set are located.</param>
        /// <param name="mutexId">Id to wrap download in, null if not.</param>
        protected FileSet(string destinationDirectory, string sourceSubdirectory, string mutexId) :
            this(destinationDirectory, mutexId)
        {
            Argument.NotNull(sourceSubdirectory, "sourceSubdirectory");
            _sourceSubdirectory = sourceSubdirectory;
        }


        /// <summary>
        /// The path portion to store this file-set in.
        /// </summary>
        public string DestinationDirectory
        {
            get { return _destinationDirectory; }
        }


        /// <summary>
        /// A list of set contained <see cref="DownloadableFile"/>s.
        /// </summary>
        protected IList<DownloadableFile> Files
        {
            get { return _files; }
        }


        /// <summary>
        /// A list of set contained <see cref="DownloadableFile"/>s.
        /// </summary>
        public IReadOnlyList<DownloadableFile> FilesInSet
        {
            // Returns a copy, so callers can enumerate while the set is being built without seeing
            // later additions or being able to change it.
            get { return _files.ToArray(); }
        }


        /// <summary>
        /// Unique identifier for this file-set.  This is used to prevent duplicate download operations.
        /// </summary>
        public string MutexId
        {
            get { return _mutexId; }
        }


        /// <summary>
        /// Where the source files for this file-set are located.
        /// </summary>
        public string SourceSubdirectory
        {
            get { return _sourceSubdirectory; }
        }


        /// <summary>
        /// Aggregate total bytes of all of the DownloadFile's.
        /// </summary>
        public long TotalBytes
        {
            // Recomputed on every call; FileSize values of, say, 10 and 25 bytes give 35. An empty
            // set gives zero.
            get { return _files.Sum(df => df.FileSize); }
        }


        /// <summary>
        /// Aggregate total file quantity.
        /// </summary>
        public int TotalFiles
        {
            get { return _files.Count; }
        }


        /// <summary>
        /// Must the file size fetching be concurrent to other file-set operations.  This indicates that file-set
        /// contains one or more downloadable files that is policy governed and that multiple instantiations of this
        /// application may try to write to the same download destination. In this case, the file set level lock
        /// should be used.
        /// </summary>
        public bool UseMutexForDownload
        {
            // A null or empty id disables the cross-process lock, so PatchFileSet, which passes
            // null, never waits on a mutex.
            get { return !String.IsNullOrEmpty(_mutexId); }
        }
    }
}
