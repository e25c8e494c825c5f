// Stand-in for the .NET Framework's UIAutomationProvider assembly, which Mono does not ship: the
// provider interfaces that 044's controls implement, and a host with no automation clients, so
// nothing is ever raised to one. Only a program run on Mono takes it from its folder.
using System;

namespace System.Windows.Automation.Provider
{
    [Flags]
    public enum ProviderOptions
    {
        ClientSideProvider = 1,
        ServerSideProvider = 2,
        NonClientAreaProvider = 4,
        OverrideProvider = 8,
        ProviderOwnsSetFocus = 16,
        UseComThreading = 32,
    }

    public interface IRawElementProviderSimple
    {
        ProviderOptions ProviderOptions { get; }
        IRawElementProviderSimple HostRawElementProvider { get; }
        object GetPatternProvider(int patternId);
        object GetPropertyValue(int propertyId);
    }

    public interface IInvokeProvider
    {
        void Invoke();
    }

    public interface IValueProvider
    {
        bool IsReadOnly { get; }
        string Value { get; }
        void SetValue(string value);
    }

    public interface ISelectionItemProvider
    {
        bool IsSelected { get; }
        IRawElementProviderSimple SelectionContainer { get; }
        void Select();
        void AddToSelection();
        void RemoveFromSelection();
    }

    public interface IWindowProvider
    {
        bool Maximizable { get; }
        bool Minimizable { get; }
        bool IsModal { get; }
        WindowVisualState VisualState { get; }
        WindowInteractionState InteractionState { get; }
        bool IsTopmost { get; }
        void SetVisualState(WindowVisualState state);
        void Close();
        bool WaitForInputIdle(int milliseconds);
    }

    /// <summary>The automation host: on Mono no client ever listens.</summary>
    public static class AutomationInteropProvider
    {
        public static bool ClientsAreListening => false;

        public static IRawElementProviderSimple HostProviderFromHandle(IntPtr hwnd) => null;

        public static IntPtr ReturnRawElementProvider(IntPtr hwnd, IntPtr wParam, IntPtr lParam, IRawElementProviderSimple el) => IntPtr.Zero;

        public static void RaiseAutomationEvent(AutomationEvent eventId, IRawElementProviderSimple provider, AutomationEventArgs e)
        {
        }

        public static void RaiseAutomationPropertyChangedEvent(IRawElementProviderSimple element, AutomationPropertyChangedEventArgs e)
        {
        }
    }
}
