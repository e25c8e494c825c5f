/*
 * Lists the value kinds a command-line argument can be given as.
 */
namespace MELRERO.Core.Cli
{
	internal enum ArgType
	{
		String,
		Bool,
		Int,
		Double,
		Date,
		Simple,
	}
}
