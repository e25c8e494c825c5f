/*
 * Warns that a certificate has expired or will expire, and lets the user choose how many days to
 * wait before the next warning. SetResources builds the message and the list of day choices from
 * the CertificateChecker. OK writes the chosen date into SettingsData, saves it, and closes with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using MELRERO.Core;

using DevExpress.XtraEditors.Controls;
using SYVIRIO.UserControls;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Forms.Properties;

namespace SYVIRIO.Forms
{
    public sealed partial class CertificateWarning : UserControls.STControls.STForm
    {
        private readonly CertificateChecker _checker;
        private readonly SettingsData _settingsData;

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateWarning" /> class.
        /// </summary>
        public CertificateWarning(SettingsData settingsData, CertificateChecker checker)
        {
            Argument.NotNull(settingsData, nameof(settingsData));

            _settingsData = settingsData;
            _checker      = checker;

            InitializeComponent();
        }

        public Boolean WarningRequired => _checker.WarningRequired;

        protected override void SetResources()
        {
            lcPicWarningIcon.SetImage(SvgImages.AlertWarning, 32);

            picWarningIcon.SetImage(SvgImages.AlertWarning, new Size(32, 32));
            picWarningIcon.Properties.Appearance.BackColor = Color.Transparent;
            picWarningIcon.Properties.Appearance.Options.UseBackColor = true;
            picWarningIcon.Properties.BorderStyle = BorderStyles.NoBorder;
            picWarningIcon.Properties.ShowCameraMenuItem = CameraMenuItemVisibility.Auto;

            // A DaysToExpire of zero or less picks the expired text, which shows only the date.
            // Otherwise the remaining day count is shown as well.
            if(_checker.DaysToExpire < 1)
            {
                lblWsusExpiration.Text = String.Format(CultureInfo.CurrentCulture, Resources.CertificateIsExpired_1, _checker.ExpirationDate.ToShortDateString());
            }
            else
            {
                lblWsusExpiration.Text = String.Format(CultureInfo.CurrentCulture, Resources.CertificateWillExpire_1, _checker.DaysToExpire, _checker.ExpirationDate.ToShortDateString());
            }

            // Caps the offered delays at 90 days and at the days left. For example, 37 days left
            // gives the choices 1, 5, 10, 20, 30, and 3 days left gives just 1.
            Int64 maxValue = Math.Min(90, _checker.DaysToExpire);

            comboWarnAgain.BeginUpdate();

            comboWarnAgain.Items.Clear();
            comboWarnAgain.Items.Add(1);

            if(_checker.DaysToExpire >= 5)
            {
                comboWarnAgain.Items.Add(5);
            }

            for(Int32 i = 10; i <= maxValue; i += 10)
            {
                comboWarnAgain.Items.Add(i);
            }

            comboWarnAgain.EndUpdate();

            // The first item is always 1, so a value is always selected when OK is pressed.
            comboWarnAgain.SelectedIndex = 0;
        }

        private async void OnOkClicked(object sender, EventArgs e)
        {
            // The cast works because every item added above is a boxed Int32. The date is stored
            // in UTC.
            _settingsData.NextCertWarningDate = DateTime.UtcNow.AddDays((Int32)comboWarnAgain.SelectedItem);

            // ConfigureAwait(true) resumes on the UI thread, which setting DialogResult and
            // calling Close need.
            await _settingsData.SaveAsync(CancellationToken.None).ConfigureAwait(true);

            DialogResult = DialogResult.OK;

            Close();
        }
    }
}
