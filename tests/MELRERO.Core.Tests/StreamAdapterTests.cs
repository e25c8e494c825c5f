/*
 * Wraps a MemoryStream in IStreamOnStream and back in StreamOnIStream. It checks that length, a
 * read into an offset, a seek from the end, and a read at the end all pass through both layers.
 */
using System.IO;
using MELRERO.Core.IO;
using Xunit;

namespace MELRERO.Core.Tests
{
    public class StreamAdapterTests
    {
        [Fact]
        public void ComStreamAdaptersPassReadsSeeksAndLengthThrough()
        {
            var inner = new MemoryStream(new byte[] { 1, 2, 3, 4, 5 });
            using (var stream = new StreamOnIStream(new IStreamOnStream(inner)))
            {
                Assert.Equal(5, stream.Length);
                var buffer = new byte[4];
                // The three bytes go into buffer positions 1 to 3, so position 0 stays zero.
                Assert.Equal(3, stream.GreedyRead(buffer, 1, 3));
                Assert.Equal(new byte[] { 0, 1, 2, 3 }, buffer);
                // Seeking -4 from the end of a 5-byte stream lands on position 1.
                Assert.Equal(1, stream.Seek(-4, SeekOrigin.End));
                Assert.Equal(4, stream.GreedyRead(buffer, 0, 4));
                Assert.Equal(new byte[] { 2, 3, 4, 5 }, buffer);
                // After the last byte, Read returns 0.
                Assert.Equal(0, stream.Read(buffer, 0, 4));
            }
        }
    }
}
