using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace MELRERO.Core
{
    /// <summary>
    /// The names of this computer and of the current user in the forms Windows gives them.
    /// </summary>
    public static class EnvironmentExtensions
    {
        private const int ERROR_MORE_DATA = 234;

        public static string GetComputerName(ComputerNameFormat format)
        {
            uint size = 0;
            NativeMethods.GetComputerNameEx(format, null, ref size);
            var name = new StringBuilder((int)size);
            if (!NativeMethods.GetComputerNameEx(format, name, ref size))
                throw new Win32Exception();
            return name.ToString();
        }

        public static string GetUserName(UserNameFormat format)
        {
            uint size = 0;
            if (!NativeMethods.GetUserNameEx(format, null, ref size) && Marshal.GetLastWin32Error() != ERROR_MORE_DATA)
                throw new Win32Exception();
            var name = new StringBuilder((int)size);
            if (!NativeMethods.GetUserNameEx(format, name, ref size))
                throw new Win32Exception();
            return name.ToString();
        }
    }
}
