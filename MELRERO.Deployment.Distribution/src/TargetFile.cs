/*
 * Names a file on a target machine as a path relative to a DirectoryRoot, with an optional
 * tracking id; instances are immutable and compare by path and root only.
 */
using System;
using MELRERO.Core;

namespace MELRERO.Deployment.Distribution
{
    public sealed class TargetFile : IEquatable<TargetFile>
    {
        #region Instance Fields
        private readonly string _pathFromRoot;
        private readonly DirectoryRoot _root;
        private readonly long? _trackingId;
        #endregion

        #region Constructors
        /// <summary>
        /// The two-argument form leaves TrackingId null; pathFromRoot goes through Argument.NotNull
        /// before being stored.
        /// </summary>
        public TargetFile(string pathFromRoot, DirectoryRoot root)
        {
            Argument.NotNull(pathFromRoot, "pathFromRoot");

            _pathFromRoot = pathFromRoot;
            _root = root;
        }

        public TargetFile(string pathFromRoot, DirectoryRoot root, long? trackingId) :
            this(pathFromRoot, root)
        {
            _trackingId = trackingId;
        }
        #endregion

        #region Instance Members
        public string PathFromRoot
        {
            get { return _pathFromRoot; }
        }

        public DirectoryRoot RootType
        {
            get { return _root; }
        }

        public long? TrackingId
        {
            get { return _trackingId; }
        }
        #endregion

        #region IEquatable<TargetFile> Members
        /// <summary>
        /// Uses the same case-insensitive comparer as Equals, so Bin\App.exe and bin\app.exe under
        /// one root hash alike; TrackingId is left out to match Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(_pathFromRoot) ^ _root.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as TargetFile);
        }

        /// <summary>
        /// Equal when paths match ignoring case and roots are the same; TrackingId is ignored, so
        /// files with different ids but the same path and root are equal, and null is never equal.
        /// </summary>
        public bool Equals(TargetFile other)
        {
            if (other == null)
            {
                return false;
            }

            if (Object.ReferenceEquals(other, this))
            {
                return true;
            }

            return String.Equals(other._pathFromRoot, _pathFromRoot, StringComparison.OrdinalIgnoreCase) && other._root == _root;
        }
        #endregion
    }
}
