/*
 * Declares the user-scoped settings store: one shared instance exposing a string-keyed dictionary
 * of GridSettings and a holder for an app-level flag, both saved with binary serialization.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;


namespace SYVIRIO.Views
{
    [Serializable()]
    internal sealed class MyAppSettings
    {
        public bool ShowByVendor;
    }

    internal sealed class DataGridExtSetting :
        ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance for thread-safe access, and Default hands out only this
        /// one wrapper.
        /// </summary>
        static readonly DataGridExtSetting _defaultInstance =
            ((DataGridExtSetting) (Synchronized(new DataGridExtSetting())));


        public static DataGridExtSetting Default
        {
            get { return _defaultInstance; }
        }

        [UserScopedSetting()]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        [DefaultSettingValue("")]
        public Dictionary<string, GridSettings> SavedGridSettings
        {
            // The as cast yields null instead of throwing when the stored value is missing or of
            // another type, so callers must check for null.
            get { return this["SavedGridSettings"] as Dictionary<string, GridSettings>; }
        }

        [UserScopedSetting()]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        [DefaultSettingValue("")]
        public MyAppSettings SavedAppSettings
        {
            get { return this["SavedAppSettings"] as MyAppSettings; }
        }
    }
}
