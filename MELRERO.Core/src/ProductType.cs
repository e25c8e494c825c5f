/*
 * Product kinds; zero is Invalid, so an unset field reads as Invalid.
 */
namespace MELRERO.Core
{
	public enum ProductType
	{
		Invalid = 0,
		Workstation = 1,
		DomainController = 2,
		Server = 3,
	}
}
