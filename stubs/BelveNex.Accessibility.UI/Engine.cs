// Stand-in for the designer's accessibility engine (MSAA, IA2, Java Access Bridge, UI
// Automation). It inspects no accessibility tree: every window stands for one node, with its
// title, class and handle as properties, so the panes can run.
using System;
using System.Collections.Generic;
using System.Linq;
using BelveNex.Utilities.WinApi;
using Win32 = BelveNex.Utilities.WinApi.Windows;
using BelveNex.Utilities.WinApi.Enum;

namespace BelveNex.Accessibility
{
    [Flags]
    public enum AccessibilityEngine
    {
        None = 0,
        MSAA = 1,
        MSAAIA2 = MSAA | 2,
        JAB = 4,
        UIA = 8,
        All = MSAAIA2 | JAB | UIA
    }

    public interface IWindow
    {
        IntPtr Handle { get; }
        string Title { get; }
        string Class { get; }
    }

    public interface INode
    {
        IWindow Window { get; }
        IEnumerable<NodeProperty> Properties { get; }
    }

    public class NodeProperty
    {
        public NodeProperty(string name, string value, bool isEnabled)
        {
            Name = name;
            Value = value;
            IsEnabled = isEnabled;
        }

        public string Name { get; }
        public string Value { get; }
        public bool IsEnabled { get; }
    }

    /// <summary>A window seen as a node: its top-level window is the node's window.</summary>
    public class WindowNode : INode, IWindow
    {
        public WindowNode(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
        public string Title => Win32.GetWindowTextW(Handle);
        public string Class => Win32.GetWindowClassW(Handle);
        public IWindow Window => new WindowNode(Win32.GetAncestor(Handle, GA.ROOT));

        public IEnumerable<NodeProperty> Properties => new[]
        {
            new NodeProperty("Name", Title, true),
            new NodeProperty("Class", Class, true),
            new NodeProperty("Handle", Handle.ToString(), false)
        };

        /// <summary>The node and the nodes of every window inside it.</summary>
        public IEnumerable<WindowNode> Descendants()
        {
            var children = new List<WindowNode> { this };
            Win32.EnumChildWindows(Handle, (child, data) => { children.Add(new WindowNode(child)); return true; }, IntPtr.Zero);
            return children;
        }

        public override string ToString()
        {
            return $"{Class} \"{Title}\" ({Handle})";
        }
    }

    public static class Engine
    {
        private static bool initialized;

        /// <summary>Starts the engine once; later calls do nothing.</summary>
        public static void Initialize()
        {
            initialized = true;
        }

        /// <summary>
        /// The top-level windows whose title, class and handle match; a null criterion matches any
        /// window. Titles and classes are compared ignoring case, with "%%" read as "%".
        /// </summary>
        public static List<IntPtr> FindWindows(string title, string cls, string handle)
        {
            if (!initialized) throw new InvalidOperationException("The accessibility engine is not initialized.");
            var found = new List<IntPtr>();
            Win32.EnumWindows((hwnd, data) =>
            {
                if (Matches(title, Win32.GetWindowTextW(hwnd)) && Matches(cls, Win32.GetWindowClassW(hwnd)) &&
                    (handle == null || handle == hwnd.ToString()))
                    found.Add(hwnd);
                return true;
            }, IntPtr.Zero);
            return found;
        }

        private static bool Matches(string criterion, string value)
        {
            return criterion == null || string.Equals(criterion.Replace("%%", "%"), value, StringComparison.OrdinalIgnoreCase);
        }

        public static IWindow FromWindowHandle(AccessibilityEngine engine, IntPtr handle)
        {
            if (engine == AccessibilityEngine.None) throw new ArgumentException("No accessibility engine is chosen.", nameof(engine));
            return new WindowNode(handle);
        }

        /// <summary>The node under a screen point, or null where there is no window.</summary>
        public static INode FromPoint(POINT point)
        {
            var handle = Win32.WindowFromPoint(point);
            return handle == IntPtr.Zero ? null : new WindowNode(handle);
        }
    }
}
