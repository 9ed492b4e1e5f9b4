// Stand-in for the designer's on-screen pickers: the user presses on the picker, drags the
// pointer to a window or object and lets go; the picker raises its events with what is under
// the pointer.
using System;
using System.Windows.Controls;
using System.Windows.Input;
using BelveNex.Accessibility.UI;
using BelveNex.Utilities.UI;
using BelveNex.Utilities.WinApi;
using Win32 = BelveNex.Utilities.WinApi.Windows;
using BelveNex.Utilities.WinApi.Enum;

namespace BelveNex.Accessibility.UI
{
    /// <summary>A picked top-level window.</summary>
    public class WindowInfo
    {
        public WindowInfo(IntPtr hwnd)
        {
            Hwnd = hwnd;
            Title = Win32.GetWindowTextW(hwnd);
            Class = Win32.GetWindowClassW(hwnd);
        }

        public IntPtr Hwnd { get; }
        public string Title { get; }
        public string Class { get; }
    }

    public class WindowSelectionStartedEventArgs : EventArgs
    {
    }

    public class WindowSelectionChangedEventArgs : EventArgs
    {
        public WindowSelectionChangedEventArgs(WindowInfo window) { Window = window; }

        /// <summary>The window under the pointer.</summary>
        public WindowInfo Window { get; }

        /// <summary>Whether the window may be picked; listeners turn it off.</summary>
        public bool AllowSelection { get; set; } = true;
    }

    public class WindowSelectionEndedEventArgs : EventArgs
    {
        public WindowSelectionEndedEventArgs(WindowInfo window) { Window = window; }

        /// <summary>The picked window; null when none was picked.</summary>
        public WindowInfo Window { get; }
    }

    public class ObjectSelectionStartedEventArgs : EventArgs
    {
    }

    public class ObjectSelectionChangedEventArgs : EventArgs
    {
        public INode Selected { get; set; }
        public bool IsSelectable { get; set; } = true;
    }

    public class ObjectSelectionEndedEventArgs : EventArgs
    {
        public INode Selected { get; set; }
    }

    public class ShowableSelectedEventArgs : EventArgs
    {
        public ShowableSelectedEventArgs(IShowable selected, bool includeSelected)
        {
            Selected = selected;
            IncludeSelected = includeSelected;
        }

        public IShowable Selected { get; }
        public bool IncludeSelected { get; }
    }
}

namespace BelveNex.Accessibility.UI.Controls
{
    /// <summary>Base of the pickers: pressing it starts a drag that ends where the button is let go.</summary>
    public abstract class PointerSelector : Button
    {
        protected PointerSelector()
        {
            Content = "\u2316";
            ToolTip = "Press here and drag the pointer onto the target.";
            PreviewMouseLeftButtonDown += (sender, e) =>
            {
                e.Handled = true;
                OnStarted();
                ScreenPointer.Track(OnMoved, OnEnded);
            };
        }

        protected abstract void OnStarted();
        protected abstract void OnMoved(POINT point);
        protected abstract void OnEnded(POINT point);
    }

    public class WindowSelector : PointerSelector
    {
        public event EventHandler<WindowSelectionStartedEventArgs> SelectionStarted;
        public event EventHandler<WindowSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<WindowSelectionEndedEventArgs> SelectionEnded;

        protected override void OnStarted() => SelectionStarted?.Invoke(this, new WindowSelectionStartedEventArgs());

        protected override void OnMoved(POINT point) => Selectable(point);

        protected override void OnEnded(POINT point)
        {
            SelectionEnded?.Invoke(this, new WindowSelectionEndedEventArgs(Selectable(point)));
        }

        /// <summary>The top-level window under the point, when the listeners allow it to be picked.</summary>
        private WindowInfo Selectable(POINT point)
        {
            var hwnd = Win32.GetAncestor(Win32.WindowFromPoint(point), GA.ROOT);
            if (hwnd == IntPtr.Zero) return null;
            var args = new WindowSelectionChangedEventArgs(new WindowInfo(hwnd));
            SelectionChanged?.Invoke(this, args);
            return args.AllowSelection ? args.Window : null;
        }
    }

    public class ObjectSelector : PointerSelector
    {
        public AccessibilityEngine SupportedEngines { get; set; } = AccessibilityEngine.All;

        public event EventHandler<ObjectSelectionStartedEventArgs> SelectionStarted;
        public event EventHandler<ObjectSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<ObjectSelectionEndedEventArgs> SelectionEnded;

        /// <summary>Raised instead of SelectionEnded, where it has listeners, when the picked node must be shown first.</summary>
        public event EventHandler<ShowableSelectedEventArgs> ShowableSelected;

        protected override void OnStarted() => SelectionStarted?.Invoke(this, new ObjectSelectionStartedEventArgs());

        protected override void OnMoved(POINT point) => Selectable(point);

        protected override void OnEnded(POINT point)
        {
            var selected = Selectable(point);
            if (selected is IShowable showable && ShowableSelected != null)
                ShowableSelected(this, new ShowableSelectedEventArgs(showable, true));
            else
                SelectionEnded?.Invoke(this, new ObjectSelectionEndedEventArgs { Selected = selected });
        }

        /// <summary>The node under the point, when the listeners allow it to be picked.</summary>
        private INode Selectable(POINT point)
        {
            var args = new ObjectSelectionChangedEventArgs { Selected = Engine.FromPoint(point) };
            SelectionChanged?.Invoke(this, args);
            return args.IsSelectable ? args.Selected : null;
        }
    }
}
