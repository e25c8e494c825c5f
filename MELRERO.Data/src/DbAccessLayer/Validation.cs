using MELRERO.Data.Properties;
using System;
using System.Globalization;

namespace MELRERO.Data.DbAccessLayer
{
	/// <summary>
	/// Provides functions that validate data for persistence.
	/// </summary>
	public static class Validation
	{
		/// <summary>
		/// Validates a nullable string parameter against a given maximum length.
		/// </summary>
		/// <param name="value">The string parameter.</param>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="length">The maximum length of the parameter.</param>
		public static void ValidateNullableParameter(string value, string name, int length)
		{
			// A null value skips the length check; an empty value passes it because its length is
			// 0.
			if (value != null)// Setting it to null or empty is okay.
				ValidateLength(value.Length, name, length);
		}

		/// <summary>
		/// Validates a nullable byte array parameter against a given maximum length.
		/// </summary>
		/// <param name="value">The byte array parameter.</param>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="length">The maximum length of the parameter.</param>
		public static void ValidateNullableParameter(byte[] value, string name, int length)
		{
			if (value != null)// Setting it to null or empty is okay.
				ValidateLength(value.Length, name, length);
		}

		/// <summary>
		/// Validates a string parameter against a given maximum length.
		/// </summary>
		/// <param name="value">The string parameter.</param>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="length">The maximum length of the parameter.</param>
		public static void ValidateParameter(string value, string name, int length)
		{
			// The exception names "value" rather than the name argument.
			if (value == null)
				throw new ArgumentNullException("value");

			ValidateLength(value.Length, name, length);
		}

		/// <summary>
		/// Validates a byte array parameter against a given maximum length.
		/// </summary>
		/// <param name="value">The byte array parameter.</param>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="length">The maximum length of the parameter.</param>
		public static void ValidateParameter(byte[] value, string name, int length)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			ValidateLength(value.Length, name, length);
		}

		/// <summary>
		/// The check is inclusive: a length equal to maxLength passes. For example, length 51
		/// against maxLength 50 throws and 50 passes. Callers pass a character count for strings
		/// and a byte count for arrays.
		/// </summary>
		private static void ValidateLength(int length, string name, int maxLength)
		{
			if (maxLength < length)
			{
				throw new ArgumentOutOfRangeException("length", length, string.Format(CultureInfo.CurrentCulture,
					Resources.ValueExceedsDBFieldLength_2, name, maxLength));
			}
		}
	}
}
