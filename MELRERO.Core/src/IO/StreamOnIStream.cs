using System;
using System.IO;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace MELRERO.Core.IO
{
    /// <summary>
    /// A <see cref="Stream"/> over a COM <see cref="ComTypes.IStream"/>, such as one a native library returns.
    /// </summary>
    public sealed class StreamOnIStream : Stream
    {
        private ComTypes.IStream _stream;

        public StreamOnIStream(ComTypes.IStream stream)
        {
            Argument.NotNull(stream, nameof(stream));
            _stream = stream;
        }

        /// <summary>
        /// These are true until disposal without asking the COM stream, whose real abilities may
        /// differ.
        /// </summary>
        public override bool CanRead => _stream != null;

        public override bool CanSeek => _stream != null;

        public override bool CanWrite => _stream != null;

        public override long Length
        {
            get
            {
                // STATFLAG_NONAME keeps the stream from allocating a name string that would need
                // freeing.
                Stream().Stat(out ComTypes.STATSTG statistics, 1 /* STATFLAG_NONAME */);
                return statistics.cbSize;
            }
        }

        public override long Position
        {
            // Seeking 0 from the current point returns the position without moving it.
            get => Seek(0, SeekOrigin.Current);
            set => Seek(value, SeekOrigin.Begin);
        }

        public override void Flush()
        {
            Stream().Commit(0);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            Argument.NotNull(buffer, nameof(buffer));
            // IStream.Read fills from index 0. A nonzero offset reads into a temporary array and
            // copies bytesRead bytes to buffer[offset].
            byte[] target = offset == 0 ? buffer : new byte[count];
            // The native side writes the count into unmanaged memory. That memory is freed in
            // finally even when Read throws.
            IntPtr read = Marshal.AllocCoTaskMem(sizeof(int));
            try
            {
                Stream().Read(target, count, read);
                int bytesRead = Marshal.ReadInt32(read);
                if (target != buffer)
                    Array.Copy(target, 0, buffer, offset, bytesRead);
                return bytesRead;
            }
            finally
            {
                Marshal.FreeCoTaskMem(read);
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // Room for the 64-bit new position, freed in finally.
            IntPtr position = Marshal.AllocCoTaskMem(sizeof(long));
            try
            {
                Stream().Seek(offset, (int)origin, position);
                return Marshal.ReadInt64(position);
            }
            finally
            {
                Marshal.FreeCoTaskMem(position);
            }
        }

        public override void SetLength(long value)
        {
            Stream().SetSize(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            Argument.NotNull(buffer, nameof(buffer));
            byte[] source = buffer;
            // IStream.Write also takes bytes from index 0, so an offset slice is copied out first.
            if (offset != 0)
            {
                source = new byte[count];
                Array.Copy(buffer, offset, source, 0, count);
            }
            Stream().Write(source, count, IntPtr.Zero);
        }

        protected override void Dispose(bool disposing)
        {
            // Only a real COM object is released. A managed IStream is simply dropped.
            if (_stream != null && Marshal.IsComObject(_stream))
                Marshal.ReleaseComObject(_stream);
            // Once null, every call through Stream() throws ObjectDisposedException and the Can
            // properties turn false. A second Dispose does nothing.
            _stream = null;
            base.Dispose(disposing);
        }

        private ComTypes.IStream Stream()
        {
            return _stream ?? throw new ObjectDisposedException(nameof(StreamOnIStream));
        }
    }
}
