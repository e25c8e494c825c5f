namespace MELRERO.Data
{
	/// <summary>
	/// Defines the marker interface of a repository, which <see cref="IRepositoryFactory"/> creates instances of.
	/// </summary>
	public interface IRepository
	{
	}
}
