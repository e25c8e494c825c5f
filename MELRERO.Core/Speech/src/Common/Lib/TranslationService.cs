using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace MELRERO.Common.Lib
{
    /// <summary>
    /// Asks the translation server for the text in another language. <see cref="ServiceUrl"/> names the server,
    /// which answers a GET with the translated text.
    /// </summary>
    public class TranslationService
    {
        public static string ServiceUrl = "http://translator.example/api/translate";

        /// <summary>
        /// Translates <paramref name="text"/> from <paramref name="from"/> ("" lets the server detect it) to
        /// <paramref name="to"/>; <paramref name="plainText"/> asks for plain text rather than markup.
        /// </summary>
        public async Task<string> Translate(string text, string from, string to, bool plainText)
        {
            string url = ServiceUrl + "?text=" + Uri.EscapeDataString(text ?? "") + "&from=" + Uri.EscapeDataString(from ?? "")
                + "&to=" + Uri.EscapeDataString(to ?? "") + "&contentType=" + (plainText ? "text/plain" : "text/html");
            using (var client = new HttpClient())
            {
                return await client.GetStringAsync(url);
            }
        }
    }
}
