/*
 * Settings page that shows the saved revisions download option as three radio buttons and hosts
 * the catalog control (manageCatalogs1). Use the constructor that takes arguments, because
 * PopulateAsync and UpdateSettings read _settingsData and _sccmConnection, which the parameterless
 * constructor leaves unset. OnLoadAsync runs PopulateAsync, which checks the matching radio
 * button, binds the catalog control and awaits its population. UpdateSettings writes the chosen
 * option back and returns whatever the catalog control reports from saving.
 */
namespace SYVIRIO.Forms.Settings
{
    using System ;
    using System.Globalization ;
    using System.IO ;
    using System.Threading.Tasks ;

    using DevExpress.XtraLayout ;
    using MELRERO.Core ;
    using SYVIRIO.Branding ;
    using SYVIRIO.Controllers ;
    using SYVIRIO.Controllers.Settings ;
    using SYVIRIO.Controllers.Wmi ;
    using SYVIRIO.Forms.Properties ;
    using SYVIRIO.UserControls ;
    using Resources = SYVIRIO.Forms.Properties.Resources ;

    /// <summary>
    /// This page handles the catalog settings.
    /// </summary>
    public sealed partial class SettingsCatalogs : SettingsPageBase
    {
        /// <summary>
        /// Passed on to PopulateCatalogsAsync so the catalog control can enable or disable the
        /// containing form.
        /// </summary>
        private readonly Action<bool>   _parentEnable ;
        private readonly ISccmConnection    _sccmConnection ;
        private readonly SettingsData   _settingsData ;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsCatalogs()
        {
            InitializeComponent() ;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="settingsData">The settings data</param>
        /// <param name="parentEnable">The setting to enable the container</param>
        /// <param name="sccmConnection">The SCCM connection</param>
        public SettingsCatalogs(SettingsData settingsData, Action<bool> parentEnable, ISccmConnection sccmConnection)
            : this()
        {
            // Only the connection is checked here; the other two arguments are stored as given.
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            _parentEnable  = parentEnable;
            _settingsData  = settingsData;
            _sccmConnection = sccmConnection;
        }

        /// <summary>
        /// Update the settings for the form.
        /// </summary>
        /// <returns><see cref="ChangeTypes"/></returns>
        public ChangeTypes UpdateSettings()
        {
            // Revision option.
            if (rbRevisionsUpdate.Checked)
            {
                _settingsData.RevisionsUIDownloadOption = RevisionsOption.UpdateAlways ;
            }
            else
            {
                // Update takes priority when checked; otherwise Prompt or Ignore is stored. If no
                // button is checked, Ignore is stored.
                _settingsData.RevisionsUIDownloadOption = rbRevisionsPrompt.Checked ? RevisionsOption.Prompt : RevisionsOption.Ignore ;
            }

            // The change types come entirely from the catalog control's save.
            return manageCatalogs1.SaveCatalogSettings() ;
        }

        /// <summary>
        /// Validate the setting for the form when the form closes and while closing take appropriate action.
        /// </summary>
        /// <returns>Whether or not the form is enabled.</returns>
        public bool ValidateSettingsOnFormClose()
        {
            // While an import is running, it is cancelled and false is returned; otherwise any
            // operation is still cancelled and true is returned.
            if (manageCatalogs1.ImportingCatalog)
            {
                manageCatalogs1.CancelOperation();
                return false ;
            }

            manageCatalogs1.CancelOperation() ;
            return true ;
        }

        protected override async Task OnLoadAsync()
        {
            try
            {
                // ConfigureAwait(true) resumes on the UI thread, so the layout item visibility
                // changes below touch controls from their own thread.
                await PopulateAsync().ConfigureAwait(true) ;

                // If the file was not downloaded, display the message on the UI.
                if (!File.Exists(Path.Combine(PropertiesController.DataFilesLocation, Branded.CatalogFileName)))
                {
                    // The error label is shown when population finishes but the catalog file is
                    // absent from the data files folder.
                    lcErrorDownloadingCatalogs.SetVisibility(true) ;
                }
            }
            catch (FileNotFoundException fileException)
            {
                // Only a missing file is caught and logged with its name; any other exception
                // propagates and skips the completion log.
                Logging.WriteLog(Resources.FileNotFound, fileException.FileName);
                lcErrorDownloadingCatalogs.SetVisibility(true) ;
            }

            Logging.WriteLog(Resources.CatalogLoadCompleted);
        }

        protected override void SetResources()
        {
            // Fills the warning text's placeholder with the branded auto-publish name for the
            // current culture.
            labelAutoRevisionWarning.Text = string.Format(CultureInfo.CurrentCulture,
                                                          Resources.RevisionsWillNotBeApplied_1,
                                                          Branded.AutoPublishLoggingName);
        }

        private Task PopulateAsync()
        {
            // Hidden first so each load starts without a stale error from an earlier attempt.
            lcErrorDownloadingCatalogs.SetVisibility(false);

            switch (_settingsData.RevisionsUIDownloadOption)
            {
                case RevisionsOption.UpdateAlways :
                    rbRevisionsUpdate.Checked = true ;
                    break ;

                case RevisionsOption.Ignore :
                    rbRevisionsIgnore.Checked = true ;
                    break ;

                case RevisionsOption.Prompt :
                    rbRevisionsPrompt.Checked = true ;
                    break;

                // An unrecognised option leaves the radio buttons as they are.
                default :
                    break ;
            }

            // Binding must come before population, which works on the bound connection and
            // settings.
            manageCatalogs1.Bind(_sccmConnection, _settingsData);
            return manageCatalogs1.PopulateCatalogsAsync(_parentEnable) ;
        }

        /// <summary>
        /// Dispose of this instance.
        /// </summary>
        /// <param name="disposing">true if disposing managed, unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null check skips disposing it.
            if (disposing && components != null)
            {
                components.Dispose() ;
            }
            base.Dispose(disposing) ;
        }
    }
}
