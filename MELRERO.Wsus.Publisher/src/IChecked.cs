namespace MELRERO.Wsus.Publisher
{
	/// <summary>
	/// Defines the interactions for an object that has a functional inversion, meaning that a 
	/// value of false yields a functional inversion.
	/// </summary>
	/// <remarks>Not thread safe.
	/// <para>Implements to OSInterfaces if bindability for an object is required.</para></remarks>
	public interface IChecked
	{
		/// <summary>
		/// Gets or sets a value indicating whether the object is checked.
		/// </summary>
		bool Checked { get; set; }
	}
}
