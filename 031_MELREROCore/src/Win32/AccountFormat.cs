namespace MELRERO.Core.Win32
{
	public enum AccountFormat
	{
		SamCompatible,
		UserPrincipalName,
	}
}
