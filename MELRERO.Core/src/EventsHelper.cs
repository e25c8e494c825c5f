using System;
using System.Reflection;

namespace MELRERO.Core
{
	/// <summary>
	/// Exception callback method.
	/// </summary>
	/// <param name="del">Delegate on which error occurred.</param>
	/// <param name="ex">Error details.</param>
	/// <param name="args">Method parameters passed to method.</param>
	public delegate void AsyncEventExceptionCallback(Delegate del, Exception ex, params object[] args);

	/// <summary>
	/// Helper class to allow C# events to be safetly called in through reflection.
	/// </summary>
	public static class EventsHelper
	{
		/// <summary>Safely executes any kind aof delegate.</summary>
		public static void Fire(Delegate @delegate, params object[] args)
		{
			// Sanity check
			if(@delegate == null) return;

			// Get the actual list
			Delegate[] listeners = @delegate.GetInvocationList();

			// Loop throuth them
			foreach(Delegate eachDelegate in listeners)
			{
				// DynamicInvoke wraps a listener's exception in TargetInvocationException.
				// Catching only that lets the remaining listeners still run, while other
				// exceptions, such as argument mismatches, still propagate.
				try
				{
					// Invoke with parameters
					eachDelegate.DynamicInvoke(args);
				}
				catch(TargetInvocationException)
				{ // Ignore exceptions thrown by the listener
				}
			}
		}

		/// <summary>Asynchronously executes any kind aof delegate.</summary>
		public static void FireAsync(Delegate @delegate, AsyncEventExceptionCallback exceptionCallback, object value, params object[] args)
		{
			// Sanity check
			if(@delegate == null) return;

			// Get the actual list
			Delegate[] listeners;
			// When value is given, the invocation list is read while holding the same lock as any
			// code that locks value.
			if(value != null) lock(value)listeners = @delegate.GetInvocationList();
			else listeners = @delegate.GetInvocationList();

			// Each listener runs on its own worker. Its exception is passed to exceptionCallback
			// still wrapped in TargetInvocationException, or dropped when no callback is given.
			Action<Delegate, object[]> worker = delegate(Delegate d, object[] a)
			{
				try
				{
					d.DynamicInvoke(a);
				}
				catch(TargetInvocationException ex)
				{
					// call the callback to handle the expcetion
					if(exceptionCallback != null)
					{
						exceptionCallback(d, ex, a);
					}
				}
			};

			// Loop throuth them
			foreach(Delegate eachDelegate in listeners)
			{
				// BeginInvoke the method
				worker.BeginInvoke(eachDelegate, args, null, eachDelegate);
			}
		}
	}
}
