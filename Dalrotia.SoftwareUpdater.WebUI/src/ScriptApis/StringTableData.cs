/*
 * Serializable string table made of a Lng value, a category, a signature, and a list of nested Id
 * and Value items that hold the strings.
 */
using System;
using System.Collections.Generic;

namespace Dalrotia.SoftwareUpdater.WebUI.ScriptApis
{
    [Serializable]
    public class StringTableData
    {
        public string Lng { get; set; }

        public string Category { get; set; }

        public string Signature { get; set; }

        public List<StringTableItem> StringTable { get; set; }

        [Serializable]
        public class StringTableItem
        {
            public string Id { get; set; }

            public string Value { get; set; }
        }
    }
}
