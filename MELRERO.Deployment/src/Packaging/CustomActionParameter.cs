using System;
using MELRERO.Core;

namespace MELRERO.Deployment.Packaging
{
	/// <summary>
	///   Represents custom options for when a job is wrapped for deployment.
	/// </summary>
	[Serializable]
	public sealed class CustomActionParameter
	{
		/// <summary>
		///   Underlying value for <see cref="CommandOrFile" />.
		/// </summary>
		private readonly string _commandOrFile;

		/// <summary>
		///   Underlying value for <see cref="CustomActionType" />.
		/// </summary>
		private readonly CustomActionType _customActionType;

		/// <summary>
		///   Underlying value for <see cref="PatchSpecifier" />.
		/// </summary>
		private readonly PatchSpecifier _patchSpecifier;

		/// <summary>
		///   Initializes a new instance of the <see cref="CustomActionParameter" /> class, when performing a custom action
		///   launching an arbitrary command.
		/// </summary>
		/// <param name="customActionType">Type of the custom action.</param>
		/// <param name="commandToExecuteOrFileToCopy">The command to execute or file to copy.</param>
		public CustomActionParameter(CustomActionType customActionType,
			string commandToExecuteOrFileToCopy)
		{
			// Both constructors require a non-empty command or file. This one leaves
			// PatchSpecifier null.
			Argument.NotNullOrEmpty(commandToExecuteOrFileToCopy,
				nameof(commandToExecuteOrFileToCopy));

			_customActionType = customActionType;
			_commandOrFile = commandToExecuteOrFileToCopy;
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="CustomActionParameter" /> class, when performing a custom action
		///   launching an already distributed patch.
		/// </summary>
		/// <param name="customActionType">Type of the custom action.</param>
		/// <param name="commandToExecuteOrFileToCopy">The command to execute or file to copy.</param>
		/// <param name="patchSpecifier">The patch specifier.</param>
		public CustomActionParameter(CustomActionType customActionType,
			string commandToExecuteOrFileToCopy, PatchSpecifier patchSpecifier)
			: this(customActionType, commandToExecuteOrFileToCopy)
		{
			// This runs after the chained constructor, so a bad command string is reported before
			// a null specifier.
			Argument.NotNull(patchSpecifier, nameof(patchSpecifier));

			_patchSpecifier = patchSpecifier;
		}

		/// <summary>
		///   Gets the command or file.
		/// </summary>
		public string CommandOrFile => _commandOrFile;

		/// <summary>
		///   Gets the type of the custom action.
		/// </summary>
		public CustomActionType CustomActionType => _customActionType;

		/// <summary>
		///   Gets the patch specifier.
		/// </summary>
		public PatchSpecifier PatchSpecifier => _patchSpecifier;

		/// <summary>
		///   Gets a value indicating whether this <see cref="CustomActionParameter" /> is equal to the value provided.
		/// </summary>
		/// <remarks>This method is provided to simplify value based comparisons.</remarks>
		/// <param name="other">The other instance to compare to this instance.</param>
		/// <returns><see langword="true" /> if the values are equal; <see langword="false" /> otherwise.</returns>
		public bool Equals(CustomActionParameter? other)
		{
			if (ReferenceEquals(this, other))
				return true;
			if (other == null)
				return false;
			// Equality is by value over all three fields. The command text compares ordinally, so
			// a difference in case makes two instances unequal. The specifier's equality rests on
			// its own Equals.
			return object.Equals(_patchSpecifier, other._patchSpecifier)
			       && this._customActionType == other._customActionType
			       && string.Equals(_commandOrFile, other._commandOrFile, StringComparison.Ordinal);
		}

		/// <summary>
		///   Determines whether the specified <see cref="object" /> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <see langword="true" /> if the specified <see cref="object" /> is equal to this instance;
		///   otherwise, <see langword="false" />.
		/// </returns>
		public override bool Equals(object? obj) => Equals(obj as CustomActionParameter);

		/// <summary>
		///    Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
		public override int GetHashCode()
		{
			unchecked
			{
				// The hash XORs the same three fields that Equals compares, so equal instances
				// hash alike. String hashing is ordinal, which matches the ordinal comparison.
				return this._customActionType.GetHashCode() ^
				       (this._commandOrFile?.GetHashCode() ?? 0) ^
				       (this._patchSpecifier?.GetHashCode() ?? 0);
			}
		}
	}
}
