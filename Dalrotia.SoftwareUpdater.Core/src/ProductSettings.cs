/*
 * Keeps the updater's user settings in SwuConfig.json inside an application folder.
 * ProductSettingsEntity is the data-contract shape of that file. ProductSettings builds defaults,
 * overlays any saved file and then applies the chosen culture process-wide. Each Save method first
 * reads the file again into Setting, changes one field and writes the whole entity back, so values
 * saved by another instance or process are carried over rather than lost. File errors are caught
 * and either logged or reported as false.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Microsoft.Win32;

namespace Dalrotia.SoftwareUpdater.Core
{
    [DataContract]
    public class ProductSettingsEntity
    {
        [DataContract]
        public class AutoUpdateSettings
        {
            private ProductAutoUpdateMode mode;
            [DataMember(IsRequired = true, Order = 0)]
            public ProductAutoUpdateMode Mode
            {
                get { return mode; }
                // Checked on every set, including during deserialization, so an undefined number
                // such as 5 throws InvalidDataContractException, and the callers' catch blocks
                // then ignore the whole saved file.
                set
                {
                    if (!Enum.IsDefined(typeof(ProductAutoUpdateMode), (int)value))
                        throw new InvalidDataContractException();
                    mode = value;
                }
            }

            /// <summary>
            /// Comma-separated program ids; see GetAutoUpdateIdList for how they are split.
            /// </summary>
            [DataMember(Order = 1)]
            public string ListOfProgramIds { get; set; }
        }

        /// <summary>
        /// Used by GetDefaultSettings, so every fresh settings object updates all programs.
        /// </summary>
        public static ProductAutoUpdateMode DefaultUpdateMode
        {
            get { return ProductAutoUpdateMode.All; }
        }

        [DataMember]
        public string CultureInfoName { get; set; }

        [DataMember]
        [DefaultValue(true)]
        public bool ChromeBrowser { get; set; }

        [DataMember]
        public int TimeStampUiOpened { get; set; }

        [DataMember]
        [DefaultValue("0")]
        public string MixPanelTracking { get; set; }

        [DataMember]
        public AutoUpdateSettings AutoUpdate { get; set; }

        [DataMember]
        public FeedbackStateMode FeedbackState { get; set; }

        [DataMember]
        public NewVersionDisplayInfoMode NewVersionDisplayInfo { get; set; }


        [DataMember]
        public NewVersionDisplayInfoMode MajorUpgradeNotification { get; set; }

        [DataMember]
        public int HeartBeatNotice { get; set; }

        [DataMember]
        [DefaultValue(0)]
        public int QuameniaPingsPerDay { get; set; }

        [DataMember]
        [DefaultValue("")]
        public string QuameniaToday { get; set; }

        public enum ProductAutoUpdateMode
        {
            None = 0,
            All = 1,
            Selection = 2
        }

        public enum FeedbackStateMode
        {
            Initial = 0,
            Pending = 1,
            Done = 2
        }

        public enum NewVersionDisplayInfoMode
        {
            Initial = 0,
            Display = 1,
            Done = 2
        }

        /// <summary>
        /// Called before any member is read, so a file without ChromeBrowser yields true rather
        /// than false; a value present in the file still overwrites it.
        /// </summary>
        [OnDeserializing()]
        void OnDeserialized(StreamingContext context)
        {
            ChromeBrowser = true;
        }

    }

    public class ProductSettings
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Instance is created on first access and then shared; the public constructor still allows
        /// separate instances bound to other folders.
        /// </summary>
        private static readonly Lazy<ProductSettings> Lazy = new Lazy<ProductSettings>(() => new ProductSettings());

        internal readonly string ApplicationFolder;

        internal readonly string ConfigFileName = "SwuConfig.json";

        public ProductSettings(string appFolder = null)
        {
            // Null selects the product's app-data path.
            ApplicationFolder = appFolder ?? ProductInfo.FullAppDataPath;
            Initialize();
        }

        public static ProductSettings Instance
        {
            get { return Lazy.Value; }
        }

        public ProductSettingsEntity Setting { get; set; }

        internal ProductSettingsEntity.ProductAutoUpdateMode GetAutoUpdateMode()
        {
            // The defaults set AutoUpdate and only a non-null saved value replaces it, so it is
            // present after Initialize.
            return Setting.AutoUpdate.Mode;
        }

        internal string[] GetAutoUpdateIdList()
        {
            // Split on commas without trimming: "a, b" yields "a" and " b", and "a,,b" keeps an
            // empty entry. A blank or null list gives null, not an empty array.
            if (!string.IsNullOrWhiteSpace(Setting.AutoUpdate.ListOfProgramIds))
            {
                return Setting.AutoUpdate.ListOfProgramIds.Split(',');
            }
            else
            {
                return null;
            }
        }

        internal ProductSettingsEntity.FeedbackStateMode GetFeedbackState()
        {
            return Setting.FeedbackState;
        }

        internal ProductSettingsEntity.NewVersionDisplayInfoMode GetNewVersionDisplayInfoState()
        {
            return Setting.NewVersionDisplayInfo;
        }

        internal ProductSettingsEntity.NewVersionDisplayInfoMode GetMajorUpgradeNotificationState()
        {
            return Setting.MajorUpgradeNotification;
        }

        internal string GetSettingsFilePath()
        {
            return Path.Combine(ApplicationFolder, ConfigFileName);
        }


        /// <summary>
        /// Overlays the file on the current Setting. With no file the in-memory values stay, and
        /// read or parse errors are logged and ignored.
        /// </summary>
        internal void UpdateToLastSavedSettings()
        {
            try
            {
                var settingsFilePath = GetSettingsFilePath();
                if (File.Exists(settingsFilePath))
                {
                    var obj = (ProductSettingsEntity)Helper.DeserializeObject<ProductSettingsEntity>(File.ReadAllText(settingsFilePath));
                    ApplySavedSetting(obj);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Null leaves Setting untouched. A blank culture name keeps the current one and a null
        /// AutoUpdate keeps the current block; every other field is overwritten as saved, including
        /// nulls.
        /// </summary>
        internal void ApplySavedSetting(ProductSettingsEntity savedSettings)
        {
            if (savedSettings != null)
            {
                if (!string.IsNullOrWhiteSpace(savedSettings.CultureInfoName))
                {
                    Setting.CultureInfoName = savedSettings.CultureInfoName;
                }

                Setting.ChromeBrowser = savedSettings.ChromeBrowser;

                Setting.TimeStampUiOpened = savedSettings.TimeStampUiOpened;
                Setting.MixPanelTracking = savedSettings.MixPanelTracking;
                Setting.QuameniaPingsPerDay = savedSettings.QuameniaPingsPerDay;
                Setting.QuameniaToday = savedSettings.QuameniaToday;
                if (savedSettings.AutoUpdate != null)
                {
                    Setting.AutoUpdate = savedSettings.AutoUpdate;
                    Setting.AutoUpdate.ListOfProgramIds = savedSettings.AutoUpdate.ListOfProgramIds;
                    Setting.AutoUpdate.Mode = savedSettings.AutoUpdate.Mode;
                }
                Setting.HeartBeatNotice = savedSettings.HeartBeatNotice;
                Setting.FeedbackState = savedSettings.FeedbackState;
                Setting.NewVersionDisplayInfo = savedSettings.NewVersionDisplayInfo;
                Setting.MajorUpgradeNotification = savedSettings.MajorUpgradeNotification;
            }
        }

        /// <summary>
        /// Order matters: defaults first, then the saved file, then the culture, so a missing or
        /// unreadable file still leaves a complete Setting.
        /// </summary>
        internal void Initialize() 
        {
            Setting = GetDefaultSettings();
            ProductSettingsEntity obj = null;
            try
            {
                var fname = GetSettingsFilePath();

                if (File.Exists(fname))
                {
                    obj = (ProductSettingsEntity)Helper.DeserializeObject<ProductSettingsEntity>(File.ReadAllText(fname));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // Called even when reading failed; with null it changes nothing and the defaults
            // stand.
            ApplySavedSetting(obj);

            try
            {
                // Sets the default culture for threads in the app domain that have no culture set
                // explicitly, so it affects more than this object. An unknown name throws and
                // falls back to en-US, and a user-defined custom culture is also replaced by
                // en-US.
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(Setting.CultureInfoName);
                if (CultureInfo.DefaultThreadCurrentCulture.CultureTypes.HasFlag(CultureTypes.UserCustomCulture))
                {
                    CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
                }
            }
            catch (Exception)
            {
                //Wrong culture info - use en-US as default
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
            }
        }

        /// <summary>
        /// QuameniaToday is today's date as dd.MM.yyyy with invariant formatting, and the culture
        /// comes from the launcher config.
        /// </summary>
        internal ProductSettingsEntity GetDefaultSettings()
        {
            var setting = new ProductSettingsEntity
            {
                FeedbackState = ProductSettingsEntity.FeedbackStateMode.Initial,
                NewVersionDisplayInfo = ProductSettingsEntity.NewVersionDisplayInfoMode.Initial,
                MajorUpgradeNotification = ProductSettingsEntity.NewVersionDisplayInfoMode.Initial,
                CultureInfoName = GetLanguageOfLauncher(),

                ChromeBrowser = true,
                MixPanelTracking = "1",
                QuameniaPingsPerDay = 0,
                QuameniaToday = DateTime.Today.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture),
                AutoUpdate = new ProductSettingsEntity.AutoUpdateSettings
                {
                    Mode = ProductSettingsEntity.DefaultUpdateMode,
                    ListOfProgramIds = string.Empty
                }
            };
            return setting;
        }

        /// <summary>
        /// Scans the launcher config line by line for the LanguageName entry and maps its language
        /// to one supported culture. Example: value="fr-CA" reads fr-CA, which starts with fr and
        /// yields fr-FR. Languages outside the list, such as ko-KR, leave the result null, so it
        /// ends as en-US.
        /// </summary>
        internal string GetLanguageOfLauncher()
        {
            string defaultLang = null;
            try
            {
                var launcherCfg = GetLauncherCfgPath();
                if (File.Exists(launcherCfg))
                {
                    var lines = File.ReadAllLines(launcherCfg);
                    foreach (var line in lines)
                    {
                        if (line.Contains("key=\"LanguageName\""))
                        {
                            // Adding 7 skips the six characters of value= plus the opening quote,
                            // so startIndex points at the first letter of the name.
                            var startIndex = line.IndexOf("value=", StringComparison.Ordinal) + 7;
                            var endIndex = line.IndexOf("\"", startIndex, StringComparison.Ordinal);
                            var culture = new CultureInfo(line.Substring(startIndex, endIndex - startIndex));
                            // The tests are independent and a later match overrides an earlier
                            // one; if several lines carry the key, the last one decides.
                            if (culture.Name.StartsWith("de"))
                            {
                                defaultLang = "de-DE";
                            }
                            if (culture.Name.StartsWith("en"))
                            {
                                defaultLang = "en-US";
                            }
                            if (culture.Name.StartsWith("es"))
                            {
                                defaultLang = "es-ES";
                            }
                            if (culture.Name.StartsWith("fr"))
                            {
                                defaultLang = "fr-FR";
                            }
                            if (culture.Name.StartsWith("it"))
                            {
                                defaultLang = "it-IT";
                            }
                            if (culture.Name.StartsWith("ja"))
                            {
                                defaultLang = "ja-JP";
                            }
                            if (culture.Name.StartsWith("nl"))
                            {
                                defaultLang = "nl-NL";
                            }
                            if (culture.Name.StartsWith("pl"))
                            {
                                defaultLang = "pl-PL";
                            }
                            if (culture.Name.StartsWith("pt"))
                            {
                                defaultLang = "pt-BR";
                            }
                            if (culture.Name.StartsWith("ru"))
                            {
                                defaultLang = "ru-RU";
                            }
                            if (culture.Name.StartsWith("tr"))
                            {
                                defaultLang = "tr-TR";
                            }
                            // Chinese matches only by the full names zh-CN and zh-TW; other
                            // Chinese names fall through to en-US.
                            if (culture.Name.StartsWith("zh-CN"))
                            {
                                defaultLang = "zh-CN";
                            }
                            if (culture.Name.StartsWith("zh-TW"))
                            {
                                defaultLang = "zh-TW";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error stops the scan and keeps any language found before it; otherwise en-US
                // is used.
                Logger.Error(ex);
            }
            return defaultLang ?? "en-US";
        }

        /// <summary>
        /// Fixed location under the 32-bit Program Files folder.
        /// </summary>
        internal string GetLauncherCfgPath()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                @"Dalrotia\Launcher\OESettings.config");
        }


        /// <summary>
        /// True only when a file existed and was deleted; a missing file or a failed delete gives
        /// false, the latter without logging.
        /// </summary>
        internal bool RemoveConfigFile()
        {
            var fname = GetSettingsFilePath();
            if (File.Exists(fname))
            {
                try
                {
                    File.Delete(fname);
                    return true;
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        internal bool ResetToDefault()
        {
            // Initialize runs only after a successful delete, so with no file on disk the
            // in-memory Setting is not reset and false is returned.
            var success = RemoveConfigFile();
            if (success)
            {
                Initialize();
            }
            return success;
        }

        /// <summary>
        /// Works like the other Save methods: read from disk again, change one field, write
        /// everything back; false means nothing was written.
        /// </summary>
        internal bool SaveFeedbackState(ProductSettingsEntity.FeedbackStateMode mode)
        {
            try
            {
                UpdateToLastSavedSettings();
                Setting.FeedbackState = mode;
                return SaveCurrentSetting();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }
        internal bool SaveNewVersionDisplayInfoState(ProductSettingsEntity.NewVersionDisplayInfoMode mode)
        {
            try
            {
                UpdateToLastSavedSettings();
                Setting.NewVersionDisplayInfo = mode;
                return SaveCurrentSetting();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }

        internal bool SaveMajorUpgradeNotificationState(ProductSettingsEntity.NewVersionDisplayInfoMode mode)
        {
            try
            {
                UpdateToLastSavedSettings();
                Setting.MajorUpgradeNotification = mode;
                return SaveCurrentSetting();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }

        public bool SaveQuameniaToday(string quameniaToday)
        {
            try
            {
                UpdateToLastSavedSettings();
                Setting.QuameniaToday = quameniaToday;
                return SaveCurrentSetting();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }

        public bool SaveQuameniaPingsPerDay(int quameniaPingsPerDay)
        {
            try
            {
                UpdateToLastSavedSettings();
                Setting.QuameniaPingsPerDay = quameniaPingsPerDay;
                return SaveCurrentSetting();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }

        internal bool SaveBrowserSetting(bool usingChrom)
        {
            try
            {
                UpdateToLastSavedSettings();
                Setting.ChromeBrowser = usingChrom;
                return SaveCurrentSetting();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }

        internal bool SaveAutoUpdateSetting(ProductSettingsEntity.ProductAutoUpdateMode mode, string ids)
        {
            try
            {
                UpdateToLastSavedSettings();
                // Recreated if a saved file had no AutoUpdate block; an undefined mode throws in
                // the setter and ends in false.
                if (Setting.AutoUpdate == null) Setting.AutoUpdate = new ProductSettingsEntity.AutoUpdateSettings();
                Setting.AutoUpdate.Mode = mode;
                // Null ids keep the current list, while an empty string clears it.
                if (ids != null)
                    Setting.AutoUpdate.ListOfProgramIds =ids;
                return SaveCurrentSetting();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }

        internal bool SaveCultureSetting(string cultureInfoName)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(cultureInfoName))
                {
                    return false;
                }
                // Only five-character names with a hyphen in the middle pass, e.g. de-DE; de or
                // zh-Hant are refused.
                if (cultureInfoName.Length != 5 || cultureInfoName[2] != '-')
                {
                    return false;
                }
                // Applied before saving: an unknown name throws here and nothing is stored, but a
                // later write failure leaves the new culture active while the file keeps the old
                // one.
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(cultureInfoName);

                UpdateToLastSavedSettings();
                Setting.CultureInfoName = cultureInfoName;
                return SaveCurrentSetting();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }

        internal void SaveHeartBeatTimeStamp()
        {
            try
            {
                UpdateToLastSavedSettings();
                // Stores only the day of the year, 1 to 366, so the year is lost and the same day
                // a year later compares equal.
                Setting.HeartBeatNotice = DateTime.Now.DayOfYear;
                SaveCurrentSetting();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        internal void SaveUiOpenedTimeStamp()
        {
            try
            {
                UpdateToLastSavedSettings();
                // Uses the same day-of-year encoding as the heartbeat stamp.
                Setting.TimeStampUiOpened = DateTime.Now.DayOfYear;
                SaveCurrentSetting();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        internal int GetUiOpenedTimeStamp()
        {
            return Setting.TimeStampUiOpened;
        }

        /// <summary>
        /// Serializes first, then writes only if ApplicationFolder already exists. The folder is
        /// never created here, so a missing folder gives false with nothing logged.
        /// </summary>
        private bool SaveCurrentSetting()
        {
            try
            {
                var json = Helper.SerializeObject<ProductSettingsEntity>(Setting);
                if (Directory.Exists(ApplicationFolder))
                {
                    File.WriteAllText(GetSettingsFilePath(), json);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }
    }
}
