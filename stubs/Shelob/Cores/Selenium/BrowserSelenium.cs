// Stand-in for the browser-automation engine's WebDriver core: it finds the windows of the
// browsers' processes, and reads the session file the engine keeps beside a WebDriver session's
// window. The stand-in starts no sessions, so it finds only those something else left.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Win32 = BelveNex.Utilities.WinApi.Windows;

namespace BelveNex.Plugins.Dissection.Shelob.Cores.Selenium
{
    public static class BrowserSelenium
    {
        /// <summary>The session file of a window, {0} being the window's handle; each line is one setting.</summary>
        public static string DataFilePathFormat { get; } = Path.Combine(Path.GetTempPath(), "Shelob", "session-{0}.txt");

        /// <summary>The browser whose process owns the window; None for other windows.</summary>
        public static BrowserType GetBrowserType(IntPtr hwnd)
        {
            Win32.GetWindowThreadProcessId(hwnd, out var processId);
            try
            {
                var name = Process.GetProcessById((int)processId).ProcessName;
                return Adapters.BrowserAdapter.BrowserProcessNames.FirstOrDefault(p => string.Equals(p.Value, name, StringComparison.OrdinalIgnoreCase)).Key;
            }
            catch (ArgumentException)
            {
                return BrowserType.None;
            }
        }

        public static IEnumerable<IntPtr> GetRootWindowsOfProcess(int processId)
        {
            var windows = new List<IntPtr>();
            Win32.EnumWindows((hwnd, data) =>
            {
                Win32.GetWindowThreadProcessId(hwnd, out var owner);
                if (owner == processId) windows.Add(hwnd);
                return true;
            }, IntPtr.Zero);
            return windows;
        }

        /// <summary>The settings of the WebDriver session whose window this is; empty when it has none.</summary>
        public static string[] GetWebDriverSessionSettings(IntPtr rootHwnd)
        {
            var file = string.Format(DataFilePathFormat, rootHwnd);
            return File.Exists(file) ? File.ReadAllLines(file) : Array.Empty<string>();
        }

        /// <summary>The window of the browser's WebDriver session of that name; zero when there is none.</summary>
        public static IntPtr GetBrowserWindowHandle(BrowserType type, string sessionName)
        {
            if (!Adapters.BrowserAdapter.BrowserProcessNames.TryGetValue(type, out var name)) return IntPtr.Zero;
            return Process.GetProcessesByName(name)
                .SelectMany(p => GetRootWindowsOfProcess(p.Id))
                .FirstOrDefault(hwnd => GetWebDriverSessionSettings(hwnd).Contains("session=" + sessionName));
        }
    }
}
