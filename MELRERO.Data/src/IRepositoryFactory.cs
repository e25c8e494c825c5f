namespace MELRERO.Data
{
	/// <summary>
	/// Defines a factory interface for creating repository instances and connections for persisting entities.
	/// </summary>
	public interface IRepositoryFactory
	{
		/// <summary>
		/// Creates a connection for communicating with a repository.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <returns>A connection.</returns>
		IRepositoryConnection CreateConnection(string connectionString);

		/// <summary>
		/// Creates an instance of a repository for a particular type.
		/// </summary>
		/// <typeparam name="TRepository">The type of repository to be constructed.</typeparam>
		/// <param name="connection">The connection to use.</param>
		/// <returns>A repository.</returns>
		TRepository CreateInstance<TRepository>(IRepositoryConnection connection) where TRepository : IRepository;

		/// <summary>
		/// Creates an instance of a repository for a particular type.
		/// </summary>
		/// <typeparam name="TRepository">The type of repository to be constructed.</typeparam>
		/// <returns>A repository.</returns>
		TRepository CreateInstance<TRepository>() where TRepository : IRepository;

		/// <summary>
		/// Creates an instance of a repository for a particular type.
		/// </summary>
		/// <typeparam name="TRepository">The type of repository to be constructed.</typeparam>
		/// <typeparam name="TInit">The type of the initialization parameter.</typeparam>
		/// <param name="initializationParameter">The initialization parameter.</param>
		/// <returns>A repository.</returns>
		TRepository CreateInstance<TRepository, TInit>(TInit initializationParameter) where TRepository : IRepository;
	}
}
