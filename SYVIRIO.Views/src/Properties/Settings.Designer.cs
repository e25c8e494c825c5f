using System.CodeDom.Compiler;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace SYVIRIO.Views.Properties
{
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DebuggerNonUserCode]
        public StringCollection RecentSearchListMain
        {
            get { return (StringCollection)this["RecentSearchListMain"]; }
            set { this["RecentSearchListMain"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        public StringCollection RecentSearchListPublished
        {
            get { return (StringCollection)this["RecentSearchListPublished"]; }
            set { this["RecentSearchListPublished"] = value; }
        }
    }
}
