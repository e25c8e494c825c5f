/*
 * Dialog in which the user checks which update catalogs are active. OnLoadAsync reads the catalog
 * index from disk into _catalogs. Without the optional-catalogs license, it forces only
 * Calvavex-type catalogs active. OnShownAsync, which needs _catalogs already loaded, lists the
 * imported or Automatic catalogs by name and snapshots each one's active state. BtnOkClick
 * compares the checked boxes to that snapshot, writes back differences, then saves and publishes a
 * catalogs settings message.
 */
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SYVIRIO.Forms
{
    public sealed partial class CatalogChooser : SYVIRIO.UserControls.STControls.STForm
    {
        #region Properties


        #region Public Properties
        /// <summary>
        /// False unless OK was accepted with at least one checked state differing from its
        /// snapshot; cancel and manage leave it false.
        /// </summary>
        public bool ChangesMade
        {
            get { return _changesMade; }
        }

        #endregion

        #endregion

        #region Fields


        #region Private Fields

        /// <summary>
        /// Set only by the parameterized constructor and handed on to the settings dialog; the
        /// parameterless constructor leaves it null.
        /// </summary>
        private readonly ISccmConnection _sccmConnection;

        private UpdatesCatalogCollection _catalogs;
        private bool _changesMade;

        #endregion

        #endregion

        #region Methods


        #region Public Methods

        public CatalogChooser() : base()
        {
            InitializeComponent();
        }

        public CatalogChooser(ISccmConnection sccmConnection)
            : this()
        {
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            _sccmConnection = sccmConnection;
        }
        #endregion

        #region Private Methods

        protected override Task OnLoadAsync()
        {
            // load the last saved collection from disk
            _catalogs = UpdatesCatalogCollectionBuilder.Create(PropertiesController.CatalogIndexFilePath);

            // if they don't have the license for the optional catalogs, only the STCatUpdates catalog
            // is active and the others show no import info.
            if (!Controllers.Licensing.Licensing.IsOptionalCatalogsLicensed)
            {
                foreach (var cat in _catalogs)
                {
                    // Calvavex catalogs become active and every other type inactive, whatever
                    // state was saved.
                    cat.Active = (cat.CatalogType == CatalogType.Calvavex);

                    if (cat.CatalogType != CatalogType.Calvavex)
                    {
                        // no info.
                        cat.LastImported = new CatalogFileInfo();
                    }
                }
            }

            // The message label appears only when the license is missing, explaining why the other
            // catalogs were switched off.
            this.lcLblMessage.SetVisibility(!Controllers.Licensing.Licensing.IsOptionalCatalogsLicensed);

            return Task.CompletedTask;
        }

        protected override Task OnShownAsync()
        {
            this.listCatalogs.BeginUpdate();
            this.listCatalogs.Items.Clear();

            // loop over the catalogs in order showing ones that have been imported or initialized.
            foreach (var cat in _catalogs.Where(cat => cat.IsImported || cat.Status == CatalogStatus.Automatic).OrderBy(cat => cat.Name))
            {
                listCatalogs.Items.Add(cat, cat.Active);
                // BtnOkClick compares each item's checked state to this snapshot, so only catalogs
                // the user toggled are written back.
                cat.ActiveWhenLoaded = cat.Active;
            }

            this.listCatalogs.EndUpdate();

            return Task.CompletedTask;
        }

        #endregion

        #region Event Handlers

        private void BtnCancelClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BtnManageClick(object sender, EventArgs e)
        {
            // user control will handle dialog.
            this.Hide();

            // The chooser is hidden while the settings dialog runs and then closed in any case, so
            // its own checked states are never applied.
            DialogPresenter.ShowSettingsDialog("pgCatalogs", _sccmConnection);

            this.Close();
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            // validate -- they must pick at least one catalog
            if (this.listCatalogs.CheckedItems.Count == 0)
            {
                // Returning here keeps the dialog open so the user can check a catalog.
                SYVIRIO.UserControls.Dialogs.TaskDialog.ShowOkError(this, Properties.Resources.MustChooseAtLeastOneCatalog);
                return;
            }

            _changesMade = false;

            // loop over all the items and determine the ones whose checked state changed.
            for (int i = 0; i < listCatalogs.Items.Count; i++)
            {
                bool check = listCatalogs.GetItemChecked(i);

                UpdatesCatalog cat = (UpdatesCatalog)listCatalogs.Items[i].Value;

                // Example: a catalog loaded active and now unchecked gives false against true, so
                // it turns inactive and ChangesMade becomes true; one toggled and toggled back
                // counts as unchanged.
                if (check != cat.ActiveWhenLoaded)
                {
                    _changesMade = true;
                    cat.Active = check;
                }
            }

            // changes were made, save catalog index and publish a notifcation.
            if (_changesMade)
            {
                // Saving and notifying happen only when something changed, so an unchanged OK
                // writes nothing.
                _catalogs.Save();

                SettingsChangedRouter.PublishWithNotificationId(StateEventAggregator.Default, new SettingsChangedMessage(ChangeTypes.Catalogs));
            }

            this.Close();
        }

        #endregion


        #endregion

    }
}
