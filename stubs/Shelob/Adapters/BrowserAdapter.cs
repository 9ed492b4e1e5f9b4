// Stand-in for the browser-automation engine's browser adapter. It drives no browser: it knows
// the browsers by their window classes and processes, attaches to a window only by its handle,
// finds no elements, and cannot open a browser. So the panes can run.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using Win32 = BelveNex.Utilities.WinApi.Windows;

namespace BelveNex.Plugins.Dissection.Shelob.Adapters
{
    public delegate void DocumentLoadedHandler(object sender);

    public abstract class BrowserAdapter : IDisposable
    {
        private static readonly Dictionary<BrowserType, string> WindowClasses = new Dictionary<BrowserType, string>
        {
            [BrowserType.InternetExplorer] = "IEFrame",
            [BrowserType.Chrome] = "Chrome_WidgetWin_1",
            [BrowserType.Edge] = "Chrome_WidgetWin_1",
            [BrowserType.Firefox] = "MozillaWindowClass"
        };

        protected BrowserAdapter(BrowserType browserType, IntPtr windowHandle)
        {
            BrowserType = browserType;
            WindowHandle = windowHandle;
        }

        public static IEnumerable<BrowserType> SupportedBrowsers => WindowClasses.Keys;

        /// <summary>The name of each browser's process.</summary>
        public static IDictionary<BrowserType, string> BrowserProcessNames { get; } = new Dictionary<BrowserType, string>
        {
            [BrowserType.InternetExplorer] = "iexplore",
            [BrowserType.Chrome] = "chrome",
            [BrowserType.Edge] = "msedge",
            [BrowserType.Firefox] = "firefox"
        };

        /// <summary>Whether Windows knows where the browser's program is (its App Paths entry).</summary>
        public static bool IsBrowserInstalled(BrowserType type)
        {
            if (!BrowserProcessNames.TryGetValue(type, out var process)) return false;
            using var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + process + ".exe");
            return key != null;
        }

        /// <summary>The attribute names a step can read or write.</summary>
        public static IEnumerable<string> SupportedProperties { get; } = new[] { "innerText", "innerHTML", "value", "href", "src", "id", "name", "class", "title" };

        /// <summary>Every browser the engine knows can be automated; None cannot.</summary>
        public static bool SupportsAutomation(BrowserType type)
        {
            return type != BrowserType.None;
        }

        public static string GetName(BrowserType type)
        {
            return type.GetLabel();
        }

        public static bool IsBrowserWindow(string windowClass)
        {
            return WindowClasses.ContainsValue(windowClass);
        }

        public static bool CanAttach(IntPtr hwnd)
        {
            return IsBrowserWindow(Win32.GetWindowClassW(hwnd));
        }

        /// <summary>The browser whose process owns the window, when it has a browser's window class;
        /// Chrome and Edge share their class.</summary>
        protected static BrowserType TypeOfWindow(IntPtr hwnd)
        {
            var type = CanAttach(hwnd) ? Cores.Selenium.BrowserSelenium.GetBrowserType(hwnd) : BrowserType.None;
            if (type == BrowserType.None) throw new ArgumentException("The window is not a browser window.", nameof(hwnd));
            return type;
        }

        /// <summary>Attaches to the browser window.</summary>
        public static BrowserAdapter Create(IntPtr hwnd)
        {
            return new PlainAdapter(TypeOfWindow(hwnd), hwnd);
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

        /// <summary>Raised when the adapter finds its browser window gone.</summary>
        public event EventHandler BrowserWindowClosed;

        protected void CheckWindow()
        {
            if (IsValid && !Win32.IsWindow(WindowHandle))
                BrowserWindowClosed?.Invoke(this, EventArgs.Empty);
        }

        public BrowserType BrowserType { get; }
        public IntPtr WindowHandle { get; private set; }
        public string CurrentUrl { get; private set; }
        public bool IsValid => WindowHandle != IntPtr.Zero;

        /// <summary>Whether the adapter's browser window can be attached to; without a window yet,
        /// whether its browser type can be automated.</summary>
        public bool IsAttachable()
        {
            return IsValid ? CanAttach(WindowHandle) : SupportsAutomation(BrowserType);
        }

        /// <summary>Attaches to the window; the URL, when known, becomes the current one.</summary>
        public void AttachTo(IntPtr hwnd, string title, string url = null)
        {
            WindowHandle = hwnd;
            CurrentUrl = url;
        }

        public virtual void Open(string profile, string arguments, string[] urls)
        {
            throw new Exceptions.BrowserLaunchException(BrowserType);
        }

        public void NavigateTo(string url)
        {
            CurrentUrl = url;
            DocumentLoaded?.Invoke(this);
        }

        public void BeginSelection(SelectionMode mode)
        {
        }

        /// <summary>Stops the page from acting on clicks while an element is picked; the stand-in sees no page.</summary>
        public void InjectToFreeze()
        {
        }

        /// <summary>The element at a point of the document; the stand-in sees no page.</summary>
        public IHtmlElement SelectAt(int x, int y)
        {
            return null;
        }

        public LocatedElement EndSelection()
        {
            return null;
        }

        public bool IsDocumentFrame(IntPtr hwnd)
        {
            return false;
        }

        /// <summary>The elements that meet every criterion given; the stand-in sees no page.</summary>
        public IHtmlElement[] FindElements(string path, string id, string name, string tag, IEnumerable<HtmlAttribute> attributes, string text)
        {
            return Array.Empty<IHtmlElement>();
        }

        /// <summary>The attribute a step reads from the element by default.</summary>
        public string GetDefaultAttribute(LocatedElement element)
        {
            return SupportedProperties.First();
        }

        public virtual void Dispose()
        {
        }

        private class PlainAdapter : BrowserAdapter
        {
            public PlainAdapter(BrowserType type, IntPtr hwnd) : base(type, hwnd)
            {
            }
        }
    }
}

namespace BelveNex.Plugins.Dissection.Shelob.Exceptions
{
    /// <summary>The engine could not start the browser.</summary>
    public class BrowserLaunchException : BelveNexException
    {
        public BrowserLaunchException(BrowserType type)
            : base(0, "This engine stand-in cannot start " + type.GetLabel() + "; attach to an open browser instead.")
        {
        }
    }
}
