/*
 * Holds the application-wide DevExpress visual setup: theme colors read from the active skin,
 * default fonts, and two entry points. ApplyGraphicsSettings sets DPI awareness, pixel-scaled
 * fonts and visual styles, and adds DirectX painting outside a terminal server session.
 * ApplyVisualStyle enables form skins, applies the shared defaults and switches the default look
 * and feel to the named skin. The defaults run only on the first ApplyVisualStyle call, because a
 * static flag guards them.
 */
using System.Windows.Forms;
using System.Drawing;
using BaseColors = DevExpress.Skins.CommonColors;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.DirectXPaint;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;

namespace SYVIRIO.UserControls.STControls
{
	public static class STUserLookAndFeel
	{
		private const string _lookAndFeelString = "Office 2019 Colorful";
		/// <summary>
		/// Read once when the class is first used; a session change after that is not seen.
		/// </summary>
		internal static readonly bool IsTerminalServerSession = SystemInformation.TerminalServerSession;
		/// <summary>
		/// Cleared by the first ApplyDefaultVisualBehavior call, so later ApplyVisualStyle calls
		/// skip the defaults.
		/// </summary>
		private static bool _needToApplyDefaults = true;

		/// <summary>
		/// Each color getter reads the current default skin on every call, so the values follow
		/// skin changes.
		/// </summary>
		public static Color CriticalColor => BaseColors.GetCriticalColor(UserLookAndFeel.Default.ActiveLookAndFeel);
		public static Size DefaultGlyphSize => new Size(16, 16);
		public static Color DefaultTextForeColor => CommonSkins.GetSkin(UserLookAndFeel.Default).Colors["ControlText"];
		public static Color ErrorBackColor => DXSkinColors.FillColors.Danger;
		internal static Color ErrorForeColor => DXSkinColors.ForeColors.Critical;
		public static Color InformationColor => BaseColors.GetInformationColor(UserLookAndFeel.Default.ActiveLookAndFeel);
		public static SvgImageColorizationMode SvgImageColorizationMode => SvgImageColorizationMode.Full;
		public static Color WarningColor => BaseColors.GetWarningColor(UserLookAndFeel.Default.ActiveLookAndFeel);

		public static void ApplyGraphicsSettings()
		{
			WindowsFormsSettings.SetPerMonitorDpiAware();

			if (!IsTerminalServerSession)
			{
				// The device limit is set before DirectX painting is forced, and both happen only
				// in local sessions.
				DirectXProvider.DeviceLimit = 10;
				WindowsFormsSettings.ForceDirectXPaint();
			}

			WindowsFormsSettings.FontBehavior = WindowsFormsFontBehavior.PixelScaled;
			Application.EnableVisualStyles();
		}

		public static void ApplyVisualStyle()
		{
			WindowsFormsSettings.EnableFormSkins();
			// The defaults go in before the skin is chosen, and the last call forces a default
			// look-and-feel change notice.
			ApplyDefaultVisualBehavior();
			UserLookAndFeel.Default.SetSkinStyle(_lookAndFeelString);
			LookAndFeelHelper.ForceDefaultLookAndFeelChanged();
		}

		/// <summary>
		/// Each call returns a new Font that the caller owns and disposes; it copies the family and
		/// size of the default font but not its style.
		/// </summary>
		public static Font CreateDefaultFontInstance()
		{
			return new Font(
				WindowsFormsSettings.DefaultFont.FontFamily,
				WindowsFormsSettings.DefaultFont.Size);
		}

		public static Font CreateDefaultMonoFontInstance()
		{
			return new Font("Consolas", 10f, FontStyle.Regular);
		}

		private static void ApplyDefaultVisualBehavior()
		{
			if (!_needToApplyDefaults)
			{
				return;
			}

			_needToApplyDefaults = false;

			SkinManager.AllowWindowGhosting = false;

			ImagesComparer.CryptoServiceProvider = CryptoServiceProvider.Managed;

			WindowsFormsSettings.SetDPIAware();
			if (!IsTerminalServerSession)
			{
				WindowsFormsSettings.ForceDirectXPaint();
			}

			BarAndDockingController.Default.PropertiesBar.ScaleEditors = true;
			BarAndDockingController.Default.PropertiesBar.ScaleIcons = true;
			BarAndDockingController.Default.PropertiesRibbon.ScaleEditors = true;
			BarAndDockingController.Default.PropertiesRibbon.ScaleIcons = true;

			// Compatibility is pinned to v20_1 defaults first, and each setting after it is then
			// set explicitly.
			WindowsFormsSettings.DefaultSettingsCompatibilityMode = SettingsCompatibilityMode.v20_1;
			WindowsFormsSettings.FontBehavior = WindowsFormsFontBehavior.PixelScaled;

			WindowsFormsSettings.AllowArrowDragIndicators = true;
			WindowsFormsSettings.AllowAutoScale = DefaultBoolean.True;
			WindowsFormsSettings.AllowDpiScale = true;
			WindowsFormsSettings.AllowHoverAnimation = DefaultBoolean.True;
			WindowsFormsSettings.AllowPixelScrolling = DefaultBoolean.False;
			WindowsFormsSettings.AutoCorrectForeColor = DefaultBoolean.True;
			WindowsFormsSettings.InplaceEditorUpdateMode = InplaceEditorUpdateMode.Immediate;
			WindowsFormsSettings.ColumnFilterPopupMode = ColumnFilterPopupMode.Classic;
			WindowsFormsSettings.PopupAnimation = PopupAnimation.Slide;
			WindowsFormsSettings.PopupShadowStyle = PopupShadowStyle.FullShadow;

			// Enable Mouse Wheel processing regardless control at mouse cursor
			WindowsFormsSettings.SmartMouseWheelProcessing = true;
		}
	}
}
