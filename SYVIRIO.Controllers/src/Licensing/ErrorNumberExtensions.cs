using System.Globalization;
using MELRERO.Licensing.Common;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Licensing
{
	/// <summary>
	/// The text of an activation error number: the resource "ErrorNumber_" and the member's name.
	/// </summary>
	public static class ErrorNumberExtensions
	{
		/// <summary>
		/// Null for an error number that has no text.
		/// </summary>
		public static string ToLocalizedString(this ErrorNumber errorNumber) =>
			Resources.ResourceManager.GetString("ErrorNumber_" + errorNumber, Resources.Culture);

		/// <summary>
		/// An error number without text of its own gives the activation server error with the number.
		/// </summary>
		public static string ToLocalizedStringOrDefault(this ErrorNumber errorNumber) =>
			errorNumber.ToLocalizedString() ?? string.Format(CultureInfo.CurrentCulture, Resources.ActivationServerError_1, errorNumber);
	}
}
