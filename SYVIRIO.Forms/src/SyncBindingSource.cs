using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// A binding source whose list changes reach the bound controls on the thread that made it, so that a download
    /// thread can reset items.
    /// </summary>
    internal sealed class SyncBindingSource : BindingSource
    {
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public SyncBindingSource(IContainer container) : base(container)
        {
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (_context == null || _context == SynchronizationContext.Current)
                base.OnListChanged(e);
            else
                _context.Send(_ => base.OnListChanged(e), null);
        }
    }
}
