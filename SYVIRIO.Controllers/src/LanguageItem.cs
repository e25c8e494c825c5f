namespace SYVIRIO.Controllers
{
    /// <summary>
    /// A row of the settings dialog's languages grid: a language the update server offers, whether
    /// the server downloads updates in it, and whether the console shows it; the update editor's
    /// language list shows it by name.
    /// </summary>
    public sealed class LanguageItem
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
