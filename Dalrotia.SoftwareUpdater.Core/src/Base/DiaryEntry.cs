/*
 * Extends a raw diary entry with an icon that serialization carries as a Base64 string. The
 * serializer ignores the icon itself; the string property encodes it on write and rebuilds it on
 * read. The copy constructor takes all raw fields from an existing entry and leaves the icon null.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    [DataContract]
    public class DiaryEntry : DiaryEntryRaw
    {
        public DiaryEntry(DiaryEntryRaw der) : base(der) { }

        [IgnoreDataMember]
        public Icon DisplayIcon { get; set; }

        [DataMember]
        public string DisplayIconAsString
        {
            get
            {
                if (DisplayIcon == null)
                    return null;
                using (var ms = new MemoryStream())
                {
                    DisplayIcon.Save(ms);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            set
            {
                // A null string clears the icon. A non-null string must be valid Base64 of icon
                // data, or Convert or the Icon constructor throws.
                DisplayIcon = null;
                if (value != null)
                {
                    var ms = new MemoryStream(Convert.FromBase64String(value));
                    DisplayIcon = new Icon(ms);
                }
            }
        }
    }
}
