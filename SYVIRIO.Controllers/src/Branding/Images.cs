using System.Drawing;

namespace SYVIRIO.Branding
{
    /// <summary>
    /// The product's status and warning images (the callers' Branding.Resources, which as a class
    /// named Resources would clash with Properties.Resources); each is a new blank placeholder image.
    /// </summary>
    public static class Images
    {
        public static Bitmap shieldcritical_16 => new Bitmap(16, 16);
        public static Bitmap shieldcritical_32 => new Bitmap(32, 32);
        public static Bitmap Accept => new Bitmap(16, 16);
        public static Bitmap Busy => new Bitmap(16, 16);
        public static Bitmap Exclamation => new Bitmap(16, 16);
    }
}
