using System;
using System.IO;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace MELRERO.Core.IO
{
    /// <summary>
    /// A COM <see cref="ComTypes.IStream"/> over a <see cref="Stream"/>, to hand a .NET stream to a native library.
    /// </summary>
    public sealed class IStreamOnStream : ComTypes.IStream
    {
        /// <summary>
        /// The HRESULT thrown by members this wrapper does not support.
        /// </summary>
        private const int STG_E_INVALIDFUNCTION = unchecked((int)0x80030001);
        private readonly Stream _stream;

        public IStreamOnStream(Stream stream)
        {
            Argument.NotNull(stream, nameof(stream));
            _stream = stream;
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int read = _stream.GreedyRead(pv, 0, cb);
            // Callers may pass a null pointer for the count; it is written only when given.
            if (pcbRead != IntPtr.Zero)
                Marshal.WriteInt32(pcbRead, read);
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            _stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
                Marshal.WriteInt32(pcbWritten, cb);
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            // STREAM_SEEK_SET, CUR and END (0, 1, 2) match SeekOrigin Begin, Current and End.
            long position = _stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
                Marshal.WriteInt64(plibNewPosition, position);
        }

        public void SetSize(long libNewSize)
        {
            _stream.SetLength(libNewSize);
        }

        public void CopyTo(ComTypes.IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            var buffer = new byte[81920];
            long total = 0;
            while (total < cb)
            {
                // The chunk never exceeds the buffer or the bytes still wanted, so the int cast
                // cannot overflow.
                int read = _stream.Read(buffer, 0, (int)Math.Min(buffer.Length, cb - total));
                // The end of the source stops the copy early; the counts then report only what was
                // copied.
                if (read == 0) break;
                pstm.Write(buffer, read, IntPtr.Zero);
                total += read;
            }
            if (pcbRead != IntPtr.Zero) Marshal.WriteInt64(pcbRead, total);
            // The target's own written count is not asked for, so both outputs report the same
            // total.
            if (pcbWritten != IntPtr.Zero) Marshal.WriteInt64(pcbWritten, total);
        }

        public void Commit(int grfCommitFlags)
        {
            // The commit flags are ignored; a flush is the only commit.
            _stream.Flush();
        }

        public void Revert()
        {
            throw new COMException(null, STG_E_INVALIDFUNCTION);
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new COMException(null, STG_E_INVALIDFUNCTION);
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new COMException(null, STG_E_INVALIDFUNCTION);
        }

        public void Stat(out ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new ComTypes.STATSTG
            {
                type = 2, // STGTY_STREAM
                cbSize = _stream.CanSeek ? _stream.Length : 0,
                grfMode = _stream.CanWrite ? (_stream.CanRead ? 2 : 1) : 0
            };
        }

        public void Clone(out ComTypes.IStream ppstm)
        {
            throw new COMException(null, STG_E_INVALIDFUNCTION);
        }
    }
}
