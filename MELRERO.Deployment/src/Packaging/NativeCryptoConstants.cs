/*
 * Names the native crypto values for an algorithm, a provider and a provider type.
 */
using System.Security.Cryptography;

namespace MELRERO.Deployment.Packaging;

public static class NativeCryptoConstants
{
	public static readonly int Calg3Des = 26115;

	public static readonly string MSEnhancedProv = "Microsoft Enhanced Cryptographic Provider v1.0";

	public static readonly int ProvRsaFull = 1;
}
