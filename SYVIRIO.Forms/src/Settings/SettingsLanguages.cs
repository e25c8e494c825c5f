/*
 * Runs a settings page where the user picks which update languages are shown: all of them, those
 * enabled on the WSUS server, or a hand-picked set. When the page loads, Populate reads the
 * available and server-enabled language codes through the WSUS connection and fills a bound list
 * of LanguageItem rows. It then checks the radio button that matches the stored option, and that
 * button's CheckedChanged handler rewrites each row's Show flag. UpdateSettings writes the radio
 * choice, and in user-select mode the shown rows, back into the shared SettingsData and reports
 * whether anything changed. ValidateSettings rejects user-select mode when no row is shown.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;

using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using SYVIRIO.Forms.Properties;

namespace SYVIRIO.Forms.Settings
{
    sealed partial class SettingsLanguages : SettingsPageBase
    {
        /// <summary>
        /// The grid is bound to this one list, which Populate clears and refills in place.
        /// </summary>
        readonly BindingList<LanguageItem> _languages;
        internal bool ConnectedToWsus { get; set; }

        readonly SettingsData _settingsData;
        readonly string _languagesTabTitle;
        readonly IWsusConnection _wsusConnection;

        public SettingsLanguages()
        {
            InitializeComponent();
        }

        internal SettingsLanguages(SettingsData settingsData, string languagesTabTitle, IWsusConnection wsusConnection)
            : this()
        {
            _settingsData = settingsData;
            _languagesTabTitle = languagesTabTitle;
            _wsusConnection = wsusConnection;
            _languages = new BindingList<LanguageItem>();
            // Starts true only when a connection was supplied; because it has a setter, callers
            // can change it before Populate runs.
            ConnectedToWsus = _wsusConnection != null;
        }

        /// <summary>
        /// Reads the option from the radio buttons, so it gives All both when that button is
        /// checked and when none is.
        /// </summary>
        LanguageDisplayOption SelectedLanguageDisplayOption
        {
            get
            {
                if (rbLanguagesBasedOnWsus.Checked)
                    return LanguageDisplayOption.BasedOnWsus;
                if (rbLanguagesSelected.Checked)
                    return LanguageDisplayOption.UserSelect;
                return LanguageDisplayOption.All;
            }
        }

        internal void Populate()
        {
            if (ConnectedToWsus)
            {
                lcCantConnectToWsus.SetVisibility(false);
                gcLanguages.Enabled = true;
                rbLanguagesAll.Enabled = true;
                rbLanguagesBasedOnWsus.Enabled = true;
                rbLanguagesSelected.Enabled = true;
                labelWsusLanguages.Enabled = true;
                IWsusAccessor accessor = _wsusConnection.CreateAccessor();
                System.Collections.Specialized.StringCollection availableLanguages = accessor.AvailableLanguages();
                System.Collections.Specialized.StringCollection wsusLanguages = accessor.WsusLanguages();
                // The WSUS-languages label is shown only when the server-enabled list is null; in
                // that case every available language counts as WSUS-enabled at the line below.
                lcWsusLanguages.SetVisibility(wsusLanguages == null);
                if (availableLanguages == null)
                {
                    // Returning here skips rebinding and the radio refresh, so the grid keeps its
                    // previous contents.
                    DisableLanguages();
                    return;
                }
                _languages.Clear();
                foreach (string lc in availableLanguages)
                {
                    bool wsusLanguage = wsusLanguages == null || wsusLanguages.Contains(lc);
                    // The culture is built from the first two characters, so a code such as "de"
                    // is shown as its culture display name followed by "(de)"; a code shorter than
                    // two characters makes Substring throw.
                    string display = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", new CultureInfo(lc.Substring(0, 2)).DisplayName, lc);
                    // The initial Show flag follows the stored option; in user-select mode it is
                    // true only for codes already saved.
                    bool show = _settingsData.LanguageDisplayOption == LanguageDisplayOption.All ||
                        (_settingsData.LanguageDisplayOption == LanguageDisplayOption.BasedOnWsus && wsusLanguage) ||
                        (_settingsData.LanguageDisplayOption == LanguageDisplayOption.UserSelect && _settingsData.UserSpecifiedLanguages.Contains(lc));
                    _languages.Add(new LanguageItem(lc, display, wsusLanguage, show));
                }
            }
            else
                DisableLanguages();
            gcLanguages.DataSource = _languages;
            RefreshLanguagesGrid();
        }

        /// <summary>
        /// Returns ChangeTypes.Languages if either the option or the user-picked set differs from
        /// what is saved, and applies the changes to _settingsData as it goes.
        /// </summary>
        internal ChangeTypes UpdateSettings()
        {
            ChangeTypes languagesChanged = ChangeTypes.None;
            if (_settingsData.LanguageDisplayOption != SelectedLanguageDisplayOption)
            {
                languagesChanged = ChangeTypes.Languages;
                _settingsData.LanguageDisplayOption = SelectedLanguageDisplayOption;
            }
            if (SelectedLanguageDisplayOption == LanguageDisplayOption.UserSelect)
            {
                // Equal counts plus every shown code being saved means the sets match. For
                // example, with saved {en, de} and shown {en, fr}, the counts are both 2, but fr
                // is not saved, so a change is reported.
                if (_languages.Count(item => item.Show) != _settingsData.UserSpecifiedLanguages.Count)
                    languagesChanged = ChangeTypes.Languages;
                else if (_languages.Any(item => item.Show && !_settingsData.UserSpecifiedLanguages.Contains(item.LanguageCode)))
                    languagesChanged = ChangeTypes.Languages;
                // This also fires when only the option changed, so switching into user-select mode
                // always rewrites the saved list.
                if (languagesChanged != ChangeTypes.None)
                {
                    _settingsData.UserSpecifiedLanguages.Clear();
                    foreach (LanguageItem item in _languages.Where(item => item.Show))
                        _settingsData.UserSpecifiedLanguages.Add(item.LanguageCode);
                }
            }
            return languagesChanged;
        }

        internal void ValidateSettings(StringBuilder errors)
        {
            // Only user-select mode can leave zero rows shown; when errors is null, nothing is
            // reported.
            if (rbLanguagesSelected.Checked && !_languages.Any(item => item.Show))
            {
                errors?.AppendFormat(CultureInfo.CurrentCulture, Resources.ErrorTabLabel_1, _languagesTabTitle);
                errors?.AppendLine();
                errors?.AppendLine(string.Format(CultureInfo.CurrentCulture, Resources.NoLanguagesSelected_1, _languagesTabTitle));
            }
        }

        /// <summary>
        /// Applies the shared grid defaults when the page loads; nothing here is awaited.
        /// </summary>
        protected override Task OnLoadAsync()
        {
            gcLanguages.SetDefaultAppearance();
            gcLanguages.SetDefaultColumnValues();

            return Task.CompletedTask;
        }

        protected override void SetResources()
        {
            // Binds the columns by property name, so renaming a LanguageItem property keeps them
            // in step.
            colLanguage.FieldName = nameof(LanguageItem.Language);
            colWsus.FieldName = nameof(LanguageItem.WsusEnabled);
            colDisplay.FieldName = nameof(LanguageItem.Show);
        }

        void DisableLanguages()
        {
            lcCantConnectToWsus.SetVisibility(true);
            gcLanguages.Enabled = false;
            rbLanguagesAll.Enabled = false;
            rbLanguagesBasedOnWsus.Enabled = false;
            rbLanguagesSelected.Enabled = false;
            labelWsusLanguages.Enabled = false;
        }

        void gvLanguages_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Only the two checkbox columns are restyled; a read-only column gets the skin's
            // read-only color and an editable one gets its "Menu" color.
            if (string.Equals(e.Column.FieldName, nameof(LanguageItem.WsusEnabled), StringComparison.Ordinal) ||
                string.Equals(e.Column.FieldName, nameof(LanguageItem.Show), StringComparison.Ordinal))
            {
                Skin skin = CommonSkins.GetSkin(UserLookAndFeel.Default.ActiveLookAndFeel);
                e.Appearance.BackColor = e.Column.ReadOnly ? skin.Colors[CommonColors.ReadOnly] : skin.Colors["Menu"];
            }
        }

        void OnLanguageRadioButtonChanged(object sender, EventArgs e)
        {
            // All three buttons share this handler; the button that is being unchecked also raises
            // it and is ignored, so only the newly checked button takes effect.
            STRadioButton rb = sender as STRadioButton;
            if (rb == null || !rb.Checked)
                return;
            bool allowEdit = false;
            // Matches on the control's Name, which the designer sets to the field name, so nameof
            // gives the right case label.
            switch (rb.Name)
            {
                case nameof(rbLanguagesAll):
                    foreach (LanguageItem item in _languages)
                        item.Show = true;
                    break;
                case nameof(rbLanguagesBasedOnWsus):
                    foreach (LanguageItem item in _languages)
                        item.Show = item.WsusEnabled;
                    break;
                case nameof(rbLanguagesSelected):
                    allowEdit = true;
                    // Restores the saved picks and discards any ticks the user made earlier in the
                    // session that were not saved.
                    if (_settingsData.UserSpecifiedLanguages != null)
                        foreach (LanguageItem item in _languages)
                            item.Show = _settingsData.UserSpecifiedLanguages.Contains(item.LanguageCode);
                    break;
                default:
                    break;
            }
            // The Show checkboxes can be edited only in user-select mode.
            colDisplay.OptionsColumn.ReadOnly = !allowEdit;
            gvLanguages.RefreshData();
        }

        void RefreshLanguagesGrid()
        {
            switch (_settingsData.LanguageDisplayOption)
            {
                case LanguageDisplayOption.All:
                    rbLanguagesAll.Checked = true;
                    break;
                // An Unknown stored option falls back to the WSUS-based choice.
                case LanguageDisplayOption.Unknown:
                case LanguageDisplayOption.BasedOnWsus:
                    rbLanguagesBasedOnWsus.Checked = true;
                    break;
                case LanguageDisplayOption.UserSelect:
                    rbLanguagesSelected.Checked = true;
                    break;
            }
        }

        void SettingsLanguagesLoad(object sender, EventArgs e)
        {
            Populate();
        }
    }
}
