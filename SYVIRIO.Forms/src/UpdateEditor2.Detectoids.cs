/*
 * Supplies UpdateEditor2 with two fixed catalogues of Prerequisite entries. Each entry pairs a
 * descriptive label with an identifier that Guid.Parse reads from text. Both lists are static, so
 * they are built once, when the class's static fields are initialized, and every instance of the
 * form shares them instead of building its own copy. Parsing happens inside the field
 * initializers, so a malformed identifier string would throw a FormatException during type
 * initialization. That exception would surface as a TypeInitializationException on the first use
 * of UpdateEditor2, and the form could not be used at all.
 */
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using MELRERO.Licensing.Controls;
using SYVIRIO.Branding;
using SYVIRIO.Commands;
using SYVIRIO.Controllers;
using SYVIRIO.EntitiesBase.WSUS;
using SYVIRIO.Entity;
using SYVIRIO.Enumerations;
using SYVIRIO.Globals.CUL;
using SYVIRIO.Modules;
using SYVIRIO.SCCMIntegration.Action;
using SYVIRIO.UserControls.Controls.Editors;
using SYVIRIO.UserControls.STControls;
using MELRERO.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using Task = System.Threading.Tasks.Task;

namespace SYVIRIO.Forms
{
    public sealed partial class UpdateEditor2 : STForm
    {
        /// <summary>
        /// Language entries, one per operating-system language. Each label ends with a language tag
        /// in parentheses, such as "(de)" for German or "(pt-br)" for Portuguese (Brazil).
        /// Guid.Parse ignores the letter case of hex digits, so the upper-case Turkish identifier
        /// parses the same way the lower-case ones do. The readonly modifier fixes only the field
        /// reference. The List itself stays mutable, so calling Add or Remove on it would change
        /// the entries seen by every open editor. Enumeration returns entries in declaration order,
        /// which is roughly alphabetical by language name.
        /// </summary>
        static readonly List<Prerequisite> _languageDetectoids = new List<Prerequisite>(){
            new Prerequisite("Detectoid - OS Language: Arabic (ar)", Guid.Parse("61dd6f14-5433-4d46-9ca1-b6a1f2aa341d"))
           ,new Prerequisite("Detectoid - OS Language: Armenian (hy)", Guid.Parse("e8058855-f5e9-4c81-9e68-d3355bade3dc"))
           ,new Prerequisite("Detectoid - OS Language: Assamese (as)", Guid.Parse("b34c9bf9-3dfc-46ad-8d0f-38c8f372f969"))
           ,new Prerequisite("Detectoid - OS Language: Azeri (Latin) (az-AZ-Latn)", Guid.Parse("e1fc36ae-9259-434d-b539-fef140a7e627"))
           ,new Prerequisite("Detectoid - OS Language: Basque (eu)", Guid.Parse("7bea47a5-4d43-4353-a4b2-a94cb90879a1"))
           ,new Prerequisite("Detectoid - OS Language: Belarusian (be)", Guid.Parse("e3031a44-d243-4606-a5dd-603477882c44"))
           ,new Prerequisite("Detectoid - OS Language: Bengali (bn)", Guid.Parse("ef0af958-767f-4cd9-af73-3f1092787604"))
           ,new Prerequisite("Detectoid - OS Language: Bosnian (Cyrillic) (bs-BA-Cryl)", Guid.Parse("1f203be1-cc91-4c61-938c-964480f8d23b"))
           ,new Prerequisite("Detectoid - OS Language: Bosnian (Latin) (bs-BA-Latn)", Guid.Parse("49d62e3c-b9a8-43e4-a163-f31b73950261"))
           ,new Prerequisite("Detectoid - OS Language: Bulgarian (bg)", Guid.Parse("a57a35ae-cf46-4e2a-94d7-f1c07891d72d"))
           ,new Prerequisite("Detectoid - OS Language: Catalan (ca)", Guid.Parse("5102676a-563f-4d98-a16a-f9e0bf4b9f22"))
           ,new Prerequisite("Detectoid - OS Language: Chinese (Simplified;China) (zh-cn)", Guid.Parse("30b6a809-9ba3-4c0f-9ca3-f569d01dab11"))
           ,new Prerequisite("Detectoid - OS Language: Chinese (Taiwan) (zh-tw)", Guid.Parse("7f38e252-29bc-42db-9dad-5377d2fe8703"))
           ,new Prerequisite("Detectoid - OS Language: Croatian (hr)", Guid.Parse("6810bd83-4556-440e-aef2-ee04fe20d10f"))
           ,new Prerequisite("Detectoid - OS Language: Czech (cs)", Guid.Parse("f917e2ad-3781-4312-ba17-b0966bd80533"))
           ,new Prerequisite("Detectoid - OS Language: Danish (da)", Guid.Parse("8ddbd40f-b0bb-4511-954e-575ea48dfea8"))
           ,new Prerequisite("Detectoid - OS Language: Dutch (nl)", Guid.Parse("e0823a95-2884-43e8-bddc-a19eac2e516c"))
           ,new Prerequisite("Detectoid - OS Language: English (en)", Guid.Parse("2bf7ed9c-6f43-493a-b156-db20f08c44c4"))
           ,new Prerequisite("Detectoid - OS Language: English (en-gb)", Guid.Parse("0a608402-23fd-4e51-8e3a-7b8cd11433a4"))
           ,new Prerequisite("Detectoid - OS Language: Estonian (et)", Guid.Parse("df5a50f8-ea23-439a-8498-4d1ccce1fe8f"))
           ,new Prerequisite("Detectoid - OS Language: Filipino (fil)", Guid.Parse("43bef6f7-ad89-4f7c-9f24-6f96e30beb62"))
           ,new Prerequisite("Detectoid - OS Language: Finnish (fi)", Guid.Parse("cca37ce0-6151-428e-9aa8-006ff23c2b8d"))
           ,new Prerequisite("Detectoid - OS Language: French (fr)", Guid.Parse("5be762cc-de5d-430a-99fd-d67fb1d227c6"))
           ,new Prerequisite("Detectoid - OS Language: Galician (gl)", Guid.Parse("98d3a24c-d1cf-4acf-83c6-9a4af0f5ce97"))
           ,new Prerequisite("Detectoid - OS Language: Georgian (ka)", Guid.Parse("fbc2560d-43b5-4c6b-a117-5d5280c2e7e8"))
           ,new Prerequisite("Detectoid - OS Language: German (de)", Guid.Parse("2db5dd9f-33ad-4ad7-a79f-c271a7f3e1eb"))
           ,new Prerequisite("Detectoid - OS Language: Greek (el)", Guid.Parse("8eb8b3af-c51f-4759-8347-46daa955ff08"))
           ,new Prerequisite("Detectoid - OS Language: Gujarati (gu)", Guid.Parse("3ba164a3-1355-4577-90a7-138756c01919"))
           ,new Prerequisite("Detectoid - OS Language: Hausa (ha)", Guid.Parse("d8e7813a-4393-4ed7-8d66-840b902d962f"))
           ,new Prerequisite("Detectoid - OS Language: Hebrew (he)", Guid.Parse("f9a9479c-1e0d-40ad-bb88-537ba6eef7bb"))
           ,new Prerequisite("Detectoid - OS Language: Hungarian (hu)", Guid.Parse("be2915a8-6ad0-4da1-a8bd-f26e8f71922b"))
           ,new Prerequisite("Detectoid - OS Language: Icelandic (is)", Guid.Parse("c9f20e68-201c-44e9-93a9-e8a8aa97aad9"))
           ,new Prerequisite("Detectoid - OS Language: Igbo (ig)", Guid.Parse("bad81946-5e26-40d6-b838-a73e63569a90"))
           ,new Prerequisite("Detectoid - OS Language: Indonesian (id)", Guid.Parse("6b217fd6-6fe3-469b-b604-13b8f4ddd249"))
           ,new Prerequisite("Detectoid - OS Language: Inuktitut (iu)", Guid.Parse("9e9b6238-0a9f-4508-964c-f6c5715fc182"))
           ,new Prerequisite("Detectoid - OS Language: Italian (it)", Guid.Parse("c31c34cf-df02-4b8e-b88d-a76ca2e2aebb"))
           ,new Prerequisite("Detectoid - OS Language: Irish (ga)", Guid.Parse("831eaae8-681a-47a2-a3f4-7b2f4efa649d"))
           ,new Prerequisite("Detectoid - OS Language: Japanese (ja)", Guid.Parse("40ec40d6-6513-45b8-ae3d-6ced21a8f8b4"))
           ,new Prerequisite("Detectoid - OS Language: Japanese NEC (ja-nec)", Guid.Parse("a3475da7-e20a-46a8-b235-170794365b3d"))
           ,new Prerequisite("Detectoid - OS Language: Kannada (kn)", Guid.Parse("667af15b-3593-4b49-8a62-61aee84918fa"))
           ,new Prerequisite("Detectoid - OS Language: Kazakh (kk)", Guid.Parse("331f9ad3-4f6e-4d2e-b62b-87805977b280"))
           ,new Prerequisite("Detectoid - OS Language: Khmer (km)", Guid.Parse(" 47414892-eeb1-48f7-9c04-5b173bd71865"))
           ,new Prerequisite("Detectoid - OS Language: Ki'che (qut)", Guid.Parse("2075c8cc-e3b1-46c0-af99-18ec657876e3"))
           ,new Prerequisite("Detectoid - OS Language: Kinyarwanda (rw)", Guid.Parse("4b0a9ffd-2c7e-43f7-bb9c-f6fd40bf5a86"))
           ,new Prerequisite("Detectoid - OS Language: Kiswahili (sw)", Guid.Parse("7531e7e6-75db-4f30-be6d-3c4f6d27e037"))
           ,new Prerequisite("Detectoid - OS Language: Korean (ko)", Guid.Parse("e61b7af4-8df2-460d-b470-c91a469ccff9"))
           ,new Prerequisite("Detectoid - OS Language: Kyrgyz (ky)", Guid.Parse("7148b8ae-220b-49df-9e80-65cd854dff5c"))
           ,new Prerequisite("Detectoid - OS Language: Lao (lo)", Guid.Parse("90dacc95-7cd0-4276-a133-be8d7706bd02"))
           ,new Prerequisite("Detectoid - OS Language: Latvian (lv)", Guid.Parse("f50f2841-b72a-428c-ae53-c6257a03322c"))
           ,new Prerequisite("Detectoid - OS Language: Lithuanian (lt)", Guid.Parse("aaaa8c7f-d663-479f-a9d4-0d8428c18147"))
           ,new Prerequisite("Detectoid - OS Language: Luxembourgish (lb)", Guid.Parse("200cd7c4-75a8-4129-940b-f1d8139b4045"))
           ,new Prerequisite("Detectoid - OS Language: Macedonian (mk)", Guid.Parse("81a6c9ee-3777-47a3-ac70-5ee05da0d7ac"))
           ,new Prerequisite("Detectoid - OS Language: Malay (ms)", Guid.Parse("6f65e210-c9fd-40f2-8d1b-9288f5218c73"))
           ,new Prerequisite("Detectoid - OS Language: Malay - Brunei (ms-bn)", Guid.Parse("c362c065-0c29-463f-8620-276d25aabdb9"))
           ,new Prerequisite("Detectoid - OS Language: Malayalam (ml)", Guid.Parse("a9ee4c16-6448-4242-b0f1-8b3d05ca77d2"))
           ,new Prerequisite("Detectoid - OS Language: Maltese (mt)", Guid.Parse("7a6bb955-8227-4dcc-837a-edc205ce58b2"))
           ,new Prerequisite("Detectoid - OS Language: Maori (mi)", Guid.Parse("f2893ab3-e596-4f9b-ab07-cc95fed87bb5"))
           ,new Prerequisite("Detectoid - OS Language: Marathi (mr)", Guid.Parse("b3ac4de5-7319-49ec-9d2d-80b57fa33824"))
           ,new Prerequisite("Detectoid - OS Language: Nepali (ne)", Guid.Parse("71181bc3-7cc4-4ef7-bd53-901f092b079d"))
           ,new Prerequisite("Detectoid - OS Language: Norwegian (no)", Guid.Parse("16f8bc41-69d2-402d-95b2-9a4b0e5d1d76"))
           ,new Prerequisite("Detectoid - OS Language: Norwegian (Nynorsk) (nn-no)", Guid.Parse("f1a40eeb-8beb-4f61-8431-185889756052"))
           ,new Prerequisite("Detectoid - OS Language: Oriya (or)", Guid.Parse("7fa88fac-bb9a-4956-8f6b-8434dda158f8"))
           ,new Prerequisite("Detectoid - OS Language: Pashto (ps)", Guid.Parse("86d624f7-8e37-4995-a4ac-c73aca5f9caf"))
           ,new Prerequisite("Detectoid - OS Language: Persian (fa)", Guid.Parse("91a2018e-4940-4b0e-9e37-426f20980b33"))
           ,new Prerequisite("Detectoid - OS Language: Polish (pl)", Guid.Parse("362b580c-ef1b-44ed-9ba4-a5d5440ad788"))
           ,new Prerequisite("Detectoid - OS Language: Portuguese (Brazil) (pt-br)", Guid.Parse("f49e86fe-c3b6-4abb-82a8-1d918e885d55"))
           ,new Prerequisite("Detectoid - OS Language: Portuguese (Portugal) (pt)", Guid.Parse("42aad4f1-57a8-4965-b34b-b5664922c9be"))
           ,new Prerequisite("Detectoid - OS Language: Punjabi (pa)", Guid.Parse("caf2497a-d97e-4138-a0da-346fa4327fce"))
           ,new Prerequisite("Detectoid - OS Language: Quechua (quz)", Guid.Parse("44b492c6-b4ed-425d-a08c-d8bbdfe8bc87"))
           ,new Prerequisite("Detectoid - OS Language: Russian (ru)", Guid.Parse("ab3a323b-e337-4c8d-a860-86625b8b84c1"))
           ,new Prerequisite("Detectoid - OS Language: Serbian (Latin) (sr)", Guid.Parse("66797671-7c0a-4d0b-bc39-424629bda663"))
           ,new Prerequisite("Detectoid - OS Language: Sesotho sa Leboa (nso)", Guid.Parse("5d358c11-afc7-44de-b494-2b6207fb1434"))
           ,new Prerequisite("Detectoid - OS Language: Sinhala (si)", Guid.Parse("28b99e34-ddc7-49ae-bc61-a0197df69b86"))
           ,new Prerequisite("Detectoid - OS Language: Slovak (sk)", Guid.Parse("1cba9879-b6e5-4a90-90cc-a1fc4d84f1c5"))
           ,new Prerequisite("Detectoid - OS Language: Slovenian (sl)", Guid.Parse("f952f20b-0058-45f7-bd57-cb5d79cb42f6"))
           ,new Prerequisite("Detectoid - OS Language: Spanish (es)", Guid.Parse("076f2a77-facb-49ce-9b9c-21dffaa3d2e1"))
           ,new Prerequisite("Detectoid - OS Language: Swedish (sv)", Guid.Parse("b6558568-5399-41c5-8804-6cef3d27a238"))
           ,new Prerequisite("Detectoid - OS Language: Tamil (ta)", Guid.Parse("2e068051-b3a1-47fe-87a3-13aebc4a9a8c"))
           ,new Prerequisite("Detectoid - OS Language: Tatar (tt)", Guid.Parse("70a32e0a-40d8-44b3-bdad-2232ef0793f2"))
           ,new Prerequisite("Detectoid - OS Language: Telugu (te)", Guid.Parse("55ee4e06-dcf9-4414-9df8-fc2b5be6fb0a"))
           ,new Prerequisite("Detectoid - OS Language: Thai (th)", Guid.Parse("785c3360-e86b-405d-a99d-6ff7d2fcb35f"))
           ,new Prerequisite("Detectoid - OS Language: Turkish (tr)", Guid.Parse("26427C31-6632-49D9-B7C6-A91B5A65ED2C"))
           ,new Prerequisite("Detectoid - OS Language: Tswana (tn-ZA)", Guid.Parse("62ef7bf4-f6e8-4df4-9d46-fee1d1bb3b42"))
           ,new Prerequisite("Detectoid - OS Language: Ukrainian (uk)", Guid.Parse("1c82696e-81ef-439f-89f4-8ca06d856c74"))
           ,new Prerequisite("Detectoid - OS Language: Urdu (ur)", Guid.Parse("255df088-1ba9-4a1f-88ec-bf4229ed1c28"))
           ,new Prerequisite("Detectoid - OS Language: Uzbek (Latin) (uz-UZ-Latn)", Guid.Parse("f6028211-0801-4035-b296-6c83107c4b58"))
           ,new Prerequisite("Detectoid - OS Language: Vietnamese (vi)", Guid.Parse("111d89e5-a2dd-498a-b5fe-733908c5416e"))
           ,new Prerequisite("Detectoid - OS Language: Welsh (cy)", Guid.Parse("439382ca-ba99-4bdf-a3df-050172bbb409"))
           ,new Prerequisite("Detectoid - OS Language: Wolof (wo)", Guid.Parse("f5932ffd-8366-4f95-9c14-a45092277d5f"))
           ,new Prerequisite("Detectoid - OS Language: Xhosa (xh-ZA)", Guid.Parse("184da690-895b-48ea-a600-e6050f2d6ba3"))
           ,new Prerequisite("Detectoid - OS Language: Yoruba (yo)", Guid.Parse("a13857f6-6edf-4355-a0f2-773bcf1c6d80"))
           ,new Prerequisite("Detectoid - OS Language: Zulu (zu-ZA)", Guid.Parse("33f71dac-b108-485d-aefb-12b311dbc852"))
        };

