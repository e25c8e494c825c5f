/*
 * Shows a licensing dialog with LEA, ST and trial routes plus a close button, and on show may open
 * one of these flows automatically. OnShownAsync stores the deduced license method, hides the LEA
 * rows when that feature is off, then hands off to ShowChildFormAsync, which reads the stored
 * method. The buttons and the automatic path share the same three launch methods, each handing the
 * flow to ActivationPresenter and then either clearing licence data or closing the dialog.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Activation
{
	internal sealed partial class LaunchForm : STForm
	{
		/// <summary>
		/// Assigned in OnShownAsync just before ShowChildFormAsync reads it, so that order must
		/// hold.
		/// </summary>
		LicenseMethod _initialLicenseType;

		internal LaunchForm()
		{
			InitializeComponent();
		}

		protected override Task OnShownAsync()
		{
			_initialLicenseType = Controllers.Licensing.Licensing.DeduceLicenseMethod();

			// Only the visible rows change; the automatic switch in ShowChildFormAsync does not
			// check this flag.
			if(!Features.AllowLeaLicensing)
			{
				lcLblSupportIntro.SetVisibility(false);
				grpLea.SetVisibility(false);
			}	
			
			// The returned task completes once any automatic launch has finished.
			return ShowChildFormAsync();
		}

		protected override void SetResources()
		{
			SetIcon(Icons.Activation);

			// Each text fills its resource format with the branded short product name, formatted
			// with the current culture.
			Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
				Properties.Resources.ActivationTitle_1, Branded.ShortProductName);

			lblSupportIntro.Text = ActivationPresenter.GetHtmlFormattedActivationAssistanceString();
			lblLeaInstructions.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
				Properties.Resources.LauncherLeaInstruction_1, Branded.ShortProductName);
			lblSTInstructions.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
				Properties.Resources.LauncherStInstructions_1, Branded.ShortProductName);
			lblTrialInstructions.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
				Properties.Resources.LauncherTrialInstructions_1, Branded.ShortProductName);
		}

		protected override void ToggleUIWhileLoading(bool enabled)
		{
			if(enabled)
			{
				StopBusyIndicator();
			}
			else
			{
				StartBusyIndicator();
			}
		}

		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", 
			Justification = "Objects are disposed of in FormClosed")]
		protected override void Dispose(bool disposing)
		{
			// SetCanceled runs on every Dispose call, whether disposing is true or false.
			SetCanceled();

			if(components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void BtnCloseClick(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The handler is async void because Click handlers must return void; ConfigureAwait(true)
		/// resumes on the UI thread, where Close and control access must run.
		/// </summary>
		private async void BtnLeaLaunchClickAsync(object sender, EventArgs e)
		{
			await LaunchLeaFormAsync().ConfigureAwait(true);
		}

		private async void BtnSTLaunchClickAsync(object sender, EventArgs e)
		{
			await LaunchSTFormAsync().ConfigureAwait(true);
		}

		private async void BtnTrialClickAsync(object sender, EventArgs e)
		{
			await LaunchTrialFormAsync().ConfigureAwait(true);
		}

		private async Task LaunchLeaFormAsync()
		{
			// A true result clears the stored LEA data and then the MELRERO licence; a false
			// result closes this dialog. The MELRERO and trial launchers follow the same rule.
			if(ActivationPresenter.LaunchLeaForm(this))
			{
				new LeaStorageStrategy().ClearData();
				await ActivationManager.ClearSTLicenseAsync().ConfigureAwait(true);
			}
			else
			{
				Close();
			}
		}

		private async Task LaunchSTFormAsync()
		{
			// The ST route also clears the stored LEA data before clearing the ST licence.
			if(ActivationPresenter.LaunchSTForm(this))
			{
				new LeaStorageStrategy().ClearData();
				await ActivationManager.ClearSTLicenseAsync().ConfigureAwait(true);
			}
			else
			{
				Close();
			}
		}

		private async Task LaunchTrialFormAsync()
		{
			if(ActivationPresenter.LaunchTrialForm(this))
			{
				new LeaStorageStrategy().ClearData();
				await ActivationManager.ClearSTLicenseAsync().ConfigureAwait(true);
			}
			else
			{
				Close();
			}
		}

		private void LblSupportIntroHyperlinkClick(object sender, DevExpress.Utils.HyperlinkClickEventArgs e)
		{
			ActivationPresenter.LaunchSupportUri(this);
		}

		/// <summary>
		/// Runs once per show, after the fields set in OnShownAsync are in place.
		/// </summary>
		private async Task ShowChildFormAsync()
		{
			ToggleUIWhileLoading(true);

			// Only MELRERO and LEA open a flow on their own. None, and any unknown value (which is
			// logged), leave the dialog open for the user to choose.
			switch(_initialLicenseType)
			{
				case LicenseMethod.ST:
					await LaunchSTFormAsync().ConfigureAwait(true);
					break;
				case LicenseMethod.LEA:
					await LaunchLeaFormAsync().ConfigureAwait(true);
					break;
				case LicenseMethod.None:
					break;
				default:
					Controllers.Logging.WriteLog("Unknown license type '{0}'.", _initialLicenseType);
					break;
			}
		}
	}
}
