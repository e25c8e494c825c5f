namespace SYVIRIO.Forms
{
    /// <summary>A language as the settings page and the update editor list it: its code, its name, whether the update server offers it and whether it is shown.</summary>
    internal sealed class LanguageItem
    {
        public LanguageItem(string languageCode, string language, bool wsusEnabled, bool show)
        {
            LanguageCode = languageCode;
            Language = language;
            WsusEnabled = wsusEnabled;
            Show = show;
        }

        public string LanguageCode { get; }
        public string Language { get; }
        public bool WsusEnabled { get; }
        public bool Show { get; set; }

        public override string ToString() => Language;
    }
}
