/*
 * Base window for derived forms that runs a fixed load sequence, reports readiness to UI
 * Automation and drops UI work once the form is closing. OnLoad calls the SetResources, LoadLayout
 * and SetWindowSizeAndLocation hooks, then awaits OnLoadAsync and completes _asyncLoad with the
 * outcome. OnShown awaits that same task before OnShownAsync, then sets InteractionState to ready
 * and raises the window-opened event, which WaitForInputIdle waits for. The _canceled flag is set
 * when a close goes ahead or the form is disposed; after that, Post, Send and SendAsync discard
 * their actions. F1 goes to one static help callback shared by all forms.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using MELRERO.Core;
using MELRERO.Core.Messaging;

namespace SYVIRIO.UserControls.STControls;

[SuppressMessage("Major Code Smell", "S156:This file should not have more than 1000 lines of code.", Justification = "Window and control major code smell exemption.")]
public class STForm : XtraForm, IWindowProvider, ITaskForm, IRawElementProviderSimple
{
    /// <summary>
    /// Captured once at construction; when true, the constructor skips the action proxy, scheduler
    /// and style setup, and OnLoad and OnShown skip their async stages.
    /// </summary>
    private readonly bool _designMode;
    private readonly UIActionProxy _actionProxy;
    /// <summary>
    /// Static, so the callback set by BindHelpPresenter serves every STForm; until it is set, F1
    /// does nothing.
    /// </summary>
    private static Action<int>? _showHelp;
    /// <summary>
    /// Completed by OnLoad with OnLoadAsync's result or exception and awaited by OnShown, so
    /// OnShownAsync starts only after OnLoadAsync ends, even though both handlers are async void.
    /// </summary>
    private TaskCompletionSource<bool> _asyncLoad = new();
    private IOverlaySplashScreenHandle? _busyIndicator;
    /// <summary>
    /// Holds 0 or 1; written with Interlocked.Exchange and read with Thread.VolatileRead, so a
    /// cancel set on one thread is seen by checks on another.
    /// </summary>
    private int _canceled;

    /// <summary>
    /// -1 until SetHelpId is called; passed unchanged to the help callback when F1 is pressed.
    /// </summary>
    protected int HelpIndex { get; private set; } = -1;

    /// <summary>
    /// Starts as NotResponding and becomes ReadyForUserInteraction only after OnShownAsync
    /// completes without an exception.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public WindowInteractionState InteractionState { get; private set; } = WindowInteractionState.NotResponding;
    protected STForm()
    {
        InitializeComponent();
        _designMode = ControlExtensions.IsActuallyDesignMode();

        if (!_designMode)
        {
            FormBorderEffect = FormBorderEffect.None;
            _actionProxy = new UIActionProxy(Dispatcher.CreateDefault());
            // Uses the UI thread's context when one is installed; with none, SendAsync work runs
            // on the default thread-pool scheduler.
            UIScheduler = SynchronizationContext.Current == null ? TaskScheduler.Default : TaskScheduler.FromCurrentSynchronizationContext();
            STUserLookAndFeel.ApplyVisualStyle();
            // Escape then closes the form through ProcessDialogKey, unless a CancelButton is set
            // or a derived class turns this off.
            AllowBuiltInCloseOnEscapeKey = true;
        }
    }

    [Browsable(true)]
    protected bool AllowBuiltInCloseOnEscapeKey { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    protected bool Canceled => Thread.VolatileRead(ref _canceled) == 1;

    /// <summary>
    /// Replaces any earlier callback; the last call wins for all forms.
    /// </summary>
    public static void BindHelpPresenter(Action<int> showHelpIndex) => _showHelp = showHelpIndex;

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements ITaskForm, no choice for the name.
    public Rectangle SelectRestoreBounds() => new(Location, Size);

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements ITaskForm, no choice for the name.
    public void SetHelpId(int index) => HelpIndex = index;

    /// <summary>
    /// The base runs first so FormClosing handlers can set e.Cancel; only a close that still goes
    /// ahead marks the form canceled.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        Argument.NotNull(e, nameof(e));
        base.OnFormClosing(e);

        if (!e.Cancel)
        {
            SetCanceled();
        }
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
        // Example: a plain Escape with no CancelButton and the flag on closes the form and reports
        // the key handled; Shift+Escape, or a form with a CancelButton, falls through to the base
        // handling.
        if (keyData == Keys.Escape && (ModifierKeys == Keys.None) && CancelButton == null && AllowBuiltInCloseOnEscapeKey)
        {
            Close();
            return true;
        }

        return base.ProcessDialogKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        Argument.NotNull(e, nameof(e));

        // F1 is consumed here and not passed to the base; KeyPreview, set in InitializeComponent,
        // lets the form receive it even when a child control has focus.
        if (e.KeyCode == Keys.F1)
        {
            _showHelp?.Invoke(HelpIndex);
            return;
        }

        base.OnKeyDown(e);
    }

    /// <summary>
    /// The three hooks run before base.OnLoad, so Load event handlers see resources, layout and
    /// bounds already applied.
    /// </summary>
    protected override async void OnLoad(EventArgs e)
    {
        SetResources();
        LoadLayout();
        SetWindowSizeAndLocation();

        base.OnLoad(e);

        if (!_designMode)
        {
            // Called with false before the async load; this class never calls it with true, so
            // re-enabling controls is left to derived code.
            ToggleUIWhileLoading(false);
            WindowState = WindowState; // Force @@$%& DevExpress form's on the fly selected skin to be applied to whole window
            // A TaskCompletionSource can complete only once, so a repeated load gets a fresh
            // instance for OnShown to await.
            if (_asyncLoad.Task.IsCompleted)
            {
                _asyncLoad = new TaskCompletionSource<bool>();
            }

            try
            {
                await OnLoadAsync()
                    .ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                // Faults the task so the awaiting OnShown sees the same exception, then rethrows
                // it to the synchronization context, because this handler is async void.
                _asyncLoad.SetException(ex);
                throw;
            }

            _asyncLoad.SetResult(true);
        }
    }

    protected override async void OnShown(EventArgs e)
    {
        base.OnShown(e);

        if (!_designMode)
        {
            try
            {
                // ConfigureAwait(true) keeps both continuations on the UI thread, so
                // InteractionState and the automation event are set there.
                await _asyncLoad.Task
                    .ConfigureAwait(true);

                await OnShownAsync()
                    .ConfigureAwait(true);

                // Signal when we are set and ready for the next step.
                InteractionState = WindowInteractionState.ReadyForUserInteraction;
                // Raised only after the state is set, so a client that reacts to the event finds
                // the form ready.
                RaiseAutomationEvent();
            }
            catch (NullReferenceException)
            {
                // If someone closes the form before loading, these exceptions pop. Swallow these.
                if (Canceled)
                {
                    return;
                }

                // If this form has not been canceled, something else caused this exception, making it unexpected, and we will re-throw it.
                throw;
            }
        }
    }

    protected override FormShowMode ShowMode => FormShowMode.AfterInitialization;

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IWindowProvider: to be compatible with WinFormsAutomation window pattern
    public object? GetPatternProvider(int patternId)
    {
        // Supports only the Window pattern, which the form implements itself; any other pattern id
        // returns null.
        if (patternId == WindowPatternIdentifiers.Pattern.Id)
        {
            return this;
        }

        return null;
    }

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IWindowProvider: to be compatible with WinFormsAutomation window pattern
    public object? GetPropertyValue(int propertyId)
    {
        // A null result means this provider does not supply that property, so UI Automation uses
        // the host provider's value instead.
        if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
        {
            return nameof(STForm);
        }

        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
        {
            return ControlType.Window.Id;
        }

        if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
        {
            return Enabled;
        }

        return null;
    }

    /// <summary>
    /// Reading Handle creates the window handle if it does not exist yet.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public IRawElementProviderSimple? HostRawElementProvider => AutomationInteropProvider.HostProviderFromHandle(Handle);

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

    /// <summary>
    /// Assigned only in the constructor, so it stays null in design mode.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TaskScheduler UIScheduler { get; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool IsModal => Modal;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool IsTopmost => TopLevel;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool Maximizable => MaximizeBox;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool Minimizable => MinimizeBox;

        // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IWindowProvider: Window handle close on GUI thread.
    void IWindowProvider.Close() => Close();

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IWindowProvider: to be compatible with WinFormsAutomation window pattern
    public void SetVisualState(WindowVisualState state)
    {
        // Maximizing or minimizing throws InvalidOperationException when the matching box is
        // disabled; Normal is always allowed, and other enum values are ignored.
        switch (state)
        {
            case WindowVisualState.Maximized:
                if (Maximizable == false)
                {
                    throw new InvalidOperationException(Properties.Resources.WindowMayNotBeMaximized);
                }

                WindowState = FormWindowState.Maximized;
                break;

            case WindowVisualState.Minimized:
                if (Minimizable == false)
                {
                    throw new InvalidOperationException(Properties.Resources.WindowMayNotBeMaximized);
                }

                WindowState = FormWindowState.Minimized;
                break;

            case WindowVisualState.Normal:
                WindowState = FormWindowState.Normal;
                break;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public WindowVisualState VisualState
    {
        // Anything other than minimized or maximized is reported as Normal.
        get
        {
            switch (WindowState)
            {
                case FormWindowState.Minimized:
                    return WindowVisualState.Minimized;

                case FormWindowState.Maximized:
                    return WindowVisualState.Maximized;

                default:
                    return WindowVisualState.Normal;
            }
        }
    }

    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting -- Implements IWindowProvider: to be compatible with WinFormsAutomation window pattern.
    public bool WaitForInputIdle(int milliseconds)
    {
        // Ready means a handle exists and OnShown has finished both async stages.
        bool CheckHandle() => IsHandleCreated
                           && InteractionState == WindowInteractionState.ReadyForUserInteraction;

        // Polls on the calling thread and returns false if the condition is not met before the
        // timeout; -1 waits without limit.
        return SpinWait.SpinUntil(CheckHandle, milliseconds);
    }

    /// <summary>
    ///     Returns if in IDE design time or actually running. This also would return true if this is a designer supported custom control used as an embedded class in a designer
    ///     environment.
    /// </summary>
    /// <returns>True if design mode, otherwise false.</returns>
    protected bool IsActuallyDesignMode() => _designMode;

    protected virtual void LoadLayout()
    {
    }

    /// <summary>
    /// Overrides run on the UI thread after the synchronous hooks; an exception here faults
    /// _asyncLoad, so OnShownAsync does not run.
    /// </summary>
    protected virtual Task OnLoadAsync() => Task.CompletedTask;

    /// <summary>
    /// Runs after the form is shown and OnLoadAsync has finished; the form is reported ready only
    /// when this completes without an exception.
    /// </summary>
    protected virtual Task OnShownAsync() => Task.CompletedTask;

    /// <summary>
    /// Queues the action through the proxy without waiting; it is discarded if the form is already
    /// canceled. The check is made only at queue time.
    /// </summary>
    protected void Post(Action updateUIAction)
    {
        if (Canceled)
        {
            return;
        }

        _actionProxy.Post(updateUIAction);
    }

    protected void Post<TState>(Action<TState> updateUIAction, TState state)
    {
        if (Canceled)
        {
            return;
        }

        _actionProxy.Post(updateUIAction, state);
    }

    /// <summary>
    /// Same cancel check as Post, but hands the action to the proxy's Send.
    /// </summary>
    protected void Send(Action updateUIAction)
    {
        if (Canceled)
        {
            return;
        }

        _actionProxy.Send(updateUIAction);
    }

    /// <summary>
    /// Unlike Post and Send, the cancel check runs inside the scheduled work on UIScheduler, so an
    /// action queued before cancellation is still skipped if cancellation comes first.
    /// </summary>
    protected Task SendAsync(Action action)
        => ControlExtensions.RunOnSchedulerAsync(() =>
                               {
                                   if (Canceled)
                                   {
                                       return;
                                   }

                                   action();
                               }, UIScheduler);

    /// <summary>
    ///     This form wasn't canceled and sets it to be so.
    /// </summary>
    protected void SetCanceled() => Interlocked.Exchange(ref _canceled, 1);

    /// <summary>
    /// Turns icon display on as well as setting the icon.
    /// </summary>
    protected void SetIcon(Icon value)
    {
        ShowIcon = true;
        Icon = value;
    }

    protected virtual void SetResources()
    {
    }

    protected virtual void SetWindowSizeAndLocation()
    {
    }

    /// <summary>
    /// Covers this form with a fully opaque overlay; any overlay already showing is closed first,
    /// so repeated calls keep at most one.
    /// </summary>
    protected void StartBusyIndicator() => StartBusyIndicatorInternal(this);

    /// <summary>
    /// Does nothing when no overlay is showing; clearing the field lets a later start create a new
    /// one.
    /// </summary>
    protected void StopBusyIndicator()
    {
        if (_busyIndicator != null)
        {
            SplashScreenManager.CloseOverlayForm(_busyIndicator);
            _busyIndicator = null;
        }
    }

    // Enable/Disable controls at will
    protected virtual void ToggleUIWhileLoading(bool enabled)
    {
    }

    private void RaiseAutomationEvent()
    {
        // Skipped before a handle exists, and raised only when some automation client is
        // listening.
        if (IsHandleCreated == false)
        {
            return;
        }

        if (AutomationInteropProvider.ClientsAreListening)
        {
            AutomationInteropProvider.RaiseAutomationEvent(WindowPatternIdentifiers.WindowOpenedEvent, this, new AutomationEventArgs(WindowPatternIdentifiers.WindowOpenedEvent));
        }
    }

    private void StartBusyIndicatorInternal(Control owner)
    {
        StopBusyIndicator();
        // StopBusyIndicator has just cleared the field, so ??= creates a new overlay on every
        // call.
        _busyIndicator ??= SplashScreenManager.ShowOverlayForm(owner, new OverlayWindowOptions { Opacity = 1.0 });
    }

    private HelpProvider? helpProvider = null;

    #region Base overridden IDisposable methods.

    /// <summary>
    /// Marks the form canceled before releasing resources, so later Post, Send and SendAsync calls
    /// discard their actions.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            SetCanceled();
            helpProvider?.Dispose();
            _busyIndicator?.Dispose();
        }

        base.Dispose(disposing);
    }
    #endregion

    #region Designer generated layout code

    /// <summary>
    /// Called first in the constructor, before the design-mode check, so resources, KeyPreview and
    /// the help provider are set in both modes.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(STForm));
        this.helpProvider = new System.Windows.Forms.HelpProvider();
        this.SuspendLayout();
        // 
        // _helpProvider
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.DoubleBuffered = true;
        this.IconOptions.ShowIcon = false;
        this.KeyPreview = true;
        this.Name = "STForm";
        this.ResumeLayout(false);

    }

    #endregion
}
