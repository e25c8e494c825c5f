using System;
using System.Globalization;

namespace MELRERO.Core.Cli
{
	/// <summary>
	/// Defines the contract between a token and action.
	/// </summary>
	/// <remarks>
	/// When the defined token is encountered the associated action is taken.
	/// </remarks>
	public sealed class Argument
	{
		private readonly Func<bool, string>		_argBool;
		private readonly Func<DateTime, string>	_argDate;
		private readonly Func<double, string>	_argDouble;
		private readonly Func<int, string>		_argInteger;
		private readonly Func<string>				_argSimple;
		private readonly Func<string, string>		_argString;
		private readonly ArgType					_argType;

		private readonly string _token;

		/// <summary>
		/// Create a new argument object with the specified token for the
		/// delegate method passed in as the second parameter. The argument will
		/// be a string.
		/// </summary>
		/// <param name="token">The token to specify the argument to process.</param>
		/// <param name="argDelegate">Delegate method to process with.</param>
		public Argument(string token, Func<string, string> argDelegate) : this(token)
		{
			_argType = ArgType.String;
			_argString = argDelegate;
		}

		/// <summary>
		/// Create a new argument object with the specified token for the
		/// delegate method passed in as the second parameter. The argument will
		/// be an integer.
		/// </summary>
		public Argument(string token, Func<int, string> argDelegate) : this(token)
		{
			_argType = ArgType.Int;
			_argInteger = argDelegate;
		}

		/// <summary>
		/// Create a new argument object with the specified token for the
		/// delegate method passed in as the second parameter. The argument will
		/// be a double.
		/// </summary>
		public Argument(string token, Func<double, string> argDelegate) : this(token)
		{
			_argType = ArgType.Double;
			_argDouble = argDelegate;
		}

		/// <summary>
		/// Create a new argument object with the specified token for the
		/// delegate method passed in as the second parameter. The argument will
		/// be a bool.
		/// </summary>
		public Argument(string token, Func<bool,string> argDelegate) : this(token)
		{
			_argType = ArgType.Bool;
			_argBool = argDelegate;
		}

		/// <summary>
		/// Create a new argument object with the specified token for the
		/// delegate method passed in as the second parameter. The argument will
		/// be a DateTime.
		/// </summary>
		public Argument(string token, Func<DateTime, string> argDelegate) : this(token)
		{
			_argType = ArgType.Date;
			_argDate = argDelegate;
		}

		/// <summary>
		/// Create a new argument object with the specified token for the
		/// delegate method passed in as the second parameter. The argument will
		/// have no extra parameters.
		/// </summary>
		public Argument(string token,Func<string> argDelegate) : this(token)
		{
			_argType = ArgType.Simple;
			_argSimple = argDelegate;
		}

		private Argument(string token)
		{
			_token = token;
		}

		internal string Token => _token;

		internal ArgType Type => _argType;

		/// <summary>
		/// Execute the delegate method using the arugement supplied.
		/// </summary>
		internal string CallDelegate(string arg)
		{
			switch (_argType)
			{
				case ArgType.Bool:
					// Only the final '+' or '-' is checked, so the whole token text such as "v+"
					// reaches here.
					if (arg.EndsWith("+", StringComparison.Ordinal))
						return _argBool(true);

					if (arg.EndsWith("-", StringComparison.Ordinal))
						return _argBool(false);

					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, "Argument {0} must end with '+' or '-'.\r\n",
															   arg), nameof(arg));
				case ArgType.Date:
					// Date, int and double values are parsed with the current culture, so "1,5"
					// means different things on different machines.
					return _argDate(DateTime.Parse(arg, CultureInfo.CurrentCulture));
				case ArgType.Int:
					return _argInteger(Int32.Parse(arg, NumberStyles.Integer, NumberFormatInfo.CurrentInfo));
				case ArgType.Double:
					return _argDouble(Double.Parse(arg, NumberStyles.Number, NumberFormatInfo.CurrentInfo));
				case ArgType.String:
					return _argString(arg);
			}

			// Simple arguments, and any type not listed in the switch, fall through to this
			// no-value delegate.
			return _argSimple();
		}


		/// <summary>
		/// Runs the same parse as CallDelegate but discards the result, so bad input is reported
		/// before any delegate runs.
		/// </summary>
		internal void Validate(string arg)
		{
			switch (_argType)
			{
				case ArgType.Bool:
					if (!(arg.EndsWith("-", StringComparison.Ordinal) || arg.EndsWith("+", StringComparison.Ordinal)))
						throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, "Argument {0} must end with '+' or '-'.\r\n",
																   arg), nameof(arg));
					break;
				case ArgType.Date:
					DateTime.Parse(arg, CultureInfo.CurrentCulture);
					break;
				case ArgType.Int:
					Int32.Parse(arg, NumberStyles.Integer, NumberFormatInfo.CurrentInfo);
					break;
				case ArgType.Double:
					Double.Parse(arg, NumberStyles.Number, NumberFormatInfo.CurrentInfo);
					break;
			}
		}
	}
}
