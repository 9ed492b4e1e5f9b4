// Stand-in for the browser-automation engine's browser adapter. It drives no browser: it knows
// the browsers by their window classes and attaches to a window only by its handle, finds no
// elements, and cannot open a browser. So the panes can run.
using System;
using System.Collections.Generic;
using System.Linq;
using Win32 = BelveNex.Utilities.WinApi.Windows;

namespace BelveNex.Plugins.Dissection.Shelob.Adapters
{
    public delegate void DocumentLoadedHandler(object sender);

    public abstract class BrowserAdapter : IDisposable
    {
        private static readonly Dictionary<BrowserType, (string Name, string WindowClass)> Browsers = new Dictionary<BrowserType, (string, string)>
        {
            [BrowserType.InternetExplorer] = ("Internet Explorer", "IEFrame"),
            [BrowserType.Chrome] = ("Google Chrome", "Chrome_WidgetWin_1"),
            [BrowserType.Edge] = ("Microsoft Edge", "Chrome_WidgetWin_1"),
            [BrowserType.Firefox] = ("Mozilla Firefox", "MozillaWindowClass")
        };

        protected BrowserAdapter(BrowserType browserType, IntPtr windowHandle)
        {
            BrowserType = browserType;
            WindowHandle = windowHandle;
        }

        public static IEnumerable<BrowserType> SupportedBrowsers => Browsers.Keys;

        /// <summary>The attribute names a step can read or write.</summary>
        public static IEnumerable<string> SupportedProperties { get; } = new[] { "innerText", "innerHTML", "value", "href", "src", "id", "name", "class", "title" };

        /// <summary>Every browser the engine knows can be automated; None cannot.</summary>
        public static bool SupportsAutomation(BrowserType type)
        {
            return type != BrowserType.None;
        }

        public static string GetName(BrowserType type)
        {
            return Browsers.TryGetValue(type, out var browser) ? browser.Name : type.ToString();
        }

        public static bool IsBrowserWindow(string windowClass)
        {
            return Browsers.Values.Any(b => b.WindowClass == windowClass);
        }

        public static bool CanAttach(IntPtr hwnd)
        {
            return IsBrowserWindow(Win32.GetWindowClassW(hwnd));
        }

        /// <summary>Attaches to the browser window.</summary>
        public static BrowserAdapter Create(IntPtr hwnd)
        {
            var windowClass = Win32.GetWindowClassW(hwnd);
            var type = Browsers.FirstOrDefault(b => b.Value.WindowClass == windowClass).Key;
            if (type == BrowserType.None) throw new ArgumentException("The window is not a browser window.", nameof(hwnd));
            return new PlainAdapter(type, hwnd);
        }

        /// <summary>An adapter for a browser of the type, not yet open.</summary>
        public static BrowserAdapter Create(BrowserType type)
        {
            return new PlainAdapter(type, IntPtr.Zero);
        }

        /// <summary>The URLs typed before; the stand-in keeps no history.</summary>
        public static IEnumerable<string> GetTypedUrls()
        {
            return Enumerable.Empty<string>();
        }

        public event DocumentLoadedHandler DocumentLoaded;

        public BrowserType BrowserType { get; }
        public IntPtr WindowHandle { get; protected set; }
        public string CurrentUrl { get; protected set; }
        public bool IsValid => WindowHandle != IntPtr.Zero;

        protected void OnDocumentLoaded()
        {
            DocumentLoaded?.Invoke(this);
        }

        public abstract void Open(string profile, string arguments, string[] urls);
        public abstract void NavigateTo(string url);
        public abstract void BeginSelection(SelectionMode mode);
        public abstract IHtmlElement SelectAt(int x, int y);
        public abstract LocatedElement EndSelection();
        public abstract bool IsDocumentFrame(IntPtr hwnd);
        public abstract IHtmlElement[] FindElements(string path, string id, string name, string tag, IEnumerable<HtmlAttribute> attributes, string text);

        /// <summary>The attribute a step reads from the element by default.</summary>
        public virtual string GetDefaultAttribute(LocatedElement element)
        {
            return SupportedProperties.First();
        }

        public virtual void Dispose()
        {
        }

        /// <summary>The adapter of the stand-in: it sees no page.</summary>
        private class PlainAdapter : BrowserAdapter
        {
            public PlainAdapter(BrowserType type, IntPtr hwnd) : base(type, hwnd)
            {
            }

            public override void Open(string profile, string arguments, string[] urls)
            {
                throw new BelveNexException(0, "This engine stand-in cannot open a browser; attach to an open one instead.");
            }

            public override void NavigateTo(string url)
            {
                CurrentUrl = url;
                OnDocumentLoaded();
            }

            public override void BeginSelection(SelectionMode mode) { }
            public override IHtmlElement SelectAt(int x, int y) => null;
            public override LocatedElement EndSelection() => null;
            public override bool IsDocumentFrame(IntPtr hwnd) => false;

            public override IHtmlElement[] FindElements(string path, string id, string name, string tag, IEnumerable<HtmlAttribute> attributes, string text)
            {
                return Array.Empty<IHtmlElement>();
            }
        }
    }
}
