using MELRERO.Core;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;

namespace MELRERO.Data.DbAccessLayer
{
	/// <summary>
	/// Provides methods for attempting SQL transactions safely.
	/// </summary>
	public static class AttemptTransaction
	{
		private const int MaxRetryAttempts = 3;

		/// <summary>
		/// Attempts a transacted operation safely without a return value.
		/// </summary>
		/// <param name="transactedOperation">The operation to attempt.</param>
		public static void Try(Action transactedOperation)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			TryInternal(transactedOperation);
		}

		/// <summary>
		/// Attempts a transacted operation safely without a return value, accepting one argument.
		/// </summary>
		/// <typeparam name="TArgument1">The argument type.</typeparam>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <param name="argument1">The argument to the operation.</param>
		public static void Try<TArgument1>(Action<TArgument1> transactedOperation, TArgument1 argument1)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			TryInternal(() => transactedOperation(argument1));
		}

		/// <summary>
		/// Attempts a transacted operation safely without a return value, accepting two arguments.
		/// </summary>
		/// <typeparam name="TArgument1">The first argument type.</typeparam>
		/// <typeparam name="TArgument2">The secondargument type.</typeparam>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <param name="argument1">The first argument to the operation.</param>
		/// <param name="argument2">The second argument to the operation.</param>
		public static void Try<TArgument1, TArgument2>(Action<TArgument1, TArgument2> transactedOperation, TArgument1 argument1, TArgument2 argument2)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			TryInternal(() => transactedOperation(argument1, argument2));
		}

		/// <summary>
		/// Attempts a transacted operation safely with a return value.
		/// </summary>
		/// <typeparam name="TReturn">The type of data returned if successful.</typeparam>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <returns>The data returned by the operation.</returns>
		public static TReturn Try<TReturn>(Func<TReturn> transactedOperation)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			return TryInternal(transactedOperation);
		}

		/// <summary>
		/// Attempts a transacted operation safely with a return value, accepting one argument.
		/// </summary>
		/// <typeparam name="TReturn">The type of data returned if successful.</typeparam>
		/// <typeparam name="TArgument1">The argument type.</typeparam>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <param name="argument1">The argument to the operation.</param>
		/// <returns>The data returned by the operation.</returns>
		public static TReturn Try<TReturn, TArgument1>(Func<TArgument1, TReturn> transactedOperation, TArgument1 argument1)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			return TryInternal(() => transactedOperation(argument1));
		}

		/// <summary>
		/// Attempts a transacted asynchronous operation safely without a return value.
		/// </summary>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <param name="cancellationToken">The cancellation token for the operation.</param>
		/// <returns>An awaitable task.</returns>
		public static Task TryAsync(Func<CancellationToken, Task> transactedOperation, CancellationToken cancellationToken)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			return TryInternalAsync(() => transactedOperation(cancellationToken));
		}

		/// <summary>
		/// Attempts a transacted asynchronous operation safely without a return value, supplying an argument.
		/// </summary>
		/// <typeparam name="TArgument1">The argument type.</typeparam>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <param name="argument1">The argument to the operation.</param>
		/// <param name="cancellationToken">The cancellation token for the operation.</param>
		/// <returns>An awaitable task.</returns>
		public static Task TryAsync<TArgument1>(Func<TArgument1, CancellationToken, Task> transactedOperation, TArgument1 argument1, CancellationToken cancellationToken)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			return TryInternalAsync(() => transactedOperation(argument1, cancellationToken));
		}

		/// <summary>
		/// Attempts a transacted asynchronous operation safely without a return value, supplying two arguments.
		/// </summary>
		/// <typeparam name="TArgument1">The first argument type.</typeparam>
		/// <typeparam name="TArgument2">The second argument type.</typeparam>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <param name="argument1">The first argument to the operation.</param>
		/// <param name="argument2">The second argument to the operation.</param>
		/// <param name="cancellationToken">The cancellation token for the operation.</param>
		/// <returns>An awaitable task.</returns>
		public static Task TryAsync<TArgument1, TArgument2>(Func<TArgument1, TArgument2, CancellationToken, Task> transactedOperation, TArgument1 argument1, TArgument2 argument2, CancellationToken cancellationToken)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			return TryInternalAsync(() => transactedOperation(argument1, argument2, cancellationToken));
		}

		/// <summary>
		/// Attempts a transacted asynchronous operation safely without a return value, supplying three arguments.
		/// </summary>
		/// <typeparam name="TArgument1">The first argument type.</typeparam>
		/// <typeparam name="TArgument2">The second argument type.</typeparam>
		/// <typeparam name="TArgument3">The third argument type.</typeparam>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <param name="argument1">The first argument to the operation.</param>
		/// <param name="argument2">The second argument to the operation.</param>
		/// <param name="argument3">The third argument to the operation.</param>
		/// <param name="cancellationToken">The cancellation token for the operation.</param>
		/// <returns>An awaitable task.</returns>
		public static Task TryAsync<TArgument1, TArgument2, TArgument3>(Func<TArgument1, TArgument2, TArgument3, CancellationToken, Task> transactedOperation, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, CancellationToken cancellationToken)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			return TryInternalAsync(() => transactedOperation(argument1, argument2, argument3, cancellationToken));
		}

		/// <summary>
		/// Attempts a transacted asynchronous operation safely with a return value.
		/// </summary>
		/// <typeparam name="TReturn">The type of data returned if successful.</typeparam>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <param name="cancellationToken">The cancellation token for the operation.</param>
		/// <returns>The data returned by the operation.</returns>
		public static Task<TReturn> TryAsync<TReturn>(Func<CancellationToken, Task<TReturn>> transactedOperation, CancellationToken cancellationToken)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			return TryInternalAsync(() => transactedOperation(cancellationToken));
		}

		/// <summary>
		/// Attempts a transacted asynchronous operation safely with a return value, accepting one argument.
		/// </summary>
		/// <typeparam name="TReturn">The type of data returned if successful.</typeparam>
		/// <typeparam name="TArgument1">The argument type.</typeparam>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <param name="argument1">The argument to the operation.</param>
		/// <param name="cancellationToken">The cancellation token for the operation.</param>
		/// <returns>The data returned by the operation.</returns>
		public static Task<TReturn> TryAsync<TArgument1, TReturn>(Func<TArgument1, CancellationToken, Task<TReturn>> transactedOperation, TArgument1 argument1, CancellationToken cancellationToken)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			return TryInternalAsync(() => transactedOperation(argument1, cancellationToken));
		}

		/// <summary>
		/// Attempts a transacted asynchronous operation safely with a return value, accepting two arguments.
		/// </summary>
		/// <typeparam name="TReturn">The type of data returned if successful.</typeparam>
		/// <typeparam name="TArgument1">The first argument type.</typeparam>
		/// <typeparam name="TArgument2">The second argument type.</typeparam>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <param name="argument1">The first argument to the operation.</param>
		/// <param name="argument2">The second argument to the operation.</param>
		/// <param name="cancellationToken">The cancellation token for the operation.</param>
		/// <returns>The data returned by the operation.</returns>
		public static Task<TReturn> TryAsync<TArgument1, TArgument2, TReturn>(Func<TArgument1, TArgument2, CancellationToken, Task<TReturn>> transactedOperation, TArgument1 argument1, TArgument2 argument2, CancellationToken cancellationToken)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			return TryInternalAsync(() => transactedOperation(argument1, argument2, cancellationToken));
		}

		/// <summary>
		/// Attempts a transacted asynchronous operation safely with a return value, accepting three arguments.
		/// </summary>
		/// <typeparam name="TReturn">The type of data returned if successful.</typeparam>
		/// <typeparam name="TArgument1">The first argument type.</typeparam>
		/// <typeparam name="TArgument2">The second argument type.</typeparam>
		/// <typeparam name="TArgument3">The third argument type.</typeparam>
		/// <param name="transactedOperation">The operation to attempt.</param>
		/// <param name="argument1">The first argument to the operation.</param>
		/// <param name="argument2">The second argument to the operation.</param>
		/// <param name="argument3">The third argument to the operation.</param>
		/// <param name="cancellationToken">The cancellation token for the operation.</param>
		/// <returns>The data returned by the operation.</returns>
		public static Task<TReturn> TryAsync<TArgument1, TArgument2, TArgument3, TReturn>(Func<TArgument1, TArgument2, TArgument3, CancellationToken, Task<TReturn>> transactedOperation, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, CancellationToken cancellationToken)
		{
			Argument.NotNull(transactedOperation, "transactedOperation");

			return TryInternalAsync(() => transactedOperation(argument1, argument2, argument3, cancellationToken));
		}

		/// <summary>
		/// Runs the operation up to MaxRetryAttempts times, retrying only on
		/// InvalidTransactionStateException or TransactionException; any other exception leaves on
		/// the first attempt. With MaxRetryAttempts at 3, attempts one and two log a warning and
		/// retry, and the third rethrows the original exception.
		/// </summary>
		private static TReturn TryInternal<TReturn>(Func<TReturn> transactedOperation)
		{
			for (int i = 0; i < MaxRetryAttempts; i++)
			{
				try
				{
					// The whole operation is re-run on each attempt, so it must open its own
					// transaction scope and be safe to repeat from the start.
					return transactedOperation();
				}
				catch (Exception ex) when (ex is InvalidTransactionStateException || ex is TransactionException)
				{
					// Some versions of the .NET framework may automatically recover, but in all cases the correct thing to do is to re-execute the transaction.

					if (i < MaxRetryAttempts - 1)
						Trace.Out().Warning("Attempting to recover transaction in doubt. Attempt: {0}, error: {1}.", i + 1, ex);
					else
						throw;
				}
			}

			// Unreachable while MaxRetryAttempts is at least 1, since every pass either returns or
			// throws; it is here only so every code path returns a value.
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Wraps the action as a function returning a dummy value so both forms share one retry
		/// loop.
		/// </summary>
		private static void TryInternal(Action transactedOperation)
		{
			TryInternal<bool>(() =>
			{
				transactedOperation();

				return true;
			});
		}

		/// <summary>
		/// Wraps the task with a dummy result so that void and valued async operations share one
		/// retry loop.
		/// </summary>
		private static Task TryInternalAsync(Func<Task> transactedOperation)
		{
			return TryInternalAsync<bool>(async () =>
			{
				// ConfigureAwait(false) avoids resuming on the caller's synchronization context,
				// which could deadlock a caller that blocks on the task.
				await transactedOperation().ConfigureAwait(false);

				return true;
			});
		}

		/// <summary>
		/// Async twin of TryInternal with the same retry rules. Exceptions from the awaited task
		/// are caught here as well, so failures that surface after an await are retried too.
		/// </summary>
		private static async Task<TReturn> TryInternalAsync<TReturn>(Func<Task<TReturn>> transactedOperation)
		{
			for (int i = 0; i < MaxRetryAttempts; i++)
			{
				try
				{
					// The operation delegate is called again on each retry, which starts a fresh
					// task; a completed task is never awaited twice.
					return await transactedOperation().ConfigureAwait(false);
				}
				catch (Exception ex) when (ex is InvalidTransactionStateException || ex is TransactionException)
				{
					// Some versions of the .NET framework may automatically recover, but in all cases the correct thing to do is to re-execute the transaction.

					if (i < MaxRetryAttempts - 1)
						Trace.Out().Warning("Attempting to recover transaction in doubt. Attempt: {0}, error: {1}.", i + 1, ex);
					else
						throw;
				}
			}

			// Unreachable while MaxRetryAttempts is at least 1; it satisfies the compiler.
			throw new InvalidOperationException();
		}
	}
}
