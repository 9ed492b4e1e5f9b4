// Stand-in for the designer's accessibility engine (MSAA, IA2, Java Access Bridge, UI
// Automation). It inspects no accessibility tree: every window stands for one node, with its
// title, class and handle as properties, so the panes can run.
using System;
using System.Collections.Generic;
using System.Linq;
using BelveNex.Utilities.WinApi;
using Win32 = BelveNex.Utilities.WinApi.Windows;
using BelveNex.Accessibility.Constants;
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
        Java = JAB,
        Office = 8,
        UIA = 16,
        All = MSAAIA2 | JAB | Office | UIA
    }

    public interface IWindow
    {
        IntPtr Handle { get; }
        string Title { get; }
        string Class { get; }
    }

    public interface INode
    {
        INode Parent { get; }
        IWindow Window { get; }
        IEnumerable<NodeProperty> Properties { get; }
        bool IsEnabled { get; }
        bool IsFocusable { get; }
    }

    // What a node can do; the pickers accept only nodes of the kind a step works on.
    public interface ITreeView : INode { }
    public interface ISelectableContainer : INode { }
    public interface IListView : INode { }
    public interface IGrid : INode { }
    public interface ITable : IGrid { }
    public interface ICheckable : INode { }
    public interface IEditableText : INode { }
    public interface IReadOnlyText : INode { }
    public interface IPressable : INode { }
    public interface ISelectable : INode { }

    /// <summary>A node that must be shown (opened) before the nodes inside it can be picked.</summary>
    public interface IShowable : INode { }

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

    /// <summary>A window seen as a node: its top-level window is the node's window, its kind follows its class.</summary>
    public class WindowNode : INode, IWindow
    {
        protected WindowNode(IntPtr handle)
        {
            Handle = handle;
        }

        public static WindowNode Create(IntPtr handle)
        {
            switch (Win32.GetWindowClassW(handle).ToLowerInvariant())
            {
                case "button": return new ButtonNode(handle);
                case "edit": return new EditNode(handle);
                case "static": return new TextNode(handle);
                case "combobox": return new ComboNode(handle);
                case "listbox": case "syslistview32": return new ListNode(handle);
                case "systreeview32": return new TreeNode(handle);
                default: return new WindowNode(handle);
            }
        }

        public IntPtr Handle { get; }
        public string Title => Win32.GetWindowTextW(Handle);
        public string Class => Win32.GetWindowClassW(Handle);
        public IWindow Window => Create(Win32.GetAncestor(Handle, GA.ROOT));
        public bool IsEnabled => Win32.IsWindowEnabled(Handle);
        public bool IsFocusable => IsEnabled && Win32.IsWindowVisible(Handle);

        public INode Parent
        {
            get
            {
                var parent = Win32.GetAncestor(Handle, GA.PARENT);
                return parent == IntPtr.Zero || Handle == Win32.GetAncestor(Handle, GA.ROOT) ? null : Create(parent);
            }
        }

        public IEnumerable<NodeProperty> Properties => new[]
        {
            new NodeProperty(PropertyNames.Name, Title, !string.IsNullOrEmpty(Title)),
            new NodeProperty(PropertyNames.Class, Class, true),
            new NodeProperty(PropertyNames.Handle, Handle.ToString(), false)
        };

        /// <summary>The node and the nodes of every window inside it.</summary>
        public IEnumerable<WindowNode> Descendants()
        {
            var children = new List<WindowNode> { this };
            Win32.EnumChildWindows(Handle, (child, data) => { children.Add(Create(child)); return true; }, IntPtr.Zero);
            return children;
        }

        public override string ToString()
        {
            return $"{Class} \"{Title}\" ({Handle})";
        }

        private class ButtonNode : WindowNode, IPressable, ICheckable, ISelectable { public ButtonNode(IntPtr h) : base(h) { } }
        private class EditNode : WindowNode, IEditableText, IReadOnlyText { public EditNode(IntPtr h) : base(h) { } }
        private class TextNode : WindowNode, IReadOnlyText { public TextNode(IntPtr h) : base(h) { } }
        private class ListNode : WindowNode, IListView, ISelectableContainer { public ListNode(IntPtr h) : base(h) { } }
        private class ComboNode : WindowNode, IShowable, ISelectableContainer, ISelectable { public ComboNode(IntPtr h) : base(h) { } }
        private class TreeNode : WindowNode, ITreeView, ISelectableContainer { public TreeNode(IntPtr h) : base(h) { } }
    }

    public static class Engine
    {
        /// <summary>Starts the engine; the stand-in needs no start.</summary>
        public static void Initialize()
        {
        }

        /// <summary>
        /// The top-level windows whose title, class and handle match; a null criterion matches any
        /// window. Titles and classes are compared ignoring case, with "%%" read as "%".
        /// </summary>
        public static List<IntPtr> FindWindows(string title, string cls, string handle)
        {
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
            return WindowNode.Create(handle);
        }

        /// <summary>The node under a screen point, or null where there is no window.</summary>
        public static INode FromPoint(POINT point)
        {
            var handle = Win32.WindowFromPoint(point);
            return handle == IntPtr.Zero ? null : WindowNode.Create(handle);
        }
    }
}

namespace BelveNex.Accessibility.Constants
{
    /// <summary>The names of the properties a node gives.</summary>
    public static class PropertyNames
    {
        public const string Name = "Name";
        public const string Class = "Class";
        public const string Handle = "Handle";
    }
}

namespace BelveNex.Accessibility.Actions
{
    /// <summary>The actions the engine performs on nodes at run time; the designer's panes perform none.</summary>
    public static class NodeActions
    {
    }
}
