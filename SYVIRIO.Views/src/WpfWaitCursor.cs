/*
 * Switches a WPF control to the wait cursor when constructed, so it fits a using block.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using MELRERO.Core;

namespace SYVIRIO.Views
{
	internal sealed class WpfWaitCursor : IDisposable
	{
		private readonly Control _control;

		public WpfWaitCursor(Control control)
		{
			Argument.NotNull(control, nameof(control));

			_control = control;

			_control?.InvokeIfRequired(_ => { _control.Cursor = Cursors.Wait; });
		}

		public void Dispose()
		{
			// Sets the arrow cursor, not the cursor the control had before.
			_control?.InvokeIfRequired(_ => { _control.Cursor = Cursors.Arrow; });
		}
	}
}
