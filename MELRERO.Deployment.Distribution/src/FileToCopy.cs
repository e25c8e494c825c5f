using System;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// Represents a file to be copied to a target.
    /// </summary>
    public sealed class FileToCopy : IEquatable<FileToCopy>
    {
        /// <summary>
        /// Equality and the hash use the source path case-insensitively, plus the destination,
        /// Critical and AlwaysCopyFile.
        /// </summary>
        private readonly TargetFile _destination;
        private readonly string _source;
        private readonly bool _critical;

        /// <summary>
        /// Constructor for a critical file.
        /// </summary>
        /// <param name="source">The source path.</param>
        /// <param name="destination">The destination file.</param>
        public FileToCopy(string source, TargetFile destination)
            : this(source, destination, true)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">The source path.</param>
        /// <param name="destination">The destination file.</param>
        /// <param name="critical">If <see langword="true"/>, the copy must successfully complete.</param>
        public FileToCopy(string source, TargetFile destination, bool critical)
            : this(source, destination, critical, true)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">The source path.</param>
        /// <param name="destination">The destination file.</param>
        /// <param name="critical">If <see langword="true"/>, then the copy must be successful.</param>
        /// <param name="alwaysCopy">If <see langword="true"/>, the file is always copied.</param>
        public FileToCopy(string source, TargetFile destination, bool critical, bool alwaysCopy)
        {
            MELRERO.Core.Argument.NotNullOrEmpty(source, "source");
            MELRERO.Core.Argument.NotNull(destination, "destination");

            _source = source;
            _destination = destination;
            _critical = critical;
            // When false, callers can skip the copy if the target already matches the source.
            AlwaysCopyFile = alwaysCopy;
        }

        /// <summary>
        /// Gets the destination.
        /// </summary>
        public TargetFile Destination => _destination;

        /// <summary>
        /// Gets whether the destination file is critical.
        /// </summary>
        public bool Critical => _critical;

        /// <summary>
        /// Gets whether to always copy the file.
        /// </summary>
        public bool AlwaysCopyFile { get; }

        /// <summary>
        /// Gets the source path.
        /// </summary>
        public string Source => _source;

        /// <summary>
        /// Compares for equality with an <see cref="object"/>.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns><see langword="true"/> if <paramref name="obj"/> is equal to this <see cref="FileToCopy"/>.</returns>
        public override bool Equals(object? obj)
        {
            return Equals(obj as FileToCopy);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Hashing the source with OrdinalIgnoreCase matches Equals, so paths differing only in
            // case share a hash. The destination's hash must likewise agree with its own Equals.
            return _destination.GetHashCode() ^ StringComparer.OrdinalIgnoreCase.GetHashCode(_source) ^ _critical.GetHashCode() ^ AlwaysCopyFile.GetHashCode();
        }

        /// <summary>
        /// Compares for equality with another <see cref="FileToCopy"/>.
        /// </summary>
        /// <param name="other">The <see cref="FileToCopy"/> to compare.</param>
        /// <returns><see langword="true"/> if <paramref name="other"/> is equal to this one.</returns>
        public bool Equals(FileToCopy? other)
        {
            if (other == null) return false;
            // This is reference equality, because operator == is not overloaded here.
            if (other == this) return true;
            return string.Equals(other._source, _source, StringComparison.OrdinalIgnoreCase) && other._destination.Equals(_destination) &&
                other._critical == _critical && other.AlwaysCopyFile == AlwaysCopyFile;
        }
    }
}
