/*
 * Builds a fixed in-memory catalog of selectable languages. Each entry pairs a display name and an
 * image asset path with an underscore-style recognition locale and a translation code. The list is
 * filled once per Languages instance, so every new instance gets its own copy that can be edited
 * independently. Recognition codes differ for every entry, but translation codes repeat: the three
 * English variants share en, the three Spanish ones es, the two French and two Portuguese ones fr
 * and pt, and three Chinese entries zh-CN. A translation code therefore cannot identify a single
 * entry.
 */
using System.Collections.Generic;

namespace MELRERO.Core.Common
{
    public class Languages
    {
        /// <summary>
        /// Entries in display order; the list is public and settable, so callers may replace or
        /// reorder it after construction.
        /// </summary>
        public List<Language> Items { get; set; }

        public Languages()
        {
            // Image paths are app-relative and mostly mirror the display name, spaces and
            // parentheses included, so each path must match an asset file name exactly rather than
            // be derived from Name.
            this.Items = new List<Language>
            {
                new Language(){Name="Arabic",Image="/Assets/Languages/Arabic.jpg",AsrCode="ar_SA",Translatecode="ar"},
                new Language(){Name="Chinese ASR",Image="/Assets/Languages/Chinese ASR.jpg",AsrCode="cn_MA",Translatecode="zh-CN"},
                new Language(){Name="Chinese CAN ASR",Image="/Assets/Languages/Chinese CAN ASR.jpg",AsrCode="zh_HK",Translatecode="zh-CN"},
                new Language(){Name="Czech",Image="/Assets/Languages/Czech.jpg",AsrCode="cs_CZ",Translatecode="cs"},
                new Language(){Name="Danish ASR",Image="/Assets/Languages/Danish ASR.jpg",AsrCode="da_DK",Translatecode="da"},
                new Language(){Name="Dutch ASR",Image="/Assets/Languages/Dutch ASR.jpg",AsrCode="nl_NL",Translatecode="nl"},
                new Language(){Name="English ASR",Image="/Assets/Languages/English ASR.jpg",AsrCode="en_US",Translatecode="en"},
                new Language(){Name="English(AUS)ASR",Image="/Assets/Languages/English(AUS)ASR.jpg",AsrCode="en_AU",Translatecode="en"},
                new Language(){Name="Finnish",Image="/Assets/Languages/Finnish.jpg",AsrCode="fi_FI",Translatecode="fi"},
                new Language(){Name="French CA ASR",Image="/Assets/Languages/French CA ASR.jpg",AsrCode="fr_CA",Translatecode="fr"},
                new Language(){Name="French EU ASR",Image="/Assets/Languages/French EU ASR.jpg",AsrCode="fr_FR",Translatecode="fr"},
                new Language(){Name="German ASR",Image="/Assets/Languages/German ASR.jpg",AsrCode="de_DE",Translatecode="de"},
                new Language(){Name="Greek",Image="/Assets/Languages/Greek.jpg",AsrCode="el_GR",Translatecode="el"},
                new Language(){Name="Hungarian",Image="/Assets/Languages/Hungarian.jpg",AsrCode="hu_HU",Translatecode="hu"},
                new Language(){Name="Italian ASR",Image="/Assets/Languages/Italian ASR.jpg",AsrCode="it_IT",Translatecode="it"},
                new Language(){Name="Japanese ASR",Image="/Assets/Languages/Japanese ASR.jpg",AsrCode="ja_JP",Translatecode="ja"},
                new Language(){Name="Korean ASR",Image="/Assets/Languages/Korean ASR.jpg",AsrCode="ko_KR",Translatecode="ko"},
                new Language(){Name="Norwegian ASR",Image="/Assets/Languages/Norwegian.jpg",AsrCode="no_NO",Translatecode="no"},
                new Language(){Name="Polish ASR",Image="/Assets/Languages/Polish ASR.jpg",AsrCode="pl_PL",Translatecode="pl"},
                new Language(){Name="Portuguese(BR) ASR",Image="/Assets/Languages/Portuguese(BR) ASR.jpg",AsrCode="pt_BR",Translatecode="pt"},
                new Language(){Name="Portuguese(EU) ASR",Image="/Assets/Languages/Portuguese(EU) ASR.jpg",AsrCode="pt_PT",Translatecode="pt"},
                new Language(){Name="Russian ASR",Image="/Assets/Languages/Russian ASR.jpg",AsrCode="ru_RU",Translatecode="ru"},
                new Language(){Name="Spanish EU ASR",Image="/Assets/Languages/Spanish EU ASR.jpg",AsrCode="es_ES",Translatecode="es"},
                new Language(){Name="Spanish MEX ASR",Image="/Assets/Languages/Spanish MEX ASR.jpg",AsrCode="es_MX",Translatecode="es"},
                new Language(){Name="Spanish US ASR",Image="/Assets/Languages/Spanish US ASR.jpg",AsrCode="es_US",Translatecode="es"},
                new Language(){Name="Swedish ASR",Image="/Assets/Languages/Swedish ASR.jpg",AsrCode="sv_SE",Translatecode="sv"},
                new Language(){Name="Taiwanese ASR",Image="/Assets/Languages/Taiwanese ASR.jpg",AsrCode="zh_TW",Translatecode="zh-CN"},
                new Language(){Name="Turkish",Image="/Assets/Languages/turkish.jpg",AsrCode="tr_TR",Translatecode="tr"},
                new Language(){Name="UK English ASR",Image="/Assets/Languages/UKEnglishASR.jpg",AsrCode="en_GB",Translatecode="en"}
            };
        }
    }

    /// <summary>
    /// One catalog entry: a plain settable bag with no validation, so any field may be null when it
    /// is built outside Languages.
    /// </summary>
    public class Language
    {
        public string Name { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// Recognition locale in language_REGION form with an underscore, e.g. en_GB; it is
        /// distinct for every entry in the built-in list.
        /// </summary>
        public string AsrCode { get; set; }
        /// <summary>
        /// Translation language code, two letters in most entries (e.g. de) but zh-CN for the
        /// Chinese ones; several entries share the same value.
        /// </summary>
        public string Translatecode { get; set; }
    }
}
