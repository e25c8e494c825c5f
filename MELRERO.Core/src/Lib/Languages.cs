/*
 * Supplies fixed catalogs of selectable languages and of countries with dialing codes, each paired
 * with flag image paths, through static properties on Languages. The List and CountryList getters
 * rebuild their collections from literal entries on every read. Each getter stores its result in a
 * static field before returning it, so every caller gets new objects in insertion order.
 * SortedList, DefaultLanguage and DefaultTranslation all read List, so they depend on its
 * contents, and the two defaults also depend on its order. Nothing is kept between reads except
 * the last list each getter stored.
 */
using MELRERO.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELRERO.Core.Lib
{
    /// <summary>
    /// Every member shown is static, so callers reach the catalogs as Languages.List,
    /// Languages.CountryList and so on, without creating an instance.
    /// </summary>
    public class Languages
    {
        /// <summary>
        /// Holds the list most recently built by the List getter. The getter never checks it before
        /// rebuilding and overwrites it on each read, so it does not act as a cache.
        /// </summary>
        static List<Language> _list;
        /// <summary>
        /// Holds the list most recently built by the CountryList getter. Like _list, it is replaced
        /// on every read rather than reused.
        /// </summary>
        static List<Country> _cntrylist;
        /// <summary>
        /// Reads List, which builds a new list, and returns a separate sorted copy, so sorting
        /// never changes the order that DefaultLanguage and DefaultTranslation index into.
        /// </summary>
        public static List<Language> SortedList
        {
            get
            {
                // Sorting is by display Title first, with Name breaking ties. For example,
                // "Spanish (EU)" sorts before "Spanish (MEX)" because 'E' comes before 'M', so
                // es_US ends up ahead of es_MX even though List adds them the other way round.
                // With the current entries every Title is distinct, so ThenBy only matters if a
                // duplicate Title is added later.
                return List.OrderBy(x => x.Title).ThenBy(x => x.Name).ToList();
            }
        }

        /// <summary>
        /// Builds the language catalog of 40 entries from literals on every access, which costs 40
        /// allocations per read. The order of the Add calls is significant: DefaultLanguage takes
        /// the entry at position 0 and DefaultTranslation takes the entry at position 21.
        /// </summary>
        public static List<Language> List
        {
            get
            {

                // A new list is created before the adds, so repeated reads start empty instead of
                // appending a second copy of every entry onto the previous result.
                _list = new List<Language>();

                // Name is the underscore-separated key, and Title is the display text that
                // SortedList orders by. ImageURI is written relative to the Assets folder, while
                // SmallImageURI begins with ..\\ and points one folder higher, so the two paths
                // use different bases.
                _list.Add(new Language() { Name = "en_US", Title = "English (US)", ImageURI = "Assets\\Flags\\usa.png", SmallImageURI = "..\\Assets\\Flags\\Round\\us.png" });
                _list.Add(new Language() { Name = "en_GB", Title = "English (GB)", ImageURI = "Assets\\Flags\\uk.png", SmallImageURI = "..\\Assets\\Flags\\Round\\uk.png" });
                _list.Add(new Language() { Name = "en_AU", Title = "English (AU)", ImageURI = "Assets\\Flags\\australia.png", SmallImageURI = "..\\Assets\\Flags\\Round\\au.png" });
                // Several entries, this one included, carry an empty ImageURI alongside a filled
                // SmallImageURI, so code that shows the larger flag has to allow for a blank path.
                _list.Add(new Language() { Name = "en_IN", Title = "English (India)", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\in.png" });
                _list.Add(new Language() { Name = "ar_AE", Title = "Arabic (UAE)", ImageURI = "Assets\\Flags\\uae.png", SmallImageURI = "..\\Assets\\Flags\\Round\\ae.png" });
                _list.Add(new Language() { Name = "ar_EG", Title = "Arabic (Egypt)", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\eg.png" });
                _list.Add(new Language() { Name = "ar_SA", Title = "Arabic (Saudi)", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\sa.png" });
                _list.Add(new Language() { Name = "zh_HK", Title = "Chinese", ImageURI = "Assets\\Flags\\china.png", SmallImageURI = "..\\Assets\\Flags\\Round\\cn.png" });
                _list.Add(new Language() { Name = "hr_CR", Title = "Croation", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\cr.png" });
                _list.Add(new Language() { Name = "cs_CZ", Title = "Czech", ImageURI = "Assets\\Flags\\czech.png", SmallImageURI = "..\\Assets\\Flags\\Round\\cz.png" });
                _list.Add(new Language() { Name = "da_DK", Title = "Danish", ImageURI = "Assets\\Flags\\denmark.png", SmallImageURI = "..\\Assets\\Flags\\Round\\de.png" });
                _list.Add(new Language() { Name = "nl_NL", Title = "Dutch", ImageURI = "Assets\\Flags\\denmark.png", SmallImageURI = "..\\Assets\\Flags\\Round\\nl.png" });
                _list.Add(new Language() { Name = "fi_FI", Title = "Finnish", ImageURI = "Assets\\Flags\\finland.png", SmallImageURI = "..\\Assets\\Flags\\Round\\fi.png" });
                _list.Add(new Language() { Name = "fr_CA", Title = "French (CA)", ImageURI = "Assets\\Flags\\canada.png", SmallImageURI = "..\\Assets\\Flags\\Round\\ca.png" });
                _list.Add(new Language() { Name = "fr_FR", Title = "French (EU)", ImageURI = "Assets\\Flags\\france.png", SmallImageURI = "..\\Assets\\Flags\\Round\\fr.png" });
                _list.Add(new Language() { Name = "de_DE", Title = "German", ImageURI = "Assets\\Flags\\germany.png", SmallImageURI = "..\\Assets\\Flags\\Round\\de.png" });
                _list.Add(new Language() { Name = "el_GR", Title = "Greek", ImageURI = "Assets\\Flags\\greece.png", SmallImageURI = "..\\Assets\\Flags\\Round\\gr.png" });
                _list.Add(new Language() { Name = "hu_HU", Title = "Hungarian", ImageURI = "Assets\\Flags\\hungary.png", SmallImageURI = "..\\Assets\\Flags\\Round\\hu.png" });
                _list.Add(new Language() { Name = "he_IL", Title = "Hebrew", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\il.png" });
                // This entry and en_IN both point at the same round flag file, so SmallImageURI
                // does not identify a single language and cannot serve as a lookup key.
                _list.Add(new Language() { Name = "hi_IN", Title = "Hindi", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\in.png" });
                _list.Add(new Language() { Name = "it_IT", Title = "Italian", ImageURI = "Assets\\Flags\\italy.png", SmallImageURI = "..\\Assets\\Flags\\Round\\it.png" });
                _list.Add(new Language() { Name = "ja_JP", Title = "Japanese", ImageURI = "Assets\\Flags\\japan.png", SmallImageURI = "..\\Assets\\Flags\\Round\\jp.png" });
                _list.Add(new Language() { Name = "ko_KR", Title = "Korean", ImageURI = "Assets\\Flags\\korea.png", SmallImageURI = "..\\Assets\\Flags\\Round\\kr.png" });
                _list.Add(new Language() { Name = "ms_MY", Title = "Malay", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\my.png" });
                _list.Add(new Language() { Name = "cn_MA", Title = "Mandarin Chinese", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\ma.png" });
                _list.Add(new Language() { Name = "zh_TW", Title = "Taiwanese Mandarin", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\tw.png" });
                _list.Add(new Language() { Name = "no_NO", Title = "Norwegian", ImageURI = "Assets\\Flags\\norway.png", SmallImageURI = "..\\Assets\\Flags\\Round\\no.png" });
                _list.Add(new Language() { Name = "pl_PL", Title = "Polish", ImageURI = "Assets\\Flags\\poland.png", SmallImageURI = "..\\Assets\\Flags\\Round\\pl.png" });
                _list.Add(new Language() { Name = "pt_BR", Title = "Portuguese (BR)", ImageURI = "Assets\\Flags\\brazil.png", SmallImageURI = "..\\Assets\\Flags\\Round\\br.png" });
                _list.Add(new Language() { Name = "pt_PT", Title = "Portuguese (EU)", ImageURI = "Assets\\Flags\\brazil.png", SmallImageURI = "..\\Assets\\Flags\\Round\\pt.png" });
                _list.Add(new Language() { Name = "ro_RO", Title = "Romanian", ImageURI = "Assets\\Flags\\russia.png", SmallImageURI = "..\\Assets\\Flags\\Round\\ro.png" });
                _list.Add(new Language() { Name = "ru_RU", Title = "Russian", ImageURI = "Assets\\Flags\\russia.png", SmallImageURI = "..\\Assets\\Flags\\Round\\ru.png" });
                _list.Add(new Language() { Name = "sk_SK", Title = "Slovak", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\sk.png" });
                _list.Add(new Language() { Name = "es_MX", Title = "Spanish (MEX)", ImageURI = "Assets\\Flags\\mexico.png", SmallImageURI = "..\\Assets\\Flags\\Round\\mx.png" });
                _list.Add(new Language() { Name = "es_US", Title = "Spanish (EU)", ImageURI = "Assets\\Flags\\spain.png", SmallImageURI = "..\\Assets\\Flags\\Round\\es.png" });
                _list.Add(new Language() { Name = "sv_SE", Title = "Swedish", ImageURI = "Assets\\Flags\\sweden.png", SmallImageURI = "..\\Assets\\Flags\\Round\\se.png" });
                _list.Add(new Language() { Name = "th_TH", Title = "Thai", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\th.png" });
                _list.Add(new Language() { Name = "tr_TR", Title = "Turkish", ImageURI = "Assets\\Flags\\turkey.png", SmallImageURI = "..\\Assets\\Flags\\Round\\tn.png" });
                _list.Add(new Language() { Name = "uk_UA", Title = "Ukranian", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\ua.png" });
                _list.Add(new Language() { Name = "vi_VN", Title = "Vietnamese", ImageURI = "", SmallImageURI = "..\\Assets\\Flags\\Round\\vn.png" });
                // Returns the same list object just stored in _list. A caller that adds to or
                // removes from it changes what _list refers to, but only until the next read
                // replaces it.
                return _list;
            }
        }





        /// <summary>
        /// Builds the country catalog of 74 entries from literals on every read. Each entry has a
        /// display Name, a round flag path relative to the parent folder, and a dialing code, and
        /// none has a large image. The getter applies no sorting, so callers see insertion order.
        /// </summary>
        public static List<Country> CountryList
        {
            get
            {

                // As with _list, a new list is created first so that each read starts from empty
                // and no entries are duplicated across reads.
                _cntrylist = new List<Country>();

                // The code property is spelled in lower case, unlike the other properties. It
                // holds the dialing prefix as a string that includes the leading plus sign, for
                // example "+93" here.
                _cntrylist.Add(new Country() { Name = "Afghanistan", SmallImageURI = "..\\Assets\\Flags\\Round\\af.png",code="+93" });
                _cntrylist.Add(new Country() { Name = "Albania", SmallImageURI = "..\\Assets\\Flags\\Round\\al.png", code = "+355" });
                _cntrylist.Add(new Country() { Name = "Algeria", SmallImageURI = "..\\Assets\\Flags\\Round\\dz.png", code = "+213" });
                _cntrylist.Add(new Country() { Name = "Argentina", SmallImageURI = "..\\Assets\\Flags\\Round\\ar.png", code = "+54" });
                _cntrylist.Add(new Country() { Name = "Australia", SmallImageURI = "..\\Assets\\Flags\\Round\\au.png", code = "+61" });
                _cntrylist.Add(new Country() { Name = "Austria", SmallImageURI = "..\\Assets\\Flags\\Round\\at.png", code = "+43" });
                _cntrylist.Add(new Country() { Name = "Bangladesh", SmallImageURI = "..\\Assets\\Flags\\Round\\bd.png", code = "+880" });
                _cntrylist.Add(new Country() { Name = "Belarus", SmallImageURI = "..\\Assets\\Flags\\Round\\by.png", code = "+375" });
                _cntrylist.Add(new Country() { Name = "Belgium", SmallImageURI = "..\\Assets\\Flags\\Round\\be.png", code = "+32" });
                _cntrylist.Add(new Country() { Name = "Bolivia", SmallImageURI = "..\\Assets\\Flags\\Round\\bo.png", code = "+591" });
                _cntrylist.Add(new Country() { Name = "Brazil", SmallImageURI = "..\\Assets\\Flags\\Round\\br.png", code = "+55" });
                _cntrylist.Add(new Country() { Name = "Bulgaria", SmallImageURI = "..\\Assets\\Flags\\Round\\bg.png", code = "+359" });
                // Canada and USA both carry "+1", so code is not unique. A first-match search over
                // this list for "+1" finds Canada before reaching USA, and mapping from a code
                // back to a country must allow for more than one hit.
                _cntrylist.Add(new Country() { Name = "Canada", SmallImageURI = "..\\Assets\\Flags\\Round\\ca.png", code = "+1" });
                _cntrylist.Add(new Country() { Name = "Chile", SmallImageURI = "..\\Assets\\Flags\\Round\\cl.png", code = "+56" });
                _cntrylist.Add(new Country() { Name = "Columbia", SmallImageURI = "..\\Assets\\Flags\\Round\\co.png", code = "+57" });
                _cntrylist.Add(new Country() { Name = "Denmark", SmallImageURI = "..\\Assets\\Flags\\Round\\dz.png", code = "+45" });
                _cntrylist.Add(new Country() { Name = "Egypt", SmallImageURI = "..\\Assets\\Flags\\Round\\eg.png", code = "+20" });
                _cntrylist.Add(new Country() { Name = "Finland", SmallImageURI = "..\\Assets\\Flags\\Round\\fi.png", code = "+358" });
                _cntrylist.Add(new Country() { Name = "France", SmallImageURI = "..\\Assets\\Flags\\Round\\fr.png", code = "+33" });
                _cntrylist.Add(new Country() { Name = "Germany", SmallImageURI = "..\\Assets\\Flags\\Round\\de.png", code = "+49" });
                _cntrylist.Add(new Country() { Name = "Greece", SmallImageURI = "..\\Assets\\Flags\\Round\\gr.png", code = "+30" });
                _cntrylist.Add(new Country() { Name = "HongKong", SmallImageURI = "..\\Assets\\Flags\\Round\\hk.png", code = "+852" });
                _cntrylist.Add(new Country() { Name = "Hungary", SmallImageURI = "..\\Assets\\Flags\\Round\\hu.png", code = "+36" });
                _cntrylist.Add(new Country() { Name = "India", SmallImageURI = "..\\Assets\\Flags\\Round\\in.png", code = "+91" });
                _cntrylist.Add(new Country() { Name = "Indonesia", SmallImageURI = "..\\Assets\\Flags\\Round\\id.png", code = "+62" });
                _cntrylist.Add(new Country() { Name = "Iran", SmallImageURI = "..\\Assets\\Flags\\Round\\ir.png", code = "+98" });
                _cntrylist.Add(new Country() { Name = "Iraq", SmallImageURI = "..\\Assets\\Flags\\Round\\iq.png", code = "+964" });
                _cntrylist.Add(new Country() { Name = "Ireland", SmallImageURI = "..\\Assets\\Flags\\Round\\ie.png", code = "+353" });
                _cntrylist.Add(new Country() { Name = "Israel", SmallImageURI = "..\\Assets\\Flags\\Round\\il.png", code = "+972" });
                _cntrylist.Add(new Country() { Name = "Italy", SmallImageURI = "..\\Assets\\Flags\\Round\\it.png", code = "+39" });
                _cntrylist.Add(new Country() { Name = "Japan", SmallImageURI = "..\\Assets\\Flags\\Round\\jp.png", code = "+81" });
                _cntrylist.Add(new Country() { Name = "Lebanon", SmallImageURI = "..\\Assets\\Flags\\Round\\lb.png", code = "+961" });
                _cntrylist.Add(new Country() { Name = "Liberia", SmallImageURI = "..\\Assets\\Flags\\Round\\lr.png", code = "+231" });
                _cntrylist.Add(new Country() { Name = "Libiya", SmallImageURI = "..\\Assets\\Flags\\Round\\ly.png", code = "+218" });
                _cntrylist.Add(new Country() { Name = "Malasia", SmallImageURI = "..\\Assets\\Flags\\Round\\my.png", code = "+60" });
                _cntrylist.Add(new Country() { Name = "Maldives", SmallImageURI = "..\\Assets\\Flags\\Round\\mv.png", code = "+960" });
                _cntrylist.Add(new Country() { Name = "Mauritious", SmallImageURI = "..\\Assets\\Flags\\Round\\mu.png", code = "+230" });
                _cntrylist.Add(new Country() { Name = "Mexico", SmallImageURI = "..\\Assets\\Flags\\Round\\mx.png", code = "+52" });
                _cntrylist.Add(new Country() { Name = "Morocco", SmallImageURI = "..\\Assets\\Flags\\Round\\ma.png", code = "+212" });
                _cntrylist.Add(new Country() { Name = "Netherlands", SmallImageURI = "..\\Assets\\Flags\\Round\\nl.png", code = "+31" });
                _cntrylist.Add(new Country() { Name = "New Zealand", SmallImageURI = "..\\Assets\\Flags\\Round\\nz.png", code = "+64" });
                _cntrylist.Add(new Country() { Name = "Nigeria", SmallImageURI = "..\\Assets\\Flags\\Round\\ng.png", code = "+234" });
                _cntrylist.Add(new Country() { Name = "NortKorea", SmallImageURI = "..\\Assets\\Flags\\Round\\kp.png", code = "+850" });
                _cntrylist.Add(new Country() { Name = "Norway", SmallImageURI = "..\\Assets\\Flags\\Round\\no.png", code = "+47" });
                _cntrylist.Add(new Country() { Name = "Packistan", SmallImageURI = "..\\Assets\\Flags\\Round\\pk.png", code = "+92" });
                _cntrylist.Add(new Country() { Name = "Paraguay", SmallImageURI = "..\\Assets\\Flags\\Round\\py.png", code = "+595" });
                _cntrylist.Add(new Country() { Name = "Peru", SmallImageURI = "..\\Assets\\Flags\\Round\\pf.png", code = "+51" });
                _cntrylist.Add(new Country() { Name = "Philippines", SmallImageURI = "..\\Assets\\Flags\\Round\\ph.png", code = "+63" });
                _cntrylist.Add(new Country() { Name = "Poland", SmallImageURI = "..\\Assets\\Flags\\Round\\pl.png", code = "+48" });
                _cntrylist.Add(new Country() { Name = "Portugal", SmallImageURI = "..\\Assets\\Flags\\Round\\pt.png", code = "+351" });
                _cntrylist.Add(new Country() { Name = "Romania", SmallImageURI = "..\\Assets\\Flags\\Round\\ro.png", code = "+40" });
                _cntrylist.Add(new Country() { Name = "Russia", SmallImageURI = "..\\Assets\\Flags\\Round\\ru.png", code = "+7" });
                _cntrylist.Add(new Country() { Name = "Saudi Arabia", SmallImageURI = "..\\Assets\\Flags\\Round\\sa.png", code = "+966" });
                _cntrylist.Add(new Country() { Name = "Singapore", SmallImageURI = "..\\Assets\\Flags\\Round\\sg.png", code = "+65" });
                _cntrylist.Add(new Country() { Name = "Slovakia", SmallImageURI = "..\\Assets\\Flags\\Round\\sk.png", code = "+421" });
                _cntrylist.Add(new Country() { Name = "South Africa", SmallImageURI = "..\\Assets\\Flags\\Round\\za.png", code = "+27" });
                _cntrylist.Add(new Country() { Name = "SouthKorea", SmallImageURI = "..\\Assets\\Flags\\Round\\kr.png", code = "+82" });
                _cntrylist.Add(new Country() { Name = "Spain", SmallImageURI = "..\\Assets\\Flags\\Round\\es.png", code = "+34" });
                _cntrylist.Add(new Country() { Name = "Sri Lanka", SmallImageURI = "..\\Assets\\Flags\\Round\\lk.png", code = "+94" });
                _cntrylist.Add(new Country() { Name = "Sweeden", SmallImageURI = "..\\Assets\\Flags\\Round\\se.png", code = "+46" });
                _cntrylist.Add(new Country() { Name = "Switzerland", SmallImageURI = "..\\Assets\\Flags\\Round\\ch.png", code = "+41" });
                _cntrylist.Add(new Country() { Name = "Cyria", SmallImageURI = "..\\Assets\\Flags\\Round\\sy.png", code = "+963" });
                _cntrylist.Add(new Country() { Name = "Taiwan", SmallImageURI = "..\\Assets\\Flags\\Round\\tw.png", code = "+886" });
                _cntrylist.Add(new Country() { Name = "Thailand", SmallImageURI = "..\\Assets\\Flags\\Round\\th.png", code = "+66" });
                _cntrylist.Add(new Country() { Name = "Turkey", SmallImageURI = "..\\Assets\\Flags\\Round\\tr.png", code = "+90" });
                _cntrylist.Add(new Country() { Name = "UAE", SmallImageURI = "..\\Assets\\Flags\\Round\\ae.png", code = "+971" });
                _cntrylist.Add(new Country() { Name = "Uganda", SmallImageURI = "..\\Assets\\Flags\\Round\\ug.png", code = "+256" });
                _cntrylist.Add(new Country() { Name = "UK", SmallImageURI = "..\\Assets\\Flags\\Round\\uk.png", code = "+44" });
                _cntrylist.Add(new Country() { Name = "Ukaraine", SmallImageURI = "..\\Assets\\Flags\\Round\\ua.png", code = "+380" });
                _cntrylist.Add(new Country() { Name = "Uruguay", SmallImageURI = "..\\Assets\\Flags\\Round\\uy.png", code = "+598" });
                _cntrylist.Add(new Country() { Name = "USA", SmallImageURI = "..\\Assets\\Flags\\Round\\us.png", code = "+1" });
                _cntrylist.Add(new Country() { Name = "Vietnam", SmallImageURI = "..\\Assets\\Flags\\Round\\vn.png", code = "+84" });
                _cntrylist.Add(new Country() { Name = "Yemen", SmallImageURI = "..\\Assets\\Flags\\Round\\ye.png", code = "+967" });
                _cntrylist.Add(new Country() { Name = "Zimbawe", SmallImageURI = "..\\Assets\\Flags\\Round\\zw.png", code = "+263" });

                // Returns the entries in the order they were added above; there is no re-sort by
                // Name or code.
                return _cntrylist;
            }
        }







        /// <summary>
        /// Yields the first entry of a freshly built List, which with the current data is the en_US
        /// entry titled English (US).
        /// </summary>
        public static Language DefaultLanguage
        {

            get
            {
                // First() throws on an empty sequence, but List always adds its 40 literal entries
                // before returning, so here it returns the en_US entry. Moving another Add above
                // en_US would change the default.
                Language l = List.First();


                return l;
            }
            // The setter body is empty, so assigning DefaultLanguage compiles but stores nothing.
            // The next read still returns a newly built en_US entry.
            set
            {

            }
        }

        /// <summary>
        /// Yields the language at a fixed position in List rather than one found by Name. With the
        /// current entries this is ja_JP, titled Japanese.
        /// </summary>
        public static Language DefaultTranslation
        {

            get
            {
                // Counting from en_US at position 0 down the Add calls reaches ja_JP at position
                // 21. Inserting or removing any entry above it shifts which language this returns.
                // If List ever held fewer than 22 entries, the indexer would throw
                // ArgumentOutOfRangeException.
                Language l = List[21];
                if(l == null)
                {
                    l = List[21];
                }
                return l;
            }
            // Like the DefaultLanguage setter, this body is empty, so an assignment has no effect
            // and the getter keeps returning the entry at position 21.
            set
            {

            }
        }
    }
}
