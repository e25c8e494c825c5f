using System.IO;

namespace MELRERO.Core.IO
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Reads until <paramref name="count"/> bytes have come or the stream ends, where
        /// <see cref="Stream.Read"/> may return fewer bytes at once.
        /// </summary>
        /// <returns>The number of bytes read; less than <paramref name="count"/> only at the end of the stream.</returns>
        public static int GreedyRead(this Stream stream, byte[] buffer, int offset, int count)
        {
            Argument.NotNull(stream, nameof(stream));
            Argument.NotNull(buffer, nameof(buffer));

            int total = 0;
            while (total < count)
            {
                int read = stream.Read(buffer, offset + total, count - total);
                if (read == 0) break;
                total += read;
            }
            return total;
        }
    }
}
