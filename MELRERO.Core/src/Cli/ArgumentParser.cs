using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MELRERO.Core.Cli
{
	/// <summary>
	/// Parser class.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Example usage:
	/// <code lang="CS">
	/// static string processSomethingDelegate(bool arg1) {
	///    Trace.WriteLine("Arg1 = " + arg1.ToString());
	///    return string.Empty;
	/// }
	/// 
	/// static int Main(string[] args)
	/// {
	///    ArgumentParser parser = new ArgumentParser(
	///       new Argument[] 
	///           {
	///             new Argument("Arg1", new Func&lt;bool,string&gt;(processSomethingDelegate))
	///          }, args, 0);
	///
	///    if ( parser.ArgumentErrorsFound ) {
	///       Trace.WriteLine(parser.ArgumentMessages);
	///       return 1;
	///    }
	/// 
	///    return 0;
	/// }
	/// </code>
	/// </para>
	/// </remarks>
	public sealed class ArgumentParser
	{
		private bool					_argumentErrors;
		private StringBuilder			_stringBuilder;

		/// <summary>
		/// The keys are tokens without the prefix. Lookups use the default string comparer, so a
		/// match is case-sensitive.
		/// </summary>
		private readonly SortedList<string,Argument>	_listDictionary = new SortedList<string,Argument>();
		private string									_argumentTokenPrefix = "-";


		/// <summary>
		/// Create an argument parser class.
		/// </summary>
		public ArgumentParser()
		{
		}

		/// <summary>
		/// Create an argument parser class, performing a parse of the arguments supplied.
		/// </summary>
		/// <param name="handlers">An array of Argument objects that are valid.</param>
		/// <param name="args">An array of actual arguments to parse.</param>
		/// <param name="startingIndex">
		/// The index to start parsing the <paramref name="args"/> array. Normally
		/// this value is zero unless you are parsing subcommands.
		/// </param>
		public ArgumentParser(Argument[] handlers, string[] args,
							  int startingIndex)
		{
			Parse(handlers, args, startingIndex);
		}

		/// <summary>
		/// Check the property to see if any argument errors occured during
		/// the parsing phase.
		/// </summary>
		public bool ArgumentErrorsFound => _argumentErrors;

		/// <summary>
		/// Array of error messages or messages from the processing methods
		/// supplied by the calling application.
		/// </summary>
		public string ArgumentMessages => _stringBuilder.ToString();

		/// <summary>
		/// <para>
		/// Prefix used to begin an argument.
		/// The default prefix is -. So if you need to mimic "javac -CP:ra" use argument -CP:ra
		/// </para>
		/// <para>
		/// If you need Linux or Win32 format. Then change the prefix to suit your needs.
		/// </para>
		/// </summary>
		public string ArgumentTokenPrefix
		{
			get => _argumentTokenPrefix;
			set
			{
				if (String.IsNullOrEmpty(value))
					throw new ArgumentOutOfRangeException(nameof(value));

				_argumentTokenPrefix = value;
			}
		}
	
		/// <summary>
		/// Parses the specified arguments.
		/// </summary>
		/// <remarks>
		/// Each parameter to the application starts with the character or characters defined by the
		/// <see cref="ArgumentTokenPrefix"/> property. By default, this is a single dash.
		/// The next character following the dash represents the token to be found in the collection of
		/// <see cref="Argument">arguments</see> defined in the <paramref name="handlers"/> array.
		/// Arguments may be require an additional parameter to the command-line argument as indicated within the
		/// <see cref="Argument"/> entry. 
		/// </remarks>
		/// <param name="handlers">A one-dimensional rowset containing the arguments that the application supports. Each argument
		/// specified in this array informs the parser of its unique alpha numeric token and the <see cref="Argument"/>
		/// that will be invoked when encountered. The parser invokes the delegate contained within the Argument. Your
		/// application provides the code for the delegate, where usually some immediate action may be taken.</param>
		/// <param name="args">A one-dimensional rowset containing the arguments supplied by the user through the application's
		/// command-line.</param>
		/// <param name="startingIndex">A zero-based index position within the <paramref name="args"/> parameter
		/// indicating where the parsing should begin.</param>
		/// <exception cref="System.ArgumentNullException">The <paramref name="handlers"/> or the <paramref name="args"/> arrays are <see langword="null"/>.</exception>
		/// <exception cref="System.Threading.ThreadAbortException">Logic within the <see cref="Argument">argument's</see> delegate, specified in the <paramref name="handlers"/> parameter, cause the
		/// <see langword="Thread.Abort()"/> method to execute.</exception>
		public void Parse(Argument[] handlers, string[] args,
						  int startingIndex)
		{
			if (handlers == null)
				throw new ArgumentNullException("handlers");

			if (args == null)
				throw new ArgumentNullException("args");

			// The messages and the error flag are reset on each Parse, but the handlers loaded by
			// earlier calls stay registered.
			_stringBuilder = new StringBuilder();
			_argumentErrors = false;

			LoadArguments(handlers);

			for (int idx = startingIndex; idx < args.Length; ++idx)
			{
				string arg = args[idx];

				// A bare prefix such as "-" is ignored, as are values that do not start with the
				// prefix.
				if (arg.StartsWith(ArgumentTokenPrefix, StringComparison.Ordinal) && ArgumentTokenPrefix.Length != arg.Length)
				{
					Argument handler;
					try
					{
						handler = MatchArgument(arg.Substring(ArgumentTokenPrefix.Length));
					}
					catch (ArgumentException)
					{
						_stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "Unknown token {0}.", arg);
						_stringBuilder.AppendLine();

						_argumentErrors = true;
						continue;
					}

					string realArg = string.Empty;
			
					// With boolean arguments there can be no equal sign. The
					//	argument that follows the token is a plus or minus.
					switch(handler.Type)
					{
						case ArgType.Bool :
							// The bool value is the trailing sign of the same token, as in "-v+",
							// so it does not take the next element.
							realArg = arg;
							break;

						case ArgType.Simple :
							break;

						default :
							// The next element is used as the value even if it starts with the
							// prefix; if no element is left, the error is recorded.
							if (++idx == args.Length)
							{
								_stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "Missing argument for token {0}.", arg);
								_stringBuilder.AppendLine();

								_argumentErrors = true;
								continue;
							}
							realArg = args[idx];
							break;
					}

					// Validate now.
					try
					{
						handler.Validate(realArg);
					
						// Pass the right half of token to the delegate.
						_stringBuilder.Append(handler.CallDelegate(realArg));
					}
					catch(ArgumentException ex)
					{
						_stringBuilder.Append(ex.Message);
						_argumentErrors = true;
					}
				}
			}
		}

		/// <summary>
		/// Load the Arguments and their delegates into a dictionary.
		/// </summary>
		private void LoadArguments(IEnumerable<Argument> handlers)
		{
			// A later handler with the same token replaces an earlier one.
			foreach(Argument arg in handlers)
				_listDictionary[arg.Token] = arg;
		}

		/// <summary>
		/// Locate the argument handler matching the token.
		/// </summary>
		/// <param name="match">A string containing the token.</param>
		/// <returns>Argument delegate corresponding to specified token.</returns>
		private Argument MatchArgument(string match)
		{
			string token;
			// A trailing '+' or '-' is stripped before lookup, so "v+" finds the handler for "v";
			// this also happens for non-bool tokens.
			if (match.EndsWith("-", StringComparison.Ordinal) || match.EndsWith("+", StringComparison.Ordinal))
				token = match.Substring(0, match.Length - 1);
			else
				token = match;

			if (_listDictionary.ContainsKey(token))
				return _listDictionary[token];
			
			throw new ArgumentOutOfRangeException(nameof(match));
		}
	}
}
