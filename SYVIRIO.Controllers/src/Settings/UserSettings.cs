using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;
using SYVIRIO.Controllers.Wsus;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Per-user settings for the application.
    /// </summary>
    /// <remarks>
    /// <note>
    /// This class is not thread safe.
    /// </note>
    /// </remarks>
    internal sealed class UserSettings
    {
        private readonly string _userPrincipalName;
        private string _applicationSourceFolder;
        private bool _copyAllDownloadsToLocalSource;
        private LanguageDisplayOption _languageOptionForDisplay;
        private string _latestUpdateVersionSuppressed;
        private string _localSourceFolder;
        private List<string> _suppressedEndOfLifeMessageIds;
        private bool _useLocalSourceFolder;
        private CommaDelimitedStringCollection _userSpecifiedLanguages;
        private int _validAgeOfRecommendedProductsFilter;

        /// <summary>
        /// Constructor.
        /// </summary>
        internal UserSettings(string userPrincipalName)
        {
            // The principal name selects which rows the repository reads and writes, so every
            // setting here belongs to that one user.
            _userPrincipalName = userPrincipalName;
            _suppressedEndOfLifeMessageIds = new List<string>();

            // Set suitable defaults.
            _languageOptionForDisplay = LanguageDisplayOption.BasedOnSup;
            // A missing key on load gives Unspecified through Parse, not the BasedOnSup default
            // set here.
            _userSpecifiedLanguages = new CommaDelimitedStringCollection();
        }

        /// <summary>
        /// Gets whether download source any local application source should be downloaded.
        /// </summary>
        internal string ApplicationSourceFolder
        {
            get { return _applicationSourceFolder; }
            set { _applicationSourceFolder = value; }
        }

        /// <summary>
        /// Gets whether to copy all product download files to local source.
        /// </summary>
        internal bool CopyAllDownloadsToLocalSource
        {
            get { return _copyAllDownloadsToLocalSource; }
            set { _copyAllDownloadsToLocalSource = value; }
        }

        /// <summary>
        /// Gets whether languages should be displayed for a subset of languages.
        /// </summary>
        internal LanguageDisplayOption LanguageOptionForDisplay
        {
            get { return _languageOptionForDisplay; }
            set { _languageOptionForDisplay = value; }
        }

        /// <summary>
        /// Gets the latest update version which the user has suppressed.
        /// </summary>
        internal string LatestUpdateVersionSuppressed
        {
            get { return _latestUpdateVersionSuppressed; }
            set { _latestUpdateVersionSuppressed = value; }
        }

        /// <summary>
        /// Gets local local source folder.
        /// </summary>
        internal string LocalSourceFolder
        {
            get { return _localSourceFolder; }
            set { _localSourceFolder = value; }
        }

        /// <summary>
        /// Gets the identifiers for end of life messages which the user has suppressed.
        /// </summary>
        internal List<string> SuppressedEndOfLifeMessageIds { get { return _suppressedEndOfLifeMessageIds; } }

        /// <summary>
        /// Gets whether a local source folder is supposed to be used.
        /// </summary>
        internal bool UseLocalSourceFolder
        {
            get { return _useLocalSourceFolder; }
            set { _useLocalSourceFolder = value; }
        }

        /// <summary>
        /// Gets languages which the user has specified.
        /// </summary>
        internal CommaDelimitedStringCollection UserSpecifiedLanguages
        {
            get { return _userSpecifiedLanguages; }
            set { _userSpecifiedLanguages = value; }
        }

        /// <summary>
        /// Gets the filter setting for the age of recommended products.
        /// </summary>
        public int ValidAgeOfRecommendedProductsFilter { get => _validAgeOfRecommendedProductsFilter; set => _validAgeOfRecommendedProductsFilter = value; }

        /// <summary>
        /// Gets the collection of languages which are to be displayed in the UI.
        /// </summary>
        /// <param name="wsusServer">The WSUS server for which languages should be filtered.</param>
        /// <returns>Collection of languages which are to be displayed; or null, if all the languages are to be displayed.</returns>
        public Task<StringCollection> LanguagesToDisplayAsync(WsusServer wsusServer)
        {
            // All, Unspecified and any other value return null, which callers take as "show every
            // language".
            switch (_languageOptionForDisplay)
            {
                case LanguageDisplayOption.BasedOnSup:
                    return WsusFacade.FindWsusLanguagesAsync(wsusServer);

                case LanguageDisplayOption.UserSpecified:
                    // The live collection is returned, not a copy, so changes by the caller alter
                    // these settings.
                    return Task.FromResult((StringCollection)_userSpecifiedLanguages);
            }

            return Task.FromResult((StringCollection)null);
        }

        /// <summary>
        /// Loads the settings stored in a database to the in-memory object model.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token.</param>
        internal async Task LoadAsync(CancellationToken cancellationToken)
        {
            IReadOnlyDictionary<string, string> userSettings;

            using (var repository = new UserSettingsRepository(_userPrincipalName))
            {
                userSettings = await repository.LoadAsync(cancellationToken).ConfigureAwait(false);
            }

            SetUserSettings(userSettings);
            HasStoredSettings = userSettings.Count > 0;
        }

        /// <summary>
        /// Whether the last load found settings stored for this user.
        /// </summary>
        internal bool HasStoredSettings { get; private set; }

        /// <summary>
        /// Saves the settings to a database.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token.</param>
        internal async Task SaveAsync(CancellationToken cancellationToken)
        {
            IReadOnlyCollection<UserSettingsAccessor> accessors = ToAccessors();

            using (var repository = new UserSettingsRepository(_userPrincipalName))
            {
                await repository.SaveAsync(accessors, cancellationToken).ConfigureAwait(false);
            }
        }

        private void SetUserSettings(IReadOnlyDictionary<string, string> userSettings)
        {
            string GetValue(string key) => userSettings.TryGetValue(key, out string value) ? value : null;

            _copyAllDownloadsToLocalSource = string.Equals(bool.TrueString, GetValue(nameof(CopyAllDownloadsToLocalSource)), StringComparison.OrdinalIgnoreCase);
            _languageOptionForDisplay = LanguageDisplayOptionExtensions.Parse(GetValue(nameof(LanguageOptionForDisplay)));
            _localSourceFolder = GetValue(nameof(LocalSourceFolder));
            _applicationSourceFolder = GetValue(nameof(ApplicationSourceFolder));
            _useLocalSourceFolder = string.Equals(bool.TrueString, GetValue(nameof(UseLocalSourceFolder)), StringComparison.OrdinalIgnoreCase);

            string storedValue = GetValue(nameof(UserSpecifiedLanguages));
            // The collection is cleared in place rather than replaced, so references handed out
            // earlier stay valid.
            _userSpecifiedLanguages.Clear();
            if (storedValue != null)
            {
                // Empty entries are dropped but entries are not trimmed, so "en, de" keeps " de"
                // with its leading space.
                _userSpecifiedLanguages.AddRange(storedValue.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            }

            storedValue = GetValue(nameof(SuppressedEndOfLifeMessageIds));

            // A new list replaces the old one, so a list obtained before loading no longer
            // reflects these settings.
            _suppressedEndOfLifeMessageIds = storedValue != null
                ? storedValue.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList()
                : new List<string>();

            // Default to version that was default when feature was implemented
            string latestVersionSuppressed = GetValue(nameof(LatestUpdateVersionSuppressed));
            LatestUpdateVersionSuppressed = string.IsNullOrEmpty(latestVersionSuppressed) ? "0.0.0.0" : latestVersionSuppressed;

            if (!int.TryParse(GetValue(nameof(ValidAgeOfRecommendedProductsFilter)), out _validAgeOfRecommendedProductsFilter))
            {
                // A missing or non-numeric value falls back to 7.
                _validAgeOfRecommendedProductsFilter = 7;
            }
        }

        private IReadOnlyCollection<UserSettingsAccessor> ToAccessors()
        {
            StringBuilder csv = new StringBuilder();
            // Every id is followed by a comma, so ["a","b"] is stored as "a,b,". Loading drops the
            // trailing empty entry, but an id that itself contains a comma would come back split.
            SuppressedEndOfLifeMessageIds?.ForEach(item => csv.Append(item + ","));

            return new[]
            {
                new UserSettingsAccessor(nameof(CopyAllDownloadsToLocalSource), _copyAllDownloadsToLocalSource.ToString(CultureInfo.InvariantCulture), _userPrincipalName),
                new UserSettingsAccessor(nameof(LanguageOptionForDisplay), _languageOptionForDisplay.ToUnlocalizedString(), _userPrincipalName),
                new UserSettingsAccessor(nameof(LocalSourceFolder), _localSourceFolder, _userPrincipalName),
                new UserSettingsAccessor(nameof(UseLocalSourceFolder), _useLocalSourceFolder.ToString(CultureInfo.InvariantCulture), _userPrincipalName),
                new UserSettingsAccessor(nameof(ApplicationSourceFolder), _applicationSourceFolder, _userPrincipalName),
                new UserSettingsAccessor(nameof(UserSpecifiedLanguages), _userSpecifiedLanguages.ToString(), _userPrincipalName),
                new UserSettingsAccessor(nameof(LatestUpdateVersionSuppressed), LatestUpdateVersionSuppressed, _userPrincipalName),
                new UserSettingsAccessor(nameof(SuppressedEndOfLifeMessageIds), csv.ToString(), _userPrincipalName),
                new UserSettingsAccessor(nameof(ValidAgeOfRecommendedProductsFilter), ValidAgeOfRecommendedProductsFilter.ToString(CultureInfo.InvariantCulture), _userPrincipalName)
            };
        }
    }
}
