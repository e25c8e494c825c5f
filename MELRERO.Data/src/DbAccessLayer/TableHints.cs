using System;

namespace MELRERO.Data.DbAccessLayer
{
	/// <summary>
	/// Specifies which concurrency table hints to use on a table.
	/// </summary>
	[Flags]
	public enum TableHints
	{
		/// <summary>
		/// Do not specify any hints.
		/// </summary>
		None = 0x00,

		/// <summary>
		/// Perform a scan with the HOLDLOCK table hint by holding a lock until the end of the transaction rather than releasing the lock as soon as the table is no longer needed. This method is equivalent to performing a scan using the serializable transaction lock.
		/// </summary>
		HoldLock = 0x01,

		/// <summary>
		/// Perform a scan with the PAGLOCK table hint by taking shared page locks (it is the default to take a single shared table lock).
		/// </summary>
		PagLock = 0x02,

		/// <summary>
		/// Perform a scan with the READPAST table hint by skipping locked rows. This option applies only to transactions operating at read committed and repeatable read isolation levels.
		/// </summary>
		ReadPast = 0x04,

		/// <summary>
		/// Perform a scan with the ROWLOCK table hint by taking row locks where page or table locks are sometimes taken.
		/// </summary>
		RowLock = 0x08,

		/// <summary>
		/// Perform a scan with the TABLOCK table hint by taking a shared lock on the table that is held until the end of the statement as opposed to an intent table-level lock, which causes the shared lock to be acquired on each table as it is scanned.
		/// </summary>
		TabLock = 0x10,

		/// <summary>
		/// Perform a scan with the TABLOCKX table hint by taking an exclusive lock that is held until the end of the transaction as opposed to an intent table-level lock, which causes locks to be acquired as needed at the page or row level.
		/// </summary>
		TabLockX = 0x20,

		/// <summary>
		/// Perform a scan with the UPDLOCK table hint by taking update locks instead of shared locks and holding them until the end of the statement or transaction.
		/// </summary>
		UpdLock = 0x40,

		/// <summary>
		/// Perform a scan with the XLOCK table hint by taking exclusive locks that are held until the end of the transaction, on all data processed by the SELECT statement.
		/// </summary>
		XLock = 0x80,
	}
}
