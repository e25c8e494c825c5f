using MELRERO.Data.Properties;

namespace MELRERO.Data
{
	/// <summary>
	/// Defines an interface for a repository representing a collection of persistable entities.
	/// </summary>
	/// <typeparam name="TEntity">The type of the entity for the repository.</typeparam>
	/// <typeparam name="TId">The type of the identity for the repository.</typeparam>
	public interface IRepository<TEntity, in TId> : IRepository
	{
		/// <summary>
		/// Finds an object by a given identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>The entity</returns>
		TEntity Find(TId id);

		/// <summary>
		/// Updates the specified entity with respect to it's <see cref="PersistState"/>.
		/// </summary>
		/// <param name="entity">The entity.</param>
		void Update(TEntity entity);
	}
}
