// Stand-in for the outside ILS.Common library: Base64 text of a machine id (UTF-8).
using System;
using System.Text;

namespace ILS.Common.Utility
{
    public static class StringExtensions
    {
        public static string Base64Encode(this string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        public static string Base64Decode(this string base64) => Encoding.UTF8.GetString(Convert.FromBase64String(base64));
    }
}
