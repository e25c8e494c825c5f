/*
 * An asynchronous task in the Begin/End pattern, where EndTask takes the IAsyncResult from
 * BeginTask.
 */
using System;

namespace MELRERO.Core
{
	public interface IAsyncTask
	{
		IAsyncResult BeginTask(AsyncCallback callback, object state);
		void Cancel();
		void EndTask(IAsyncResult result);
	}
}
