using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
#pragma warning disable CA1401 // P/Invoke method should not be visible
#pragma warning disable CA5392 // Use DefaultDllImportSearchPaths attribute for P/Invokes
namespace MELRERO.Engines.Crypto
{
    /// <summary>
    /// Provides utility methods for an STLib encoded file.
    /// </summary>
    public static class EncodedFile
    {
        /// <summary>
        /// Decrypts and extracts an encoded file using the static <c>GetDecodeStream</c> method
        /// and wraps the returned <c>IStream</c> with a .NET <see cref="Stream"/> object.
        /// </summary>
        /// <param name="filePath">
        /// Full path to a local file.
        /// </param>
        /// <returns>
        /// An instance of <see cref="Stream"/>.
        /// </returns>
        public static Stream GetDecodeStream(string filePath)
        {
            // The path is checked here because the native call receives it as a Unicode string and
            // would only report a Win32 code for an empty value.
            Core.Argument.NotNullOrEmpty(filePath, nameof(filePath));
            // Any result other than ERROR_SUCCESS is turned into a Win32Exception, so a missing or
            // non-encoded file throws rather than returning null.
            uint hr = NativeMethods.GetDecodeStream(filePath, out var stream);
            if (hr != NativeMethods.ERROR_SUCCESS)
                throw new Win32Exception((int)hr);
            // The native IStream is wrapped so callers can use it as a .NET Stream.
            return new Core.IO.StreamOnIStream(stream);
        }

        /// <summary>
        /// Decrypts and extracts an encoded file using the static <c>GetDecodeStream2</c> method
        /// and wraps the returned <c>IStream</c> with a .NET <see cref="Stream"/> object.
        /// </summary>
        /// <param name="stream">
        /// A <see cref="Stream"/> containing encoded data to decode.
        /// </param>
        /// <returns>
        /// An instance of <see cref="Stream"/>.
        /// </returns>
        public static Stream GetDecodeStream(Stream stream)
        {
            Core.Argument.NotNull(stream, nameof(stream));
            // The input Stream is wrapped as a COM IStream so the native library can read it; the
            // caller's stream must stay usable until the native call has returned.
            uint hr = NativeMethods.GetDecodeStream2(new Core.IO.IStreamOnStream(stream), out var outStream);
            if (hr != NativeMethods.ERROR_SUCCESS)
                throw new Win32Exception((int)hr);
            // The decoded data comes back as a separate IStream, distinct from the input wrapper.
            return new Core.IO.StreamOnIStream(outStream);
        }

        /// <summary>
        /// Retrieves the version of an encoded file.
        /// </summary>
        /// <param name="filePath">
        /// Full path to a local file.
        /// </param>
        /// <returns>
        /// An instance of <see cref="Version"/> representing the version read from the file or <c>null</c> if the file cannot be found or
        /// it is not a valid encoded file.
        /// </returns>
        /// <exception cref="Win32Exception">
        /// Failed to retrieve encoded file version information.
        /// </exception>
        public static Version? GetEncodedFileVersion(string filePath)
        {
            // No argument check is made here; a null or bad path is reported only through the
            // native result code.
            uint hr = NativeMethods.GetEncodedFileVersion(filePath, out ushort major, out ushort minor, out ushort build, out ushort revision);
            // ERROR_NOT_FOUND is the one failure mapped to null; every other non-zero code throws.
            // Each ushort part becomes a Version field, so 2, 0, 15, 3 gives 2.0.15.3.
            if (hr == NativeMethods.ERROR_SUCCESS)
                return new Version(major, minor, build, revision);
            else if (hr == NativeMethods.ERROR_NOT_FOUND)
                return null;
            else
                throw new Win32Exception((int)hr);
        }

        /// <summary>
        /// Determines whether the specified is an encoded file.
        /// </summary>
        /// <param name="filePath">
        /// Full path to a local file.
        /// </param>
        /// <returns>
        /// <c>true</c> if the file is an encoded file; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="Win32Exception">
        /// The file path is <c>null</c>, empty, or invalid or the file does not exist or
        /// it can not be opened for reading due to an I/O error or insufficient security privileges.
        /// </exception>
        public static bool IsFileEncoded(string filePath)
        {
            // Unlike the version query, no code is mapped to a return value here; any failure, a
            // missing file included, throws.
            uint hr = NativeMethods.IsFileEncoded(filePath, out bool result);
            if (hr == NativeMethods.ERROR_SUCCESS)
                return result;
            else
                throw new Win32Exception((int)hr);
        }
    }
}
