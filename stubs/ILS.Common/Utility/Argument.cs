// Stand-in for the outside ILS.Common library: argument checks of the licence clients.
using System;

namespace ILS.Common.Utility
{
    public static class Argument
    {
        public static void Null(object value, string message)
        {
            if (value == null)
                throw new ArgumentNullException(message);
        }

        public static void NullOrEmpty(string value, string message)
        {
            if (string.IsNullOrEmpty(value))
                throw new ArgumentNullException(message);
        }
    }
}
