namespace MELRERO.Data
{
	/// <summary>
	/// Represents an object that can be mutated.
	/// </summary>
	public interface IMutable
	{
		/// <summary>
		/// Gets a value indicating whether this <see cref="IMutable"/> is dirty.
		/// </summary>
		bool IsDirty { get; }
	}
}
