using System;
using MELRERO.Core;

namespace MELRERO.Deployment.Packaging
{
	/// <summary>
	///   This class represents the cryptographic settings used to encrypt the wrapped package.
	/// </summary>
	[Serializable]
	public sealed class CryptoSettings
	{
		/// <summary>
		///   Underlying value for <see cref="EncryptionAlgorithm" />.
		/// </summary>
		private readonly int _encryptionAlgorithm;

		/// <summary>
		///   Underlying value for <see cref="KeyContainerName" />.
		/// </summary>
		private readonly string _keyContainerName;

		/// <summary>
		///   Underlying value for <see cref="Provider" />.
		/// </summary>
		private readonly string _provider;

		/// <summary>
		///   Underlying value for <see cref="ProviderType" />.
		/// </summary>
		private readonly int _providerType;

		/// <summary>
		///   Underlying value for <see cref="GetPublicKeyData" />.
		/// </summary>
		private readonly byte[] _publicKey;

		/// <summary>
		///   Underlying value for <see cref="UseMachineKeyset" />.
		/// </summary>
		private readonly bool _useMachineKeyset;

		/// <summary>
		///   Initializes a new instance of the <see cref="CryptoSettings" /> class.
		/// </summary>
		/// <param name="keyContainerName">Name of the key container.</param>
		/// <param name="provider">The provider.</param>
		/// <param name="providerType">Type of the provider.</param>
		/// <param name="encryptionAlgorithm">The encryption algorithm.</param>
		/// <param name="useMachineKeyset">if set to <c>true</c> use the machine keyset.</param>
		/// <param name="publicKey">The public key.</param>
		public CryptoSettings(string keyContainerName, string provider, int providerType,
			int encryptionAlgorithm, bool useMachineKeyset, byte[] publicKey)
		{
			// Container name and provider must both be non-empty.
			Argument.NotNullOrEmpty(keyContainerName, nameof(keyContainerName));
			Argument.NotNullOrEmpty(provider, nameof(provider));
			// A null or empty public key is refused. providerType and encryptionAlgorithm are
			// plain integers and pass through unchecked.
			Argument.NotNullOrEmpty(publicKey, nameof(publicKey));

			_keyContainerName = keyContainerName;
			_provider = provider;
			_providerType = providerType;
			_encryptionAlgorithm = encryptionAlgorithm;
			_useMachineKeyset = useMachineKeyset;
			// The key array is kept by reference, and GetPublicKeyData returns that same array.
			// Writing to either array therefore changes these settings.
			_publicKey = publicKey;
		}

		/// <summary>
		///   Gets the encryption algorithm.
		/// </summary>
		public int EncryptionAlgorithm => _encryptionAlgorithm;

		/// <summary>
		///   Gets the name of the key container.
		/// </summary>
		public string KeyContainerName => _keyContainerName;

		/// <summary>
		///   Gets the provider.
		/// </summary>
		public string Provider => _provider;

		/// <summary>
		///   Gets the type of the provider.
		/// </summary>
		public int ProviderType => _providerType;

		/// <summary>
		///   Value to indicate whether the key container should be placed in the machine (not user) keyset.
		/// </summary>
		public bool UseMachineKeyset => _useMachineKeyset;

		/// <summary>
		///   Returns the public key data.
		/// </summary>
		/// <returns>The public key.</returns>
		public byte[] GetPublicKeyData() => _publicKey;
	}
}
