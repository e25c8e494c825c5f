using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;

namespace MELRERO.Core.Diagnostics.Configuration
{
	/// <summary>
	/// Defines the configuration element, &lt;stdiag&gt;, that is used in order to define diagnostic information for trace
	/// information written by an application.
	/// </summary>
	public sealed class STDiagnosticsSection : ConfigurationSection
	{
		/// <summary>
		/// This caches the expanded path. The LogDirectory setter clears it so the next read
		/// expands the new value again.
		/// </summary>
		private string						_expandedLogDirectory;

		/// <summary>
		/// The default is "."; values must be 1 to 32767 characters long and contain no invalid
		/// path character except '|', which marks tokens.
		/// </summary>
		private static readonly ConfigurationProperty _propLogDirectory = new ConfigurationProperty("logDirectory",
																									  typeof (string), ".",
																									  null,
																									  new StringValidator(1, 32767,
																														  new string(
																															  	GetInvalidLogDirectoryChars())),
																									  ConfigurationPropertyOptions.None
			);


		/// <summary>
		/// Gets or sets the value of the log directory defined by the application.
		/// </summary>
		public string LogDirectory
		{
			get { return (string)base[_propLogDirectory]; }
			set
			{
				base[_propLogDirectory] = value;
				_expandedLogDirectory = null;
			}
		}

		/// <summary>
		/// Gets the value of the expanded log directory.
		/// </summary>
		/// <value>The expanded value of the log directory.</value>
		public string LogDirectoryExpanded
		{
			get
			{
				if (_expandedLogDirectory == null)
				{
					string logDir = (string)base[_propLogDirectory];

					// Matches each |NAME| token; for example, "|TEMP|\logs" becomes the TEMP
					// variable's value followed by "\logs".
					System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"\|[^\|]*\|",
																										System.Text.RegularExpressions
																															.RegexOptions.
																															Compiled |
																										System.Text.RegularExpressions
																															.RegexOptions
																															.CultureInvariant);
					_expandedLogDirectory = re.Replace(logDir, LogDirTokenEvaluator);
				}

				return _expandedLogDirectory;
			}
		}

		/// <summary>
		/// Gets a collection of properties that were read from the configuration file.
		/// </summary>
		protected override ConfigurationPropertyCollection Properties
		{
			// A new collection is built on every read, each holding only the logDirectory
			// property.
			get { return new ConfigurationPropertyCollection { _propLogDirectory }; }
		}

		private static char[] GetInvalidLogDirectoryChars()
		{
			List<char> invalidChars = new List<char>(Path.GetInvalidPathChars());
			// '|' is taken out of the invalid set so the token delimiters pass the validator.
			invalidChars.Remove('|');

			return invalidChars.ToArray();
		}

		private static string LogDirTokenEvaluator(System.Text.RegularExpressions.Match match)
		{
			// These two Remove calls strip the leading and trailing '|' to leave only the variable
			// name.
			string envVar = match.Value.Remove(0, 1);
			envVar = envVar.Remove(envVar.Length - 1);

			string envVarExpanded = System.Environment.GetEnvironmentVariable(envVar);
			if (envVarExpanded == null)
				throw new ConfigurationErrorsException(string.Format(CultureInfo.CurrentCulture,
																	 MELRERO.Core.Properties.Resources.ConfigurationUnknownToken_1,
																	 match.Value));

			return envVarExpanded;
		}
	}
}
