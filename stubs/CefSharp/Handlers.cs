// Stand-in for the CefSharp handler and browser interfaces that the callers implement or call.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public enum KeyType { RawKeyDown, KeyUp, Char }

    [Flags]
    public enum CefEventFlags { None = 0, ShiftDown = 2, ControlDown = 4, AltDown = 8 }

    /// <summary>
    /// Only some of CefSharp's values are kept here; CefSharp's mask also has Generic (4), Private
    /// (8) and Delete (32).
    /// </summary>
    [Flags]
    public enum DragOperationsMask : uint { None = 0, Copy = 1, Link = 2, Move = 16, Every = uint.MaxValue }

    public class DraggableRegion
    {
    }

    public interface IDragData
    {
    }

    public interface IFrame
    {
    }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IResponse
    {
        int StatusCode { get; set; }
        string StatusText { get; set; }
        string MimeType { get; set; }
    }

    public interface ICallback : IDisposable
    {
        void Continue();
    }

    public interface IBrowserHost
    {
        void NotifyMoveOrResizeStarted();
    }

    public interface IBrowser
    {
        IBrowserHost GetHost();
    }

    public interface IJavascriptCallback
    {
        System.Threading.Tasks.Task ExecuteAsync(params object[] parms);
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(string url) { Url = url; }
        public string Url { get; }
    }

    public interface IWebBrowser
    {
        event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        void Load(string url);
    }

    public interface IContextMenuHandler
    {
    }

    public interface ILifeSpanHandler
    {
    }

    public interface IKeyboardHandler
    {
        bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut);
        bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey);
    }

    public interface IDragHandler
    {
        bool OnDragEnter(IWebBrowser browserControl, IBrowser browser, IDragData dragData, DragOperationsMask mask);
        void OnDraggableRegionsChanged(IWebBrowser browserControl, IBrowser browser, IList<DraggableRegion> regions);
    }

    /// <summary>
    /// Only these two members exist in this stub, unlike CefSharp's IResourceHandler, which also
    /// has members to read the response body and to cancel.
    /// </summary>
    public interface IResourceHandler
    {
        bool ProcessRequestAsync(IRequest request, ICallback callback);
        System.IO.Stream GetResponse(IResponse response, out long responseLength, out string redirectUrl);
    }

    public interface ISchemeHandlerFactory
    {
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    public class BindingOptions
    {
    }
}
