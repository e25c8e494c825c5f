using System.Linq;

namespace MELRERO.Common.Lib
{
    /// <summary>
    /// Codes of the languages in the order of MELRERO.Core.Lib.Languages.List, which the language lists show:
    /// ASRCode for the recognizer ("pt_BR"), TTSCode for speech and translation ("pt"; Chinese "zh-CN").
    /// </summary>
    public static class LanguageCode
    {
        public static readonly string[] ASRCode = MELRERO.Core.Lib.Languages.List.Select(l => l.Name).ToArray();

        public static readonly string[] TTSCode = ASRCode.Select(ToTranslateCode).ToArray();

        private static string ToTranslateCode(string asrCode)
        {
            string language = asrCode.Split('_')[0];
            return language == "zh" || language == "cn" ? "zh-CN" : language;
        }
    }
}
