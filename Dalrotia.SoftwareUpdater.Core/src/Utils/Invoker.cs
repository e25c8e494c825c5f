/*
 * Translates a message through the WebUI assembly stored next to this one. It holds a handle on
 * the DLL file, checks its Authenticode signature, loads it and calls a static GlobalTranslate
 * method on a type inside it through reflection. Any failure is logged and gives an empty string.
 */
using System;
using System.IO;
using System.Reflection;
using Dalrotia.SoftwareUpdater.Core.Signature;
using NLog;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    public static class Invoker
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static string InvokeLocalizedMessage(string messageId, params object[] parameter)
        {
            try
            {
                var assemblyDirectory = AssemblyDirectory;
                var codebase = Path.Combine(assemblyDirectory, "Dalrotia.SoftwareUpdater.WebUI.dll");

                // The signature check and the load both run inside this using scope. The handle
                // from CreateFileAndSetWithReadAccess stays alive across both and is disposed
                // afterwards.
                using (FileLockHandle.CreateFileAndSetWithReadAccess(codebase))
                {
                    var signatureVerifier = new AuthenticodeVerifier();
                    if (signatureVerifier.VerifyDalrotiaSignature(codebase))
                    {
                        var assembly = Assembly.LoadFrom(codebase);
                        if (assembly != null)
                        {
                            var type = assembly.GetType("Dalrotia.SoftwareUpdater.WebUI.ScriptApis.ScriptApiBase", true);

                            // messageId and the params array are passed as GlobalTranslate's two
                            // arguments. A null result from GlobalTranslate comes back as null,
                            // not empty.
                            return type.GetMethod("GlobalTranslate").Invoke(null, new object[] { messageId, parameter })?.ToString();
                        }
                        else
                        {
                            Logger.Error("Load of resources for localization failed");
                        }
                    }
                    else
                    {
                        Logger.Error("Invalid signature for file: {0}", codebase);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Exception during localisation from within Class Core.Invoker: {0}", ex.Message);
            }
            return string.Empty;
        }

        private static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a file URI with a percent-escaped path. Unescaping turns %20 back
                // into a space before the directory is taken.
                var uriBuilder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(uriBuilder.Path));
            }
        }
    }
}
