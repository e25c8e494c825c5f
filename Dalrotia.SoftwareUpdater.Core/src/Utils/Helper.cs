/*
 * Collects static helpers used across the updater: machine and connectivity checks, screen DPI,
 * culture lookups, and registry reads of the updater's channel and scheduler settings. It also
 * covers JSON and raw-byte conversions, icon extraction, Base64 image round trips, shell file
 * properties and GZip string compression. Several helpers keep process-wide caches in static
 * fields (machine id, connection result, LCID and language-name maps), so the first call decides
 * what later calls return. Many methods catch exceptions, log them through NLog and return null,
 * empty, false or zero. Others, such as the compression pair, CleanPath and GetRandomArray, let
 * exceptions propagate.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using Dalrotia.SoftwareUpdater.Core.Base;
using Microsoft.Win32;
using NLog;
using NLog.LayoutRenderers;
using Process = System.Diagnostics.Process;
using RegistryKeyPermissionCheck = Microsoft.Win32.RegistryKeyPermissionCheck;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    public static class Helper
    {
        /// <summary>
        /// Index values passed to GetDeviceCaps to read horizontal and vertical logical pixels per
        /// inch.
        /// </summary>
        private static readonly int LOGPIXELSX = 88;
        private static readonly int LOGPIXELSY = 90;
        /// <summary>
        /// Cache for GetCultureName, keyed by English language name. Misses are stored as empty
        /// strings, so the culture scan runs only once per name.
        /// </summary>
        private static readonly Dictionary<string, string> ListOfLanguages = new Dictionary<string, string>();
        private const string SwuServiceSchedulerDelayTimeKeyName = "SvcSchedulerDelayTime";
        private const string DisplayAdOptionRegKeyName = "DisplayAd";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Cache for LcidToCultureInfo. It is a concurrent dictionary so parallel callers can add
        /// the same LCID, and TryAdd keeps the first stored value.
        /// </summary>
        private static readonly ConcurrentDictionary<int, string> LcidToCultureList = new ConcurrentDictionary<int, string>();

        /// <summary>
        /// Set by GetMacGuid on its first call, including when it falls back to the fixed value.
        /// </summary>
        private static string machineId;

        /// <summary>
        /// Calls DeviceInfo.GetMachineId() once per process and caches the result. An empty,
        /// whitespace or failed result is replaced by a fixed identifier, which is cached too, so
        /// later calls never retry the lookup.
        /// </summary>
        public static string GetMacGuid()
        {
            try
            {

                if (machineId == null)
                    machineId = DeviceInfo.GetMachineId();
                if (!string.IsNullOrWhiteSpace(machineId))
                    return machineId;
            }
            catch (Exception ex)
            {
                Logger.Info(ex);
            }
            machineId = "6D5E50224B554B8DA5CC7784333DD9C5";
            return machineId;
        }

        /// <summary>
        /// Shared result of ValidConnection. Once it is set, later calls return it without network
        /// access, whatever URL they pass. Because the field is public, callers can set it back to
        /// null to force a new check.
        /// </summary>
        public static bool? validConnection;
        /// <summary>
        /// Checks reachability in two steps: a ping to a fixed host, then an HTTP request to url
        /// that must answer 200 OK. A failed ping, a non-OK status or any exception caches false.
        /// GetResponse throws for error statuses, timeouts and name-resolution failures.
        /// </summary>
        public static bool ValidConnection(string url)
        {
            try
            {
                if (validConnection.HasValue)
                    return validConnection.Value;
                Ping ping = new Ping();
                if (ping.Send("www.dalrotia.example").Status != IPStatus.Success)
                {
                    validConnection = false;
                    return false;
                }
                WebRequest wr = WebRequest.Create(url);

                using (HttpWebResponse response = (HttpWebResponse)wr.GetResponse())
                {
                    if (response == null || response.StatusCode != HttpStatusCode.OK)
                    {
                        validConnection = false;
                        return false;
                    }
                    validConnection = true;
                    return true;
                }
            }
            catch (Exception)
            {
            }
            validConnection = false;
            return false;
        }

        public static double GetCurrentSystemDpiScale()
        {
            // 96 DPI is the 100% baseline, so 144 DPI gives 1.5 and 120 DPI gives 1.25.
            return GetCurrentSystemDpi().X / 96d;
        }

        public static Point GetCurrentSystemDpi()
        {
            var dpi = new Point();
            var screen = NativeMethods.GetDC(IntPtr.Zero);
            dpi.X = NativeMethods.GetDeviceCaps(screen, LOGPIXELSX);
            dpi.Y = NativeMethods.GetDeviceCaps(screen, LOGPIXELSY);
            //need to cleanup screen
            NativeMethods.ReleaseDC(IntPtr.Zero, screen);
            return dpi;
        }

        /// <summary>
        /// Maps an LCID to a culture name, for example 1033 to en-US, and caches each answer. 0
        /// returns empty without caching. An LCID that the CultureInfo constructor rejects is
        /// cached as empty so it is not retried.
        /// </summary>
        public static string LcidToCultureInfo(int lcid)
        {
            if (lcid == 0)
            {
                return string.Empty;
            }

            string lang;
            LcidToCultureList.TryGetValue(lcid, out lang);
            if (lang == null)
            {
                try
                {
                    lang = new CultureInfo(lcid, false).Name;
                }
                catch (Exception)
                {
                    lang = string.Empty;
                }
                // Uses TryAdd rather than Add because another thread may have stored the same LCID
                // since the lookup above.
                LcidToCultureList.TryAdd(lcid, lang);
            }
            return lang;
        }

        /// <summary>
        /// Translates a well-known SID into its account string, such as BUILTIN\Administrators for
        /// the built-in administrators group. Any failure is logged and gives an empty string.
        /// </summary>
        public static string GetWindowsAccountName(WellKnownSidType accountType)
        {
            try
            {

                var ntAccount = new SecurityIdentifier(accountType, null).Translate(typeof(NTAccount)) as NTAccount;
                return ntAccount != null ? ntAccount.ToString() : string.Empty;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Accepts a code only if, after trimming, it is exactly 29 characters made of uppercase
        /// A-Z, digits and hyphens, so lowercase letters fail. Example: five groups of five
        /// characters joined by four hyphens is 25 + 4 = 29 characters.
        /// </summary>
        public static bool ValidateOtc(string otc)
        {
            if (otc == null)
                return false;

            otc = otc.Trim();
            if (otc.Length != 29)
                return false;

            var isMatch = @"^[A-Z0-9\-]+$";
            var regex = new Regex(isMatch);
            return regex.IsMatch(otc);
        }

        /// <summary>
        /// Shared by every GetRandomArray call for the life of the process.
        /// </summary>
        static RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider();

        /// <summary>
        /// Returns count cryptographically random bytes. count must be 1 to 8096 inclusive,
        /// otherwise ArgumentOutOfRangeException is thrown.
        /// </summary>
        public static byte[] GetRandomArray(int count)
        {
            if (count < 1 || count > 8096)
                throw new ArgumentOutOfRangeException();

            var ret = new byte[count];
            rngCsp.GetBytes(ret);
            return ret;
        }

        /// <summary>
        /// Reads the shell's Language column for the file and turns its text into a culture name
        /// through GetCultureName. An empty column or a lookup error gives an empty string.
        /// </summary>
        public static string GetLanguagePropertyOfFile(string filePath)
        {
            var nativeName = GetExtendedProperty(filePath, "Language");
            if (string.IsNullOrWhiteSpace(nativeName))
            {
                return string.Empty;
            }
            try
            {
                return GetCultureName(nativeName);
            }
            catch (Exception ex)
            {
                Logger.Debug(ex.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Compares nativeName exactly and case-sensitively with CultureInfo.EnglishName of every
        /// culture and returns the first match's Name; for example, English (United States) gives
        /// en-US. Results, including empty misses, are cached in ListOfLanguages, so each name is
        /// scanned only once.
        /// </summary>
        public static string GetCultureName(string nativeName)
        {
            if (ListOfLanguages.ContainsKey(nativeName))
            {
                Logger.Debug("Language found: Property '{0}' - Lang: {1}", nativeName,
                    ListOfLanguages[nativeName]);
                return ListOfLanguages[nativeName];
            }
            foreach (CultureInfo cul in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                if (cul.EnglishName == nativeName)
                {
                    Logger.Debug("Language found: Property '{0}' - Lang: {1}", nativeName, cul.Name);
                    ListOfLanguages.Add(nativeName, cul.Name);
                    return cul.Name;
                }
            }
            Logger.Debug("No language found for property '{0}'", nativeName);
            ListOfLanguages.Add(nativeName, string.Empty);
            return string.Empty;
        }

        /// <summary>
        /// Treats the text after the last backslash as a file name and the rest as a directory
        /// prefix. It replaces each invalid path or file-name character in those parts with
        /// replaceWith. Example: C:\dir\a:b.txt keeps the prefix C:\dir\ and turns a:b.txt into
        /// a-b.txt. Text without a backslash is treated entirely as a file name.
        /// </summary>
        public static string CleanPath(string toCleanPath, string replaceWith = "-")
        {
            var arr = toCleanPath.Split('\\');
            var afterPath = arr[arr.Length - 1];
            var befPath = toCleanPath.Substring(0,
                toCleanPath.Length - afterPath.Length);


            befPath = Path.GetInvalidPathChars().Aggregate(befPath,
                (current, badChar) => current.Replace(badChar.ToString(), replaceWith));

            afterPath = Path.GetInvalidFileNameChars().Aggregate(afterPath,
                (current, badChar) => current.Replace(badChar.ToString(), replaceWith));

            // Collapses doubled replacements in a single Replace pass. Two adjacent bad characters
            // end up as one dash, but three end up as two.
            if (!string.IsNullOrWhiteSpace(replaceWith))
            {
                befPath = befPath.Replace(replaceWith + replaceWith, replaceWith);
                afterPath = afterPath.Replace(replaceWith + replaceWith, replaceWith);
            }
            return befPath + afterPath;
        }

        /// <summary>
        /// Reads Channel from HKLM\Software\Dalrotia\SoftwareUpdater in the 32-bit registry view.
        /// Returns true only for the exact, case-sensitive value beta; a missing key, missing value
        /// or error gives false.
        /// </summary>
        public static bool IsBetaVersion()
        {
            try
            {
                object channelValue;
                using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"Software\Dalrotia\SoftwareUpdater"))
                {
                    if (localKey == null)
                        return false;
                    channelValue = localKey.GetValue("Channel");
                    if (channelValue == null)
                        return false;
                }

                return string.Equals(channelValue.ToString(), "beta");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }

        /// <summary>
        /// Reads the same key and value as IsBetaVersion but returns the raw text. A missing key,
        /// missing value or error gives release.
        /// </summary>
        public static string GetDeployChannel()
        {
            try
            {
                object channelValue;
                using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"Software\Dalrotia\SoftwareUpdater"))
                {
                    if (localKey == null)
                        return "release";
                    channelValue = localKey.GetValue("Channel");
                    if (channelValue == null)
                        return "release";
                }

                return channelValue.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return "release";
        }

        /// <summary>
        /// Reads SvcSchedulerDelayTime from the same 32-bit key. Convert.ToInt32 accepts a DWORD or
        /// a numeric string; a missing or unconvertible value gives 0.
        /// </summary>
        public static int GetServiceSchedulerStartDelayTime()
        {
            try
            {
                using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                    .OpenSubKey(@"Software\Dalrotia\SoftwareUpdater"))
                {
                    if (localKey == null)
                        return 0;
                    var delayTimeStr = localKey.GetValue(SwuServiceSchedulerDelayTimeKeyName);
                    if (delayTimeStr != null)
                    {
                        try
                        {
                            return Convert.ToInt32(delayTimeStr);
                        }
                        catch (Exception ex)
                        {
                            Logger.Info(ex);
                        }
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return 0;
        }

        /// <summary>
        /// Always returns true; no registry value is read here.
        /// </summary>
        public static bool GetDisplayAdOption()
        {
            return true;
        }

        /// <summary>
        /// Finds the type that holds the entry assembly's entry point and returns the first
        /// ExtendedVersionInformationAttribute on its assembly. Returns empty when there is no
        /// entry assembly, as when called from unmanaged code, or no such attribute.
        /// </summary>
        public static string GetExtendedVersionInformation()
        {
            Type entryType = null;
            var entryAssembly = Assembly.GetEntryAssembly();
            var extentedInformation = string.Empty;
            if (entryAssembly != null)
            {
                entryType = entryAssembly.EntryPoint.ReflectedType;
            }
            if (entryType != null)
            {
                var attributes = entryType.Module.Assembly.GetCustomAttributes(typeof(ExtendedVersionInformationAttribute), false);
                if (attributes.Length > 0)
                    extentedInformation = ((ExtendedVersionInformationAttribute)attributes[0]).ExtendedVersionInformation;
            }
            return extentedInformation;
        }

        /// <summary>
        /// Copies the values of public, readable, non-indexed source properties onto destination
        /// properties with the same name, the exact same type and a setter. References are assigned
        /// as they are, not cloned. An exception stops the loop and leaves the properties already
        /// copied in place.
        /// </summary>
        public static void CopySameProperties(Object source, Object destination)
        {
            try
            {
                if (source == null || destination == null)
                    return;

                Type destinationType = destination.GetType();
                foreach (PropertyInfo pi in source.GetType().GetProperties())
                {
                    if (pi.CanRead && pi.GetIndexParameters().Length == 0)
                    {
                        PropertyInfo pd = destinationType.GetProperty(pi.Name);
                        if (pd != null && pd.CanWrite && pd.PropertyType == pi.PropertyType)
                            pd.SetValue(destination, pi.GetValue(source, null), null);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Serializes an object to a JSON string
        /// </summary>
        /// <returns>Result </returns>
        public static string SerializeObject<TE>(object obj)
        {
            if (obj == null)
            {
                Logger.Error("SerializeObject<TE>: obj is null!");
                return null;
            }

            try
            {
                // The serializer is built for TE rather than obj's runtime type, so obj must be a
                // TE or one of its known types. The JSON bytes are decoded as UTF-8 text.
                var objDataContractJsonSerialiser = new DataContractJsonSerializer(typeof(TE));
                using (var ms = new MemoryStream())
                {
                    objDataContractJsonSerialiser.WriteObject(ms, obj);
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Deserializes an object from a JSON string
        /// </summary>
        /// <returns>Result object of type object</returns>
        public static object DeserializeObject<TE>(string obj)
        {
            if (string.IsNullOrWhiteSpace(obj))
            {
                Logger.Error("DeserializeObject<TE>: obj is null or empty!");
                return null;
            }

            try
            {
                var objDataContractJsonSerialiser = new DataContractJsonSerializer(typeof(TE));
                // The string reaches the reader as UTF-16 little-endian bytes. The cast to TE
                // turns a mismatched result into an exception, which is logged and gives null.
                using (var ms = new MemoryStream(Encoding.Unicode.GetBytes(obj)))
                {
                    return (TE)objDataContractJsonSerialiser.ReadObject(ms);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Deserializes an object from a JSON string
        /// </summary>
        /// <returns>Result object of type object</returns>
        public static object DeserializeObject(string serializedResult, string typeName)
        {
            if (string.IsNullOrWhiteSpace(serializedResult))
            {
                Logger.Error("DeserializeObject: serializedResult is null or empty!");
                return null;
            }

            if (string.IsNullOrWhiteSpace(typeName))
            {
                Logger.Error("DeserializeObject: typeName is null or empty!");
                return null;
            }

            // Type.GetType finds types outside the calling assembly and mscorlib only from an
            // assembly-qualified name. A name it cannot resolve is logged and gives null.
            var innerType = Type.GetType(typeName);
            if (innerType == null)
            {
                Logger.Error("DeserializeObject: innerType is null!");
                return null;
            }

            try
            {
                var objDataContractJsonSerialiser = new DataContractJsonSerializer(innerType);
                using (var ms = new MemoryStream(Encoding.Unicode.GetBytes(serializedResult)))
                {
                    return (objDataContractJsonSerialiser.ReadObject(ms));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Converts a string into a byte-array
        /// </summary>
        /// <returns>Result byte-array</returns>
        public static byte[] GetBytes(string str)
        {
            if (str == null)
            {
                Logger.Error("GetBytes: str is null!");
                return null;
            }

            try
            {
                // Copies the raw UTF-16 code units, two bytes per char, with no encoding step or
                // BOM. Example: AB becomes 41 00 42 00 on little-endian machines.
                var bytes = new byte[str.Length * sizeof(char)];
                System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
                return bytes;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Converts a byte-array into a string
        /// </summary>
        /// <returns>Result string</returns>
        public static string GetString(byte[] bytes)
        {
            if (bytes == null)
            {
                Logger.Error("GetString: bytes is null!");
                return null;
            }

            try
            {
                // Reverses GetBytes. An odd byte count rounds the char array down, so copying
                // bytes.Length bytes overruns it and throws, which is logged and gives null.
                // Example: 3 bytes give a 1-char array that holds only 2 bytes.
                var chars = new char[bytes.Length / sizeof(char)];
                System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
                return new string(chars);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Returns empty for null or whitespace. It trims only when the text starts with a space,
        /// then strips one matching pair of double or single quotes. Example: "abc" becomes abc,
        /// while "abc' keeps both marks.
        /// </summary>
        public static string RemoveSurroundingQuotes(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
                return string.Empty;

            if (input.StartsWith(" ", StringComparison.CurrentCulture))
            {
                input = input.Trim();
            }

            if ((input.StartsWith(@"""", StringComparison.CurrentCulture) && input.EndsWith(@"""", StringComparison.CurrentCulture)) ||
                (input.StartsWith("'", StringComparison.CurrentCulture) && input.EndsWith("'", StringComparison.CurrentCulture)))
            {
                // input.Length is still the original length here. After the first character is
                // removed, Length - 2 points at the last character.
                input = input.Remove(0, 1).Remove(input.Length - 2, 1);
            }
            return input;
        }

        /// <summary>
        /// Tries three sources in order and stops at the first that yields an image. The first is
        /// BinaryFileManager.ExtractIconFromFile, then the shell's associated icon converted by
        /// ImageConverter, then ImageConverter on the path itself when it contains .ico. Each
        /// failure is logged at Info level and the next step runs. Returns null if every step fails
        /// or the path is empty.
        /// </summary>
        public static System.Drawing.Image GetImageSourceFromPath(string filepath)
        {
            System.Drawing.Image icon = null;
            try
            {
                var converter = new ImageConverter();
                var iconpath = ExtractFullPath(filepath);
                if (!string.IsNullOrEmpty(iconpath))
                {
                    try
                    {
                        icon = BinaryFileManager.ExtractIconFromFile(iconpath, true);
                    }
                    catch (Exception ex)
                    {
                        Logger.Info(ex);
                    }
                }
                try
                {
                    if (icon == null)
                    {
                        if (!string.IsNullOrEmpty(iconpath))
                        {
                            icon = (System.Drawing.Image)converter.ConvertFrom(
                                System.Drawing.Icon.ExtractAssociatedIcon(iconpath));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Info(ex);
                }
                try
                {
                    if (icon == null)
                    {
                        if (!string.IsNullOrEmpty(iconpath))
                        {
                            if (iconpath.Contains(".ico"))
                            {
                                icon = (System.Drawing.Image)converter.ConvertFrom(iconpath);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Info(ex);
                }
            }
            catch (Exception ex)
            {
                Logger.Info(ex);
            }
            return icon;
        }

        /// <summary>
        /// Turns a DisplayIcon-style value into a file path by removing surrounding quotes and
        /// cutting at the first comma. Example: C:\App\app.exe,0 gives C:\App\app.exe. A comma at
        /// index 0 is not treated as a cut point, so that string is kept whole.
        /// </summary>
        public static string ExtractFullPath(string displayIcon)
        {
            if (string.IsNullOrEmpty(displayIcon))
                return string.Empty;
            displayIcon = RemoveSurroundingQuotes(displayIcon);
            string iconpath;
            var index = displayIcon.IndexOf(",", StringComparison.Ordinal);
            if (index > 0)
            {
                iconpath = displayIcon.Substring(0, index);
            }
            else
            {
                iconpath = displayIcon;
            }
            return iconpath;
        }

        /// <summary>
        /// Saves the image as PNG and returns the bytes as Base64, which ByteArrayStringToImage
        /// reverses. A null image gives null.
        /// </summary>
        public static string ImageToByteArrayString(System.Drawing.Image img)
        {
            try
            {
                if (img != null)
                {
                    var ms = new MemoryStream();
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return null;
        }

        public static System.Drawing.Image ByteArrayStringToImage(string imgString)
        {
            try
            {
                // The MemoryStream is left open because GDI+ reads from the stream for as long as
                // the image lives.
                if (imgString != null)
                    return System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(imgString)));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return null;
        }


        /// <summary>
        /// Reads a shell detail column for a file through late-bound Shell.Application. NameSpace
        /// opens the file's folder, the loop finds the column whose header text equals
        /// propertyName, and GetDetailsOf reads that column for the file's item. Returns empty for
        /// blank input, a folder that cannot be opened, a missing item or an error.
        /// </summary>
        public static string GetExtendedProperty(string filePath, string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || string.IsNullOrWhiteSpace(filePath))
                return string.Empty;
            var dir = Path.GetDirectoryName(filePath);
            var file = Path.GetFileName(filePath);
            Shell32.Folder folder = null;
            try
            {
                Type shellAppType = Type.GetTypeFromProgID("Shell.Application");
                Object shell = Activator.CreateInstance(shellAppType);
                // requires assembly reference to Microsoft Shell Controls And Automation
                folder = (Shell32.Folder)shellAppType.InvokeMember("NameSpace",
                BindingFlags.InvokeMethod, null, shell, new object[] { dir });
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.Message);
            }
            if (folder != null)
            {
                try
                {
                    var index = -1;
                    // The header search stops at the first exact match. If none matches, index
                    // stays -1 and is passed on unchanged.
                    for (int i = 0; i < 32767; i++)
                    {
                        if (folder.GetDetailsOf(null, i) == propertyName)
                        {
                            index = i;
                            break;
                        }
                    }
                    var folderItem = folder.Items().Item(file);
                    if (folderItem != null)
                        return folder.GetDetailsOf(folderItem, index);
                }
                catch (Exception ex)
                {
                    Logger.Debug(ex);
                }
            }
            return string.Empty;
        }

        // Compress a string and return a GZip compressed, Base64 encoded string
        public static string CompressString(string text)
        {
            // The output is a 4-byte length prefix followed by the GZip data, all Base64 encoded.
            // The prefix holds the UTF-8 byte count of text, not the compressed size. Example: abc
            // gives a prefix of 3, stored as 03 00 00 00 on little-endian machines.
            byte[] buffer = UTF8Encoding.UTF8.GetBytes(text);
            var memoryStream = new MemoryStream();
            // leaveOpen is true so memoryStream survives when gZipStream is disposed. Disposing
            // gZipStream writes the final compressed block and footer, so it must happen before
            // the bytes are read back.
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
            {
                gZipStream.Write(buffer, 0, buffer.Length);
            }

            memoryStream.Position = 0;

            var compressedData = new byte[memoryStream.Length];
            memoryStream.Read(compressedData, 0, compressedData.Length);

            var gZipBuffer = new byte[compressedData.Length + 4];
            System.Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
            System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
            return Convert.ToBase64String(gZipBuffer);
        }

        // Decompress a string and return a GZip decompressed string
        public static string DecompressString(string compressedText)
        {
            byte[] gZipBuffer = Convert.FromBase64String(compressedText);
            using (var memoryStream = new MemoryStream())
            {
                // The prefix written by CompressString sizes the output buffer, and the rest of
                // gZipBuffer is the GZip data.
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                // The buffer is sized from the stored length prefix. Read is repeated until it is
                // full or the stream ends, and any part left unread stays zero bytes.
                var buffer = new byte[dataLength];

                // Rewinds to the start of the GZip data, because Write left the position at its
                // end.
                memoryStream.Position = 0;
                using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    int totalRead = 0;
                    int read;
                    while (totalRead < buffer.Length &&
                           (read = gZipStream.Read(buffer, totalRead, buffer.Length - totalRead)) > 0)
                        totalRead += read;
                }
                return UTF8Encoding.UTF8.GetString(buffer);
            }
        }
    }
}
