using System;
using System.IO;
using MELRERO.Common.Lib;
using MELRERO.Common.Models;

namespace MELRERO.Core.Lib
{
    /// <summary>
    /// The user's store of histories and settings files, one file per user and kind. The cloud store of the
    /// screens can't be had here: <see cref="Folder"/> holds the store's files instead.
    /// </summary>
    public static class Storage
    {
        public static string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ST.Core", "Storage");

        public static DictationHistoryCollection LoadDictationRecords()
        {
            return Load<DictationHistoryCollection>(GlobalSettings.UserId + "_DictationHistory.xml");
        }

        public static void SaveDictationRecords(DictationHistoryCollection dictations)
        {
            Save(GlobalSettings.UserId + "_DictationHistory.xml", dictations);
        }

        public static TranslationHistoryCollection LoadTranslationHistory()
        {
            return Load<TranslationHistoryCollection>(GlobalSettings.UserId + "_TranslationHistory.xml");
        }

        public static void SaveTranslationHistory(TranslationHistoryCollection conversations)
        {
            Save(GlobalSettings.UserId + "_TranslationHistory.xml", conversations);
        }

        /// <summary>
        /// Stores the local file <paramref name="path"/> as the user's file <paramref name="name"/>.
        /// </summary>
        public static void SaveDictationAutoSetting(string userId, string name, string path)
        {
            Upload(name, path);
        }

        /// <summary>
        /// Brings the user's stored dictation settings into the working directory, where the screen reads them.
        /// </summary>
        public static void LoadDictationAutoSettings()
        {
            Download(GlobalSettings.UserId + "_DictationAutoSettings.json");
        }

        public static void SaveTranslationAutoSettings(string userId, string name, string path)
        {
            Upload(name, path);
        }

        public static void LoadTranslationAutoSettings()
        {
            Download(GlobalSettings.UserId + "_TranslationAutoSettings.json");
        }

        public static void UploadTranslationPairs(string userId, string name, string path)
        {
            Upload(name, path);
        }

        private static T Load<T>(string name) where T : new()
        {
            string file = Path.Combine(Folder, name);
            return File.Exists(file) ? ObjectSerializer<T>.FromXml(File.ReadAllText(file)) : new T();
        }

        private static void Save<T>(string name, T value)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, name), ObjectSerializer<T>.ToXml(value));
        }

        private static void Upload(string name, string path)
        {
            Directory.CreateDirectory(Folder);
            File.Copy(path, Path.Combine(Folder, name), true);
        }

        private static void Download(string name)
        {
            string file = Path.Combine(Folder, name);
            if (File.Exists(file))
                File.Copy(file, Path.Combine(Directory.GetCurrentDirectory(), name), true);
        }
    }
}