        /// <summary>
        /// Four entries kept apart from the per-language set: three CPU architecture labels (x64,
        /// Itanium and x86) and one Windows MUI language entry. Their identifier strings mix
        /// upper-case and lower-case hex. Guid.Parse treats both cases alike, so the resulting Guid
        /// values compare equal to those parsed from the same digits in any case. Like the language
        /// list, this is shared static state, built once per application domain and mutable through
        /// the List itself even though the field is readonly.
        /// </summary>
        static readonly List<Prerequisite> _miscellaneousDetectoids = new List<Prerequisite>(){
             new Prerequisite("Detectoid - CPU Architecture: x64-based systems", Guid.Parse("59653007-E2E9-4f71-8525-2FF588527978"))
            ,new Prerequisite("Detectoid - CPU Architecture: Itanium-based systems", Guid.Parse("AABD43AD-A183-4f0b-8EEE-8DBBCD67687F"))
            ,new Prerequisite("Detectoid - CPU Architecture: x86-based systems", Guid.Parse("3E0AFB10-A9FB-4c16-A60E-5790C3803437"))
            ,new Prerequisite("Detectoid - OS Language: Windows MUI (mui)", Guid.Parse("DFC8409B-BA29-4258-9293-5C35B99053CF"))
        };
    }
}
