using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using MELRERO.Core;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using OverlayForms = DevExpress.XtraSplashScreen.SplashScreenManager;
using System.ComponentModel;
using System.Threading.Tasks;

namespace SYVIRIO.UserControls.STControls
{
	public class STUserControl : XtraUserControl
	{
		private const int WM_MOUSEWHEEL = 0x020A;

		private readonly UIActionProxy _actionProxy;
		private readonly bool _designMode;
		private IOverlaySplashScreenHandle _busyIndicator;
		private int _canceled;
		private Task _loadTask;

		protected STUserControl()
		{
			InitializeComponent();
			_designMode = ControlExtensions.IsActuallyDesignMode(this);

			if (!_designMode)
			{
				_actionProxy = new UIActionProxy(MELRERO.Core.Messaging.Dispatcher.CreateDefault());
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected bool Canceled => Thread.VolatileRead(ref _canceled) == 1;

		public bool IsBusy => _busyIndicator != null;

		public Task LoadAsync()
		{
			return _loadTask;
		}

		protected override async void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (_designMode)
			{
				return;
			}

			SetResources();
			_loadTask = OnLoadAsync();
			await _loadTask.ConfigureAwait(true);
		}

		protected bool IsActuallyDesignMode()
		{
			return _designMode;
		}

		protected virtual Task OnLoadAsync()
		{
			return Task.CompletedTask;
		}

		protected void Post(Action action)
		{
			if (Canceled)
			{
				return;
			}
			_actionProxy.Post(action);
		}

		protected void Post<TState>(Action<TState> action, TState state)
		{
			if (Canceled)
			{
				return;
			}

			_actionProxy.Post(action, state);
		}

		protected static bool PreFilterMouseWheelMessage(Message message)
		{
			if (message.Msg == WM_MOUSEWHEEL)
			{
				IntPtr hwnd = NativeMethods.WindowFromPoint(new NativeMethods.POINT(unchecked((short)message.LParam.ToInt64()),
					unchecked((short)(message.LParam.ToInt64() >> 16))));

				if (hwnd != IntPtr.Zero && hwnd != message.HWnd && FromHandle(hwnd) != null)
				{
					NativeMethods.SendMessage(hwnd, message.Msg, message.WParam, message.LParam);
					return true;
				}
			}

			return false;
		}

		protected void Send(Action action)
		{
			if (Canceled)
			{
				return;
			}

			_actionProxy.Send(action);
		}

		protected void Send<TState>(Action<TState> action, TState state)
		{
			if (Canceled)
			{
				return;
			}

			_actionProxy.Send(action, state);
		}

		protected void Send<TState1, TState2>(Action<TState1, TState2> updateUIAction, TState1 state1, TState2 state2)
		{
			if (Canceled)
			{
				return;
			}

			_actionProxy.Send(updateUIAction, state1, state2);
		}

		protected void SetCanceled()
		{
			Interlocked.Exchange(ref _canceled, 1);
		}

		protected virtual void SetResources()
		{
		}

		protected void StartBusyIndicator()
		{
			StopBusyIndicator();
			_busyIndicator = OverlayForms.ShowOverlayForm(this);
		}

		protected void StopBusyIndicator()
		{
			if (_busyIndicator != null)
			{
				OverlayForms.CloseOverlayForm(_busyIndicator);
				_busyIndicator.Dispose();
				_busyIndicator = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				SetCanceled();
				StopBusyIndicator();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(STUserControl));
			SuspendLayout();
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			AutoScaleDimensions = new SizeF(6F, 13F);
			DoubleBuffered = true;
			Name = "STUserControl";
			ResumeLayout(false);
		}
	}
}
