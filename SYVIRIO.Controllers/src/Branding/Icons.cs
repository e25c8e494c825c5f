/*
 * Every icon property builds a new Icon from the same embedded blank icon resource on each access.
 * Two reads never share an object, and each caller owns, and should dispose, the icon it gets.
 */
using System.Drawing;

namespace SYVIRIO.Branding
{
    /// <summary>
    /// The product's window icons; each is a new copy of a blank placeholder icon.
    /// </summary>
    public static class Icons
    {
        public static Icon Activation => Load();
        public static Icon ApplicationManagement => Load();
        public static Icon AssetScan => Load();
        public static Icon Categories => Load();
        public static Icon Composite => Load();
        public static Icon Filter => Load();
        public static Icon Import => Load();
        public static Icon Product => Load();
        public static Icon Publish => Load();
        public static Icon Schedule => Load();
        public static Icon Settings => Load();
        public static Icon SideloadUpdates => Load();
        public static Icon Sign => Load();
        public static Icon Where => Load();

        private static Icon Load()
        {
            // A missing resource gives a null stream, and constructing the Icon from it then
            // fails.
            using (var stream = typeof(Icons).Assembly.GetManifestResourceStream("SYVIRIO.Branding.Blank.ico"))
            {
                return new Icon(stream);
            }
        }
    }
}
