using System;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;

namespace MELRERO.Data
{
	/// <summary>
	/// Defines a disposable, closeable and reopenable connection to a repository in SQL-Server.
	/// </summary>
	public interface IRepositoryConnection : IDisposable
	{
		/// <summary>
		/// Closes the connection to SQL-Server.
		/// </summary>
		void Close();

		/// <summary>
		/// Opens a connection to SQL-Server for persistence operations.
		/// </summary>
		void Open();

		/// <summary>
		/// Opens a connection to SQL-Server for persistence operations using the given Transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		void Open(Transaction transaction);

		/// <summary>
		/// Opens a connection to SQL-Server for persistence operations.
		/// </summary>
		/// <returns>An awaitable task.</returns>
		Task OpenAsync();

		/// <summary>
		/// Opens a connection to SQL-Server for persistence operations using the given Transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <returns>An awaitable task.</returns>
		Task OpenAsync(Transaction transaction);

		/// <summary>
		/// Opens a connection to SQL-Server for persistence operations.
		/// </summary>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>An awaitable task.</returns>
		Task OpenAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Opens a connection to SQL-Server for persistence operations using the given Transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>An awaitable task.</returns>
		Task OpenAsync(Transaction transaction, CancellationToken cancellationToken);
	}
}
