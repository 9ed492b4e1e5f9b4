// Stand-in for the browser-automation engine's WebDriver adapters. Like the browser adapter it
// drives no browser; so the panes can run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelveNex.Plugins.Dissection.Shelob.Adapters.Selenium
{
    public partial class SeleniumAdapter : BrowserAdapter
    {
        protected SeleniumAdapter(BrowserType browserType, IntPtr windowHandle) : base(browserType, windowHandle)
        {
        }

        public static IEnumerable<BrowserType> SeleniumSupportedBrowsers => SupportedBrowsers;

        public static bool SupportsAutomationSelenium(BrowserType type)
        {
            return SupportsAutomation(type);
        }

        public static bool IsBrowserWindowClass(string windowClass)
        {
            return IsBrowserWindow(windowClass);
        }

        public static bool IsBrowserChromiumBased(BrowserType type)
        {
            return type == BrowserType.Chrome || type == BrowserType.Edge;
        }

        public new static BrowserAdapter Create(IntPtr hwnd)
        {
            return Create(TypeOfWindow(hwnd), hwnd);
        }

        public new static BrowserAdapter Create(BrowserType type)
        {
            return Create(type, IntPtr.Zero);
        }

        private static SeleniumAdapter Create(BrowserType type, IntPtr hwnd)
        {
            return type == BrowserType.Edge ? new EdgeAdapterSelenium(hwnd) : new SeleniumAdapter(type, hwnd);
        }

        /// <summary>
        /// The entries that are not browser extensions (a .crx or .xpi file, or a folder with a
        /// manifest.json); the extensions go into the list when one is given.
        /// </summary>
        public static List<string> ValidateExtensions(string[] entries, List<string> extensions)
        {
            var others = new List<string>();
            foreach (var entry in entries.Where(e => !string.IsNullOrWhiteSpace(e)).Select(e => e.Trim()))
            {
                var isExtension = (File.Exists(entry) && (entry.EndsWith(".crx", StringComparison.OrdinalIgnoreCase) || entry.EndsWith(".xpi", StringComparison.OrdinalIgnoreCase)))
                                  || File.Exists(Path.Combine(entry, "manifest.json"));
                if (isExtension) extensions?.Add(entry);
                else others.Add(entry);
            }
            return others;
        }
    }

    public partial class SeleniumAdapter
    {
        public delegate void SelectionEndedHandler(object sender);

        /// <summary>Raised when the user's pick in the page ends; the stand-in sees no page, so no pick ends.</summary>
        public event SelectionEndedHandler BrowserElementSelectionEnded;

        public bool IsEdgeIEMode => this is EdgeAdapterSelenium edge && edge.IeModeEnabled;

        /// <summary>The tabs of the attached window; the stand-in sees the window as one tab.</summary>
        public int TabCount => IsValid ? 1 : 0;

        /// <summary>Whether the last pick has ended.</summary>
        public bool SelectionEnded => BrowserElementSelectionEnded == null;

        /// <summary>The element the page's picking script points at; the stand-in sees no page.</summary>
        public IHtmlElement SelectCurrent()
        {
            CheckWindow();
            return null;
        }

        /// <summary>Takes the picking script out of the page; the stand-in injected none.</summary>
        public void RemoveJs()
        {
        }
    }

    public class EdgeAdapterSelenium : SeleniumAdapter
    {
        public EdgeAdapterSelenium(IntPtr windowHandle) : base(BrowserType.Edge, windowHandle)
        {
        }

        /// <summary>Whether Edge shows its pages in Internet Explorer mode.</summary>
        public bool IeModeEnabled { get; set; }
    }
}
