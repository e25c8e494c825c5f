namespace MELRERO.Core.Win32
{
	using System;
	using System.Globalization;

	/// <summary>
	/// A Windows account name with its domain, written either as "DOMAIN\user" (SAM compatible) or
	/// as "user@domain" (user principal name).
	/// </summary>
	public sealed class WindowsAccount
	{
		private readonly string _domain;
		private readonly AccountFormat _format;
		private readonly string _userName;

		private WindowsAccount(string userName, string domain, AccountFormat format)
		{
			_userName = userName;
			_domain = domain;
			_format = format;
		}

		public string Domain => _domain;

		/// <summary>
		/// The form the account was written in.
		/// </summary>
		public AccountFormat Format => _format;

		public string UserName => _userName;

		/// <summary>
		/// Whether the name holds both a user and a domain in one of the two forms.
		/// </summary>
		public static bool IsValidAccountFormat(string accountName)
		{
			return TryParse(accountName, out _);
		}

		/// <exception cref="FormatException">The name is in neither form.</exception>
		public static WindowsAccount Parse(string accountName)
		{
			Argument.NotNull(accountName, nameof(accountName));
			if (!TryParse(accountName, out WindowsAccount account))
				throw new FormatException(string.Format(CultureInfo.CurrentCulture, "'{0}' is not an account name of the form DOMAIN\\user or user@domain.", accountName));
			return account;
		}

		public static bool TryParse(string accountName, out WindowsAccount account)
		{
			account = null;
			if (string.IsNullOrEmpty(accountName))
				return false;

			int separator = accountName.IndexOf('\\');
			if (separator >= 0)
			{
				if (separator != accountName.LastIndexOf('\\') || accountName.IndexOf('@') >= 0)
					return false;
				account = Create(accountName.Substring(separator + 1), accountName.Substring(0, separator), AccountFormat.SamCompatible);
			}
			else
			{
				separator = accountName.IndexOf('@');
				if (separator < 0 || separator != accountName.LastIndexOf('@'))
					return false;
				account = Create(accountName.Substring(0, separator), accountName.Substring(separator + 1), AccountFormat.UserPrincipalName);
			}
			return account != null;
		}

		/// <summary>
		/// The account written in the given form; <see cref="AccountFormat.Canonical"/>, the default,
		/// is the account's own form in lower case.
		/// </summary>
		public string FormatAccountName(AccountFormat format = AccountFormat.Canonical)
		{
			switch (format)
			{
				case AccountFormat.SamCompatible:
					return _domain + "\\" + _userName;
				case AccountFormat.UserPrincipalName:
					return _userName + "@" + _domain;
				case AccountFormat.Canonical:
					return FormatAccountName(_format).ToLowerInvariant();
				default:
					throw new ArgumentOutOfRangeException(nameof(format), format, string.Empty);
			}
		}

		public override string ToString()
		{
			return FormatAccountName(_format);
		}

		private static WindowsAccount Create(string userName, string domain, AccountFormat format)
		{
			return userName.Length == 0 || domain.Length == 0 ? null : new WindowsAccount(userName, domain, format);
		}
	}
}
