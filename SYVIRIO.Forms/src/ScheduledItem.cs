/*
 * Immutable display model for one update scheduled for download. The constructor copies the
 * caller's identity, flags, download method and size. It then decides once whether the update's
 * files already sit in the configured local source folder. Last, it builds the display text from
 * all of these. The properties and ToString only return the stored values, so nothing changes
 * after construction.
 */
namespace SYVIRIO.Forms
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using MELRERO.Core;
    using MELRERO.Engines.Catalog;
    using SYVIRIO.Controllers.Settings;
    using MELRERO.Wsus.Publisher;
    using static System.IO.Path;

    public sealed class ScheduledItem
    {
        private readonly string _displayText;

        private readonly DownloadMethod _downloadMethod;

        private readonly BytesToUnitSymbol _downloadSize;

        private readonly bool _fullContentOnly;

        private readonly Guid _id;

        private readonly bool _isBundle;

        private readonly bool _isDetectoid;

        /// <summary>
        /// Computed once in the constructor, so files added to or removed from the local folder
        /// later are not reflected.
        /// </summary>
        private readonly bool _isDownloaded;

        private readonly string _language;

        private readonly Guid _originalId;

        private readonly string _title;

        public ScheduledItem(Guid id, string title, string? language, bool isDetectoid, bool isBundle, bool fullContentOnly, DownloadMethod downloadMethod, BytesToUnitSymbol downloadSize, Guid originalId, SettingsData settingsData)
        {
            Argument.NotNull(settingsData, nameof(settingsData));

            _id = id;
            _originalId = originalId;
            _title = title;
            // A null language is stored as null; BuildDisplayText treats null or whitespace as no
            // language.
            _language = language!;
            _downloadMethod = downloadMethod;
            _downloadSize = downloadSize;

            // The local folder is only checked when the setting is on and the folder path is not
            // blank; otherwise the item always counts as not downloaded.
            if (settingsData.UseLocalSourceFolder && !string.IsNullOrWhiteSpace(settingsData.LocalSourceFolder!))
            {
                // The subfolder is named by the id in "D" format, which is hyphenated without
                // braces. A folder that exists but holds no files directly inside it counts as not
                // downloaded.
                var localFolder = new DirectoryInfo(Combine(settingsData.LocalSourceFolder!, _id.ToString("D", CultureInfo.InvariantCulture)));
                _isDownloaded = localFolder.Exists && localFolder.EnumerateFiles().Any();
            }
            else
            {
                _isDownloaded = false;
            }

            _isDetectoid = isDetectoid;
            _isBundle = isBundle;
            _fullContentOnly = fullContentOnly;
            // This must run after every field above is assigned, because BuildDisplayText reads
            // them and would otherwise see default values.
            _displayText = BuildDisplayText();
        }

        public string DisplayText
        {
            get
            {
                return _displayText;
            }
        }

        public DownloadMethod DownloadMethod
        {
            get
            {
                return _downloadMethod;
            }
        }

        public BytesToUnitSymbol DownloadSize
        {
            get
            {
                return _downloadSize;
            }
        }

        public bool FullContentOnly
        {
            get
            {
                return _fullContentOnly;
            }
        }

        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public bool IsBundle
        {
            get
            {
                return _isBundle;
            }
        }

        public bool IsDetectoid
        {
            get
            {
                return _isDetectoid;
            }
        }

        public bool IsDownloaded
        {
            get
            {
                return _isDownloaded;
            }
        }

        public Guid OriginalId
        {
            get
            {
                return _originalId;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
        }

        public override string ToString()
        {
            return _displayText;
        }

        private string BuildDisplayText()
        {
            // A language of "en" becomes "(en)"; otherwise this part is empty.
            var language = string.IsNullOrWhiteSpace(_language) ? string.Empty : string.Format(CultureInfo.CurrentCulture, "({0})", _language);
            var downloadedIndicator = _isDownloaded ? Properties.Resources.DownloadedIndicator : string.Empty;
            var fullContentIndicator = _fullContentOnly ? Properties.Resources.FullContentIndicator : string.Empty;
            // The manual-download marker appears only for non-Express methods when the files are
            // not already local.
            var manualDownloadIndicator = (_downloadMethod != DownloadMethod.Express) && !_isDownloaded ? Properties.Resources.ManualDownloadIndicator : string.Empty;
            // Empty parts still keep their separating spaces. With title "X", language "en" and no
            // indicators, the text is "X (en)" followed by five spaces, then the id in braces.
            return string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {3} {4}  {5:B}", _title, language, downloadedIndicator, manualDownloadIndicator, fullContentIndicator, _id);
        }
    }
}
