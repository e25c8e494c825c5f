/*
 * Picks the UI language and reads text from disk or from resources embedded in this assembly. A
 * language counts as supported only if it is in a fixed table and has an embedded global.json.
 * CalculateCurrentLanguage tries the thread's default culture, then the installed UI culture, then
 * falls back to en-US. Both reading methods can strip line breaks, log failures instead of
 * throwing, and return an empty string when nothing could be read.
 */
using NLog;
using ServiceStack.Text;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalrotia.SoftwareUpdater.WebUI.ResultEntities;
using System.Web;
using System.Windows;
using System.Windows.Forms;

namespace Dalrotia.SoftwareUpdater.WebUI
{
    /// <summary>
    /// Helper methods
    /// </summary>
    internal class Helper
    {
        /// <summary>
        /// Cache for ListofLanguages, built on first read and reused afterwards.
        /// </summary>
        private static List<Languages> listofLanguages;
        internal static List<Languages> ListofLanguages
        {
            get
            {
                if (listofLanguages == null)
                {
                    listofLanguages = ListofSupportedLanguages();
                }
                return listofLanguages;
            }
        }
        internal static bool LanguageIsSupported(string lng)
        {
            // Both checks must pass, e.g. "de-DE" is in the table and also needs
            // "<AssemblyName>.Lng.de_DE.global.json" to be embedded. A null or unknown name
            // matches no entry and returns false without touching the resources.
            return ListofLanguages.FirstOrDefault(x => x.CultureName == lng) != null ? LanguageIsEmbeddedInResource(lng) : false;
        }
        internal static readonly string DefaultLanguage = "en-US";
        /// <summary>
        /// Try to get a language that matches the culture.
        /// </summary>
        /// <returns></returns>
        internal static string CalculateCurrentLanguage()
        {
            // DefaultThreadCurrentCulture is null unless something has set it, so the
            // null-conditional yields null, which LanguageIsSupported rejects.
            var currentUiCulture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture?.Name;
            if (LanguageIsSupported(currentUiCulture))
                return currentUiCulture;

            // Fallback to the culture of the installed operating system.
            var cultureInfo = CultureInfo.InstalledUICulture;
            if (LanguageIsSupported(cultureInfo.Name))
                return cultureInfo.Name;

            // Returned without checking that its resource is embedded.
            return DefaultLanguage;
        }
        private static List<Languages> ListofSupportedLanguages()
        {
            return new List<Languages>

            {
                new Languages
                {
                    // CultureName is compared with == in LanguageIsSupported, so matching is exact
                    // and case-sensitive: "de-de" would not match this entry.
                    CultureName ="de-DE",
                    ResourceData="global.language.deDE",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="en-US",
                    ResourceData="global.language.enUS",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="es-ES",
                    ResourceData="global.language.enEs",
                    IsCurrent=false,
                },
                 new Languages
                 {
                    CultureName ="fr-FR",
                    ResourceData="global.language.frFR",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="id-ID",
                    ResourceData="global.language.idID",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="it-IT",
                    ResourceData="global.language.itIT",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="ja-JP",
                    ResourceData="global.language.jaJP",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="nl-NL",
                    ResourceData="global.language.nlNL",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="pl-PL",
                    ResourceData="global.language.plPL",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="pt-BR",
                    ResourceData="global.language.ptBR",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="ru-RU",
                    ResourceData="global.language.ruRU",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="tr-TR",
                    ResourceData="global.language.trTR",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="zh-CN",
                    ResourceData="global.language.zhCN",
                    IsCurrent=false,
                },
                 new Languages
                {
                    CultureName ="zh-TW",
                    ResourceData="global.language.zhTW",
                    IsCurrent=false,
                }
            };
        }

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Check if a language folder exists next to the entry assembly
        /// </summary>
        /// <param name="lng"></param>
        /// <returns></returns>
        public static Boolean LanguageFolderExists(string lng)
        {
            var folderName = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            // Backslashes are hard-coded, e.g. folder "C:\App" and "fr-FR" give
            // "C:\App\Lng\fr-FR".
            var jsonFolderName = string.Format("{0}\\Lng\\{1}", folderName, lng);

            if (Directory.Exists(jsonFolderName))
                return true;

            return false;
        }

        /// <summary>
        /// Get the content of the file in a string object
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="removeReturns"></param>
        /// <returns></returns>
        public static string GetFileContent(string filename, bool removeReturns = true)
        {
            // Any exception is logged and the method returns an empty string, so callers can't
            // tell a failed read from a missing or empty file.
            try
            {
                if (File.Exists(filename))
                {
                    // The file is always decoded as UTF-8.
                    using (StreamReader sr = new StreamReader(filename, System.Text.Encoding.UTF8))
                    {
                        string content = sr.ReadToEnd();
                        if (removeReturns)
                        {
                            // Line breaks are removed, not replaced, so "a\r\nb" becomes "ab";
                            // text split over lines is joined with no space.
                            content = content.Replace("\r", string.Empty);
                            content = content.Replace("\n", string.Empty);
                        }
                        return content;
                    }
                }
                // A missing file is only logged at debug level before falling through to the empty
                // result.
                Logger.Debug("File not found: " + filename);
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
            return string.Empty;
        }


        /// <param name="lng"></param>
        /// <returns></returns>
        public static Boolean LanguageIsEmbeddedInResource(string lng)
        {
            // A null lng throws at Replace; the exception is caught and logged and the method
            // returns false.
            try
            {
                var currentAssembly = Assembly.GetExecutingAssembly();
                // Hyphens become underscores to build the resource name, e.g. "pt-BR" gives
                // "Lng\pt_BR\global.json".
                var filename = string.Format("Lng\\{0}\\global.json", lng.Replace("-", "_"));
                // The assembly name is prefixed and backslashes become dots, giving
                // "<AssemblyName>.Lng.pt_BR.global.json".
                var result = String.Format("{0}.{1}", currentAssembly.GetName().Name, filename.Replace("\\", "."));
                // GetManifestResourceInfo returns null when no resource has that exact name.
                if (currentAssembly.GetManifestResourceInfo(result) != null)
                {
                    return true;
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
            return false;
        }
        /// <summary>
        /// Get the content of the file in a string object
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="removeReturns"></param>
        /// <returns></returns>
        public static string GetFileContentFromResource(string filename, bool removeReturns = true)
        {
            try
            {
                var currentAssembly = Assembly.GetExecutingAssembly();
                // The caller passes a backslash path relative to the assembly, e.g.
                // "Lng\en_US\global.json" becomes "<AssemblyName>.Lng.en_US.global.json".
                var result = String.Format("{0}.{1}", currentAssembly.GetName().Name, filename.Replace("\\", "."));

                if (currentAssembly.GetManifestResourceInfo(result) != null)
                {
                    var stream = currentAssembly.GetManifestResourceStream(result);
                    if (stream != null)
                    {
                        // With no encoding given, StreamReader detects the encoding from a byte
                        // order mark and otherwise uses UTF-8; disposing the reader also disposes
                        // the resource stream.
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            string content = sr.ReadToEnd();
                            if (removeReturns)
                            {
                                content = content.Replace("\r", string.Empty);
                                content = content.Replace("\n", string.Empty);
                            }
                            return content;
                        }
                    }
                }
                // Reached when the resource is absent or its stream is null.
                Logger.Debug("File not found: " + filename);
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
            // Empty string for a missing resource or a failed read, matching GetFileContent.
            return string.Empty;
        }
    }
}
