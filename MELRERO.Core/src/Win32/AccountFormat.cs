namespace MELRERO.Core.Win32
{
	public enum AccountFormat
	{
		SamCompatible,
		UserPrincipalName,
		/// <summary>
		/// The account's own form in lower case, so that spellings differing only in case match.
		/// </summary>
		Canonical,
		SamAccountName = SamCompatible,
	}
}
