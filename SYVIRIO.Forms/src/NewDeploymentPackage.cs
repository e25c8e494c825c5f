/*
 * Creates a deployment package through SCCM commands and assigns it to the distribution points the
 * user picks. Loading fills the priority list, keeps a snapshot of the packages that already
 * exist, and maps each distribution point's name to its path. The Add button validates the input,
 * which includes checking the source path against that snapshot. It then creates the package,
 * finds it again to get its PackageId, and adds it to each selected distribution point. Each load
 * or add opens its own command object from the factory and disposes it when done.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MELRERO.Core;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    public sealed partial class NewDeploymentPackage : STForm
    {
        private readonly ISccmCommandsFactory _sccmCommandsFactory;
        private readonly ISccmConnection _sccmConnection;
        /// <summary>
        /// Maps each distribution point's display name, as shown in the list box, to the path that
        /// is passed when the package is added to that point.
        /// </summary>
        private readonly Dictionary<string, string> _distributionPoints = new Dictionary<string, string>();
        /// <summary>
        /// Snapshot of the packages taken in OnLoadAsync. It is null until load runs, and both the
        /// source-path uniqueness check and the lookup of the new package read it.
        /// </summary>
        private IReadOnlyList<DeploymentPackage> _existingPackages;

        public NewDeploymentPackage(ISccmCommandsFactory sccmCommandsFactory, ISccmConnection sccmConnection)
        {
            // Only the factory is checked; the connection is stored as given and passed to every
            // CreateSccmCommands call.
            Argument.NotNull(sccmCommandsFactory, "sccmCommandsFactory");

            _sccmCommandsFactory = sccmCommandsFactory;
            _sccmConnection = sccmConnection;

            InitializeComponent();
        }

        protected override Task OnLoadAsync()
        {
            cmbPriority.Add(Properties.Resources.High);
            cmbPriority.Add(Properties.Resources.Medium);
            cmbPriority.Add(Properties.Resources.Low);
            // Index 1 makes Medium the default. BtnAddClick turns the index into a priority by
            // adding 1, so High gives 1, Medium 2 and Low 3.
            cmbPriority.SelectedIndex = 1;

            // The snapshot must be taken before the package can be created, because BtnAddClick
            // uses it to tell the new package apart from ones with the same name.
            using (var sccmCommands = _sccmCommandsFactory.CreateSccmCommands(_sccmConnection))
            {
                FindExistingPackages(sccmCommands);
                PopulateDistributionPoints(sccmCommands);
            }

            // All the loading work runs synchronously before this already-completed task is
            // returned.
            return Task.CompletedTask;
        }

        private void BtnAddClick(object sender, EventArgs e)
        {
            // Every click is counted, even those that then fail validation.
            StateEventAggregator.Publish<TelemetryMessage>(
                new TelemetryMessage(TelemetryCategory.Feature,
                    "forms.NewDeploymentPackage.BtnAddClick"));

            if (!ValidateInput())
            {
                StateEventAggregator.Publish<TelemetryMessage>(
                    new TelemetryMessage(TelemetryCategory.Error,
                        "forms.NewDeploymentPackage.BtnAddClick.FormValidation.Failure"));
                return;
            }

            using (var sccmCommands = _sccmCommandsFactory.CreateSccmCommands(_sccmConnection))
            {
                // If the combo box has no selection, SelectedIndex is -1 and the priority passed
                // is 0.
                if (!sccmCommands.CreateDeploymentPackage(txtName.Text, txtDescription.Text, txtSource.Text,
                    cmbPriority.SelectedIndex + 1, chkDifferential.Checked))
                {
                    StateEventAggregator.Publish<TelemetryMessage>(
                        new TelemetryMessage(TelemetryCategory.Error,
                            "forms.NewDeploymentPackage.BtnAddClick.CreateDeploymentPackage.Failure"));
                    TaskDialog.ShowOkError(this, Properties.Resources.FailedToAddDeploymentPackage);
                    return;
                }

                // Finds the new package again by its exact, case-sensitive name to get its
                // PackageId, skipping packages that already existed when the dialog loaded.
                // First throws if no such package with that name comes back.
                var record = sccmCommands.FindDeploymentPackages()
                    .First(item => string.Equals(item.Name, txtName.Text, StringComparison.Ordinal)
                        && _existingPackages.All(existing => !Equals(existing.PackageId, item.PackageId)));

                // Each selected item's text is a key of _distributionPoints, because
                // PopulateDistributionPoints adds the same name to both the list box and the
                // dictionary.
                foreach (var selectedItem in listDistributionPoints.SelectedItems)
                {
                    var path = _distributionPoints[selectedItem.ToString()];
                    sccmCommands.AddDeploymentPackageToDistributionPoint(record.PackageId, path);
                }
            }

            // Only the success path gets here; every failure returns earlier and leaves the dialog
            // open so the user can correct the input.
            Close();
        }

        private void BtnBrowseClick(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog {ShowNewFolderButton = true})
            {
                // If the user cancels or closes the folder dialog, the existing source text is
                // left unchanged.
                if (dialog.ShowDialog(Parent) != DialogResult.OK)
                {
                    return;
                }

                var path = dialog.SelectedPath.Trim();
                // A local folder such as C:\Pkg builds a file URI whose IsUnc is false, so it is
                // converted. A path such as \\srv\share is already UNC and is kept as selected.
                if (!new Uri(path).IsUnc)
                {
                    path = FileAndFolderUtilities.ConvertToUnc(path);
                }

                txtSource.Text = path;
            }
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        private void FindExistingPackages(ISccmDeploymentCommands sccmCommands)
        {
            _existingPackages = sccmCommands.FindDeploymentPackages();
        }

        private void PopulateDistributionPoints(ISccmDeploymentCommands sccmCommands)
        {
            // Dictionary.Add throws ArgumentException if two distribution points share a name.
            foreach (var distributionPoint in sccmCommands.FindDistributionPoints())
            {
                _distributionPoints.Add(distributionPoint.Name, distributionPoint.Path);
                listDistributionPoints.Items.Add(distributionPoint.Name);
            }
        }

        /// <summary>
        /// The checks run in a fixed order: name, source present, UNC form, folder exists, source
        /// unique, at least one distribution point. The first failure shows a single error and
        /// returns false, so the later checks do not run.
        /// </summary>
        private bool ValidateInput()
        {
            StateEventAggregator.Publish<TelemetryMessage>(
                new TelemetryMessage(TelemetryCategory.Feature,
                    "forms.NewDeploymentPackage.ValidateInput"));

            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                StateEventAggregator.Publish<TelemetryMessage>(
                    new TelemetryMessage(TelemetryCategory.Error,
                        "forms.NewDeploymentPackage.ValidateInput.EmptyName.Failure"));
                TaskDialog.ShowOkError(this,
                    string.Format(CultureInfo.CurrentCulture, Properties.Resources.FieldIsRequired_1, lblName.Text));
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtSource.Text))
            {
                StateEventAggregator.Publish<TelemetryMessage>(
                    new TelemetryMessage(TelemetryCategory.Error,
                        "forms.NewDeploymentPackage.ValidateInput.EmptySourcePath.Failure"));
                TaskDialog.ShowOkError(this,
                    string.Format(CultureInfo.CurrentCulture, Properties.Resources.FieldIsRequired_1, lblSource.Text));
                return false;
            }

            if (!FileAndFolderUtilities.IsValidUncPath(txtSource.Text))
            {
                StateEventAggregator.Publish<TelemetryMessage>(
                    new TelemetryMessage(TelemetryCategory.Error,
                        "forms.NewDeploymentPackage.ValidateInput.SourceNotValidUncPath.Failure"));
                TaskDialog.ShowOkError(this, Properties.Resources.MustBeUncPath, lblSource.Text);
                return false;
            }

            // Directory.Exists is evaluated from this machine, so the share must be reachable with
            // the current user's access.
            if (!Directory.Exists(txtSource.Text))
            {
                StateEventAggregator.Publish<TelemetryMessage>(
                    new TelemetryMessage(TelemetryCategory.Error,
                        "forms.NewDeploymentPackage.ValidateInput.SourcePathDoesNotExist.Failure"));
                TaskDialog.ShowOkError(this, Properties.Resources.SourcePathAccessError);
                return false;
            }

            if (!ValidateUniqueSourcePath())
            {
                StateEventAggregator.Publish<TelemetryMessage>(
                    new TelemetryMessage(TelemetryCategory.Error,
                        "forms.NewDeploymentPackage.ValidateInput.SourceNotUnique.Failure"));
                TaskDialog.ShowOkError(this, Properties.Resources.SourcePathMustBeUnique);
                return false;
            }

            if (listDistributionPoints.SelectedItems.Count == 0)
            {
                StateEventAggregator.Publish<TelemetryMessage>(
                    new TelemetryMessage(TelemetryCategory.Error,
                        "forms.NewDeploymentPackage.ValidateInput.NoDistributionPointSelected.Failure"));
                TaskDialog.ShowOkError(this,Properties.Resources.MustChooseAtLeastOneDistributionPoint);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejects the source if it is a prefix of any existing package's source path, or the other
        /// way round, ignoring case. For example, an existing \\srv\pkg\app and a new
        /// \\srv\pkg\app\v2 give false. Because the match is a plain string prefix, \\srv\pkg\app2
        /// also conflicts with \\srv\pkg\app. With no existing packages the method returns true.
        /// </summary>
        private bool ValidateUniqueSourcePath()
        {
            foreach (var package in _existingPackages)
            {
                string longerPath;
                string shorterPath;

                // When both paths have the same length, the first branch is taken, and StartsWith
                // then succeeds only when the two paths are equal ignoring case.
                if (package.SourcePath.Length >= txtSource.Text.Length)
                {
                    longerPath = package.SourcePath;
                    shorterPath = txtSource.Text;
                }
                else
                {
                    longerPath = txtSource.Text;
                    shorterPath = package.SourcePath;
                }

                if (longerPath.StartsWith(shorterPath, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
