// Stand-in for CefSharp.WinForms.ChromiumWebBrowser: the Chromium renderer isn't served here. This plain control
// loads a page through the scheme handler registered with Cef.Initialize and keeps its text (Source), records the
// scripts sent to the page (ExecutedScripts) and binds objects for page script as CefSharp's RegisterJsObject does
// (public instance methods, names camel-cased); a page call reaches them through InvokeBoundMethod. It runs no
// script and draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser, IBrowser, IBrowserHost
    {
        readonly Dictionary<string, Tuple<object, Dictionary<string, MethodInfo>>> boundObjects = new Dictionary<string, Tuple<object, Dictionary<string, MethodInfo>>>();

        public ChromiumWebBrowser(string address)
        {
            Address = address;
        }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public string Address { get; private set; }
        public string Source { get; private set; }
        public double ZoomLevel { get; set; }
        public List<string> ExecutedScripts { get; } = new List<string>();
        public IContextMenuHandler MenuHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IDragHandler DragHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }

        public IBrowser GetBrowser() => this;
        public IBrowserHost GetHost() => this;
        public void NotifyMoveOrResizeStarted() { }

        public void Load(string url)
        {
            Address = url;
            var scheme = url.Substring(0, Math.Max(url.IndexOf("://", StringComparison.Ordinal), 0));
            var custom = Cef.Settings?.Schemes.Find(s => string.Equals(s.SchemeName, scheme, StringComparison.OrdinalIgnoreCase));
            if (custom == null)
                return;
            var request = new Request { Url = url.Replace('\\', '/') };
            var handler = custom.SchemeHandlerFactory.Create(this, null, scheme, request);
            using (var continued = new ManualResetEvent(false))
            {
                if (!handler.ProcessRequestAsync(request, new Callback(continued)) || !continued.WaitOne(10000))
                    return;
            }
            long length;
            string redirect;
            var stream = handler.GetResponse(new Response(), out length, out redirect);
            using (var reader = new StreamReader(stream))
                Source = reader.ReadToEnd();
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(url));
        }

        public void LoadHtml(string html, string url)
        {
            Address = url;
            Source = html;
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(url));
        }

        public void ExecuteScriptAsync(string script)
        {
            ExecutedScripts.Add(script);
        }

        /// <summary>
        /// Binds the object's public instance methods (no statics, no property or event accessors) under camel-cased
        /// names, as null options (the default binder) do: <c>GetVersionInfo</c> is <c>getVersionInfo</c> in the page.
        /// </summary>
        public void RegisterJsObject(string name, object objectToBind, BindingOptions options = null)
        {
            var methods = new Dictionary<string, MethodInfo>();
            foreach (var method in objectToBind.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                var javascriptName = char.ToLowerInvariant(method.Name[0]) + method.Name.Substring(1);
                if (!method.IsSpecialName && !methods.ContainsKey(javascriptName))
                    methods.Add(javascriptName, method);
            }
            boundObjects[name] = Tuple.Create(objectToBind, methods);
        }

        /// <summary>What a page script call such as <c>name.method(args)</c> reaches; an unbound name is no function.</summary>
        public object InvokeBoundMethod(string name, string method, params object[] args)
        {
            MethodInfo bound;
            if (!boundObjects[name].Item2.TryGetValue(method, out bound))
                throw new MissingMethodException(name, method);
            return bound.Invoke(boundObjects[name].Item1, args);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (Source == null && Address != null)
                Load(Address);
        }

        class Request : IRequest
        {
            public string Url { get; set; }
        }

        class Response : IResponse
        {
            public int StatusCode { get; set; }
            public string StatusText { get; set; }
            public string MimeType { get; set; }
        }

        class Callback : ICallback
        {
            readonly ManualResetEvent continued;
            public Callback(ManualResetEvent continued) { this.continued = continued; }
            public void Continue() { continued.Set(); }
            public void Dispose() { }
        }
    }
}

namespace CefSharp
{
    public static class WebBrowserExtensions
    {
        public static void SetZoomLevel(this IWebBrowser browser, double zoomLevel)
        {
            ((WinForms.ChromiumWebBrowser)browser).ZoomLevel = zoomLevel;
        }
    }
}
