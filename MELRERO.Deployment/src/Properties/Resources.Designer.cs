using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace MELRERO.Deployment.Properties
{
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new ResourceManager("MELRERO.Deployment.Properties.Resources",
						typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		/// <summary>
		///   Overrides the current thread's CurrentUICulture property for all
		///   resource lookups using this strongly typed resource class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get => resourceCulture;
			set => resourceCulture = value;
		}

		internal static string CannotBeLongerThanMonth =>
			ResourceManager.GetString("CannotBeLongerThanMonth", resourceCulture);

		internal static string ExternalRebootRequiresSafeRebootNull =>
			ResourceManager.GetString("ExternalRebootRequiresSafeRebootNull", resourceCulture);

		internal static string InvalidDateTime =>
			ResourceManager.GetString("InvalidDateTime", resourceCulture);

		internal static string InvalidTimeOfDay =>
			ResourceManager.GetString("InvalidTimeOfDay", resourceCulture);

		internal static string MustBeAtLeastOneDayOfWeek =>
			ResourceManager.GetString("MustBeAtLeastOneDayOfWeek", resourceCulture);

		internal static string PostInstallationRebootMustBeFalse =>
			ResourceManager.GetString("PostInstallationRebootMustBeFalse", resourceCulture);

		internal static string RebootOnlyIfRequiredValidOnly =>
			ResourceManager.GetString("RebootOnlyIfRequiredValidOnly", resourceCulture);

		internal static string SafeRebootRequiresExternalRebootNull =>
			ResourceManager.GetString("SafeRebootRequiresExternalRebootNull", resourceCulture);

		internal static string TargetActionsMustBeScheduledInUnspecifiedTimeZone =>
			ResourceManager.GetString("TargetActionsMustBeScheduledInUnspecifiedTimeZone", resourceCulture);

		internal static string TargetMachineAlreadyOpened =>
			ResourceManager.GetString("TargetMachineAlreadyOpened", resourceCulture);

		internal static string TargetMachineNotOpened =>
			ResourceManager.GetString("TargetMachineNotOpened", resourceCulture);

		internal static string UnsupportedRunType =>
			ResourceManager.GetString("UnsupportedRunType", resourceCulture);
	}
}
