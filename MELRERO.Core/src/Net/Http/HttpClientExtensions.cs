using System;
using System.Globalization;
using System.Net.Http;
using System.Reflection;

namespace MELRERO.Core.Net.Http
{
    public static class HttpClientExtensions
    {
        /// <summary>
        /// The User-Agent of this program: "name/version (operating system)" of the assembly that
        /// started the process, e.g. "SYVIRIO.AutoPublish/1.0.0.0 (Microsoft Windows NT 10.0.17763.0)".
        /// </summary>
        public static string BuildUserAgentString()
        {
            AssemblyName program = (Assembly.GetEntryAssembly() ?? typeof(HttpClientExtensions).Assembly).GetName();
            return string.Format(CultureInfo.InvariantCulture, "{0}/{1} ({2})", program.Name, program.Version, Environment.OSVersion);
        }

        /// <summary>
        /// Sends <see cref="BuildUserAgentString"/> as the User-Agent of every request of the client.
        /// </summary>
        public static void AddUserAgent(this HttpClient client)
        {
            Argument.NotNull(client, nameof(client));
            client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", BuildUserAgentString());
        }
    }
}
