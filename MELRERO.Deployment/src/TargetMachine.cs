using System;
using System.IO;
using MELRERO.Core;
using MELRERO.Core.Security;
using MELRERO.Deployment.Properties;

namespace MELRERO.Deployment
{
	/// <summary>
	///   Represents a machine that can be managed.
	/// </summary>
	public abstract class TargetMachine
	{
		/// <summary>
		///   The <see cref="Credential" /> to used to access this target when needed.  This may be null if none is needed.
		/// </summary>
		private readonly Credential _credential;

		/// <summary>
		///   The name of the <see cref="TargetMachine" />.  Does not need to be resolvable
		/// </summary>
		private readonly string _displayName;

		/// <summary>
		///   Whether the machine represents the local machine.
		/// </summary>
		private readonly bool _isLocal;

		/// <summary>
		///   Whether the machine is in an Open state.
		/// </summary>
		private bool _isOpen;

		/// <summary>
		///   Gets the <see cref="Credential" /> used to access this target, if any.
		/// </summary>
		public Credential Credential => _credential;

		/// <summary>
		///   Gets a <see cref="String" /> representing the machine plus the specified path for remote access.
		/// </summary>
		/// <remarks>
		///   If the machine is not connected in the current context, results are implementation specific.
		/// </remarks>
		/// <param name="pathName">The full path from the root of the drive in local machine terms.</param>
		/// <returns>A <see cref="String" /> representing the machine plus the specified path for remote access.</returns>
		public abstract string GetRemotePath(string pathName);

		/// <summary>
		///   Gets a <see cref="String" /> representing the underlying machine's operating system directory for a particular
		///   access method.
		/// </summary>
		/// <param name="accessType">The access method.</param>
		/// <returns>A <see cref="String" /> representing the windows directory for the particular access type.</returns>
		public abstract string GetSystemPath(PathAccessType accessType);

		/// <summary>
		///   Called when a host is being opened for access.
		/// </summary>
		/// <returns>An <see cref="IDisposable" /> implementation to clean up resources when the host it disconnected.</returns>
		public abstract IDisposable Connect();

		/// <summary>
		///   Called when a host is being disconnected from.
		/// </summary>
		/// <param name="connectionState">Resource object returns by <see cref="Connect" />.</param>
		public abstract void Disconnect(IDisposable connectionState);

		/// <summary>
		///   Initializes a new instance of the <see cref="TargetMachine" /> class.
		/// </summary>
		/// <param name="displayName">The display name.</param>
		/// <param name="isLocal">Whether to treat the machine as the local machine.</param>
		/// <param name="credential">The credentials to use when connection is required.</param>
		protected TargetMachine(string displayName, bool isLocal, Credential credential)
		{
			// The display name must be non-empty, so DisplayName is never null or empty. Only the
			// credential may be null, which HasCredential reports.
			Argument.NotNullOrEmpty(displayName, nameof(displayName));

			_displayName = displayName;
			_isLocal = isLocal;
			// The credential is kept by reference as given. A null here means connections are made
			// without one.
			_credential = credential;
		}

		/// <summary>
		///   Gets a value indicating whether the instance has a <see cref="Credential" />.
		/// </summary>
		public bool HasCredential => _credential != null;

		/// <summary>
		///   Gets the display name of the machine.
		/// </summary>
		public string DisplayName => _displayName;

		/// <summary>
		///   Gets a value indicating whether the instance represents the local machine.  If false, may or may not represent a
		///   remote machine.
		/// </summary>
		public bool IsLocal => _isLocal;

		/// <summary>
		///   Gets a value indicating whether the instance is in an Open state.
		/// </summary>
		public bool IsOpen
		{
			get => _isOpen;
			// Only a derived class can change the open state. Neither Open nor
			// TargetMachineConnection sets it, so EnsureOpened and the connection's Dispose depend
			// on the derived machine setting it.
			protected set => _isOpen = value;
		}

		/// <summary>
		///   Gets the Windows directory for the machine given the access method.
		/// </summary>
		/// <param name="accessType">One of the PathAccessType values specifying the method of accessing the file.</param>
		/// <returns>A <see cref="String" /> value representing the drive root of the Windows directory.</returns>
		public string GetSystemDrive(PathAccessType accessType) => Path.GetPathRoot(GetSystemPath(accessType));

		/// <summary>
		///   Opens this target host for access.
		/// </summary>
		/// <returns>A <see cref="TargetMachineConnection" /> instance.</returns>
		/// <exception cref="TargetMachineException"><see cref="IsOpen" /> is already <see langword="true" />.</exception>
		public TargetMachineConnection Open() => new TargetMachineConnection(this);

		/// <summary>
		///   Ensures that the instance has been opened.
		/// </summary>
		/// <exception cref="TargetMachineException">The instance has not been opened.</exception>
		protected void EnsureOpened()
		{
			// This throws rather than returning a flag, so derived members can call it as a guard
			// before they touch the machine.
			if (_isOpen == false)
				throw new TargetMachineException(Resources.TargetMachineNotOpened);
		}
	}
}
