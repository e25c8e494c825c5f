/*
 * Stores the settings in one JSON file with no in-memory copy. Every getter rereads and
 * deserializes the whole file, and every setter rereads it, changes one key and writes the full
 * dictionary back. The lock only orders access within this process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;

namespace MELRERO.Common.Lib
{
    /// <summary>
    /// The user's settings that outlive the program: chosen languages, the dictation file counter, purchase and
    /// trial marks. Kept as JSON in the local application data folder; <see cref="FilePath"/> may point elsewhere.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Reads and writes that follow a change to this field use the new path.
        /// </summary>
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ST.Core", "settings.json");

        /// <summary>
        /// Returns -1 while the key has never been written. The counters and marks below default to
        /// 0 instead.
        /// </summary>
        public static int DefaultLang { get { return Get("DefaultLang", -1); } set { Set("DefaultLang", value); } }
        public static int PrimaryLang { get { return Get("PrimaryLang", -1); } set { Set("PrimaryLang", value); } }
        public static int SecondaryLang { get { return Get("SecondaryLang", -1); } set { Set("SecondaryLang", value); } }
        public static int dictfilenumber { get { return Get("dictfilenumber", 0); } set { Set("dictfilenumber", value); } }
        public static int AppPurchased { get { return Get("AppPurchased", 0); } set { Set("AppPurchased", value); } }
        public static int RemoteMicPurchased { get { return Get("RemoteMicPurchased", 0); } set { Set("RemoteMicPurchased", value); } }
        public static int InterPrephonePurchased { get { return Get("InterPrephonePurchased", 0); } set { Set("InterPrephonePurchased", value); } }
        public static int InterPrephoneTrial { get { return Get("InterPrephoneTrial", 0); } set { Set("InterPrephoneTrial", value); } }
        public static int TrialCounter { get { return Get("TrialCounter", 0); } set { Set("TrialCounter", value); } }
        /// <summary>
        /// The serializer returns dates in UTC, so the getter converts them to local time.
        /// </summary>
        public static DateTime TrialPrevDate { get { return Get("TrialPrevDate", DateTime.MinValue).ToLocalTime(); } set { Set("TrialPrevDate", value); } }
        public static string date { get { return Get<string>("date", null); } set { Set("date", value); } }

        private static readonly object sync = new object();

        private static T Get<T>(string key, T defaultValue)
        {
            lock (sync)
            {
                object value;
                // ConvertToType turns the deserialized value, such as a JSON number, into T. A
                // missing key returns defaultValue.
                return Load().TryGetValue(key, out value) ? new JavaScriptSerializer().ConvertToType<T>(value) : defaultValue;
            }
        }

        private static void Set(string key, object value)
        {
            lock (sync)
            {
                var values = Load();
                values[key] = value;
                // Only a write creates the folder. Reads handle a missing file in Load instead.
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                // Writing the whole dictionary from Load keeps every other key as it was.
                File.WriteAllText(FilePath, new JavaScriptSerializer().Serialize(values));
            }
        }

        private static Dictionary<string, object> Load()
        {
            // With no file, every getter returns its default. A file that is not valid JSON makes
            // Deserialize throw in both getters and setters.
            return File.Exists(FilePath)
                ? new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(File.ReadAllText(FilePath))
                : new Dictionary<string, object>();
        }
    }
}
