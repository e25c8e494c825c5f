/*
 * Serves every vector image as a fresh MemoryStream over the UTF-8 bytes of one empty 16 by 16 SVG
 * element.
 */
using System.IO;
using System.Text;

namespace SYVIRIO.Branding
{
    /// <summary>
    /// The product's vector images, each a new stream over a blank placeholder image.
    /// </summary>
    public static class Svgs
    {
        private const string BlankSvg = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" viewBox=\"0 0 16 16\"/>";

        /// <summary>
        /// Each property reads Blank, which builds a new stream at position 0, so reading or
        /// disposing one stream never affects another read of the same property.
        /// </summary>
        public static Stream Add => Blank;
        public static Stream AlertCritical => Blank;
        public static Stream AlertInfo => Blank;
        public static Stream AlertWarning => Blank;
        public static Stream ArrowDown => Blank;
        public static Stream ArrowUp => Blank;
        /// <summary>
        /// Encoding.UTF8.GetBytes writes no byte-order mark, so the stream starts directly with the
        /// svg element.
        /// </summary>
        public static Stream Blank => new MemoryStream(Encoding.UTF8.GetBytes(BlankSvg));
        public static Stream Busy => Blank;
        public static Stream Cancel => Blank;
        public static Stream CheckGreen => Blank;
        public static Stream Composite => Blank;
        public static Stream Delete => Blank;
        public static Stream DeleteGray => Blank;
        public static Stream Filter => Blank;
        public static Stream Help => Blank;
        public static Stream NewActivation => Blank;
        public static Stream Revise => Blank;
        public static Stream Settings => Blank;
        public static Stream Shield => Blank;
        public static Stream TrialActivation => Blank;
    }
}
