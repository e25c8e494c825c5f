using System;
using MELRERO.Core;
using MELRERO.Core.Security;

namespace MELRERO.Deployment.Packaging
{
	/// <summary>
	///   This class represents information about distribution servers.
	/// </summary>
	[Serializable]
	public sealed class DistributionServerParameter
	{
		/// <summary>
		///   Underlying value for <see cref="Credential" />.
		/// </summary>
		private readonly Credential? _credential;

		/// <summary>
		///   Underlying value for <see cref="Id" />.
		/// </summary>
		private readonly int _id;

		/// <summary>
		///   Underlying value for <see cref="Name" />.
		/// </summary>
		private readonly string _name;

		/// <summary>
		///   Underlying value for <see cref="Uri" />.
		/// </summary>
		private readonly Uri _uri;

		/// <summary>
		///   Initializes a new instance of the <see cref="DistributionServerParameter" /> class.
		/// </summary>
		/// <param name="id">The iD.</param>
		/// <param name="name">The name.</param>
		/// <param name="uri">The URI.</param>
		/// <param name="credential">The credential.</param>
		public DistributionServerParameter(int id, string name, Uri uri, Credential? credential)
		{
			// The name must be non-empty and the uri non-null. The id and credential are taken as
			// given, and a null credential is allowed.
			Argument.NotNullOrEmpty(name, nameof(name));
			Argument.NotNull(uri, nameof(uri));

			this._credential = credential;
			this._id = id;
			this._name = name;
			this._uri = uri;
		}

		/// <summary>
		///   Gets the credential.
		/// </summary>
		public Credential? Credential => _credential;

		/// <summary>
		///   Gets the id.
		/// </summary>
		public int Id => _id;

		/// <summary>
		///   Gets the name.
		/// </summary>
		public string Name => _name;

		/// <summary>
		///   Gets the URI.
		/// </summary>
		public Uri Uri => _uri;
	}
}
