// Stand-in for the designer's legacy object picker and object browser: they give back the window
// under the pointer, or the one picked from a list, as an AAObject.
using System;
using System.Linq;
using BelveNex.Accessibility;
using BelveNex.Accessibility.UI.Controls;
using BelveNex.Accessibility.UI.Dialogs;
using BelveNex.Plugins.ActiveAccessibility;
using BelveNex.Utilities.WinApi;
using Win32 = BelveNex.Utilities.WinApi.Windows;

namespace BelveNex.Plugins.UI.WPF.ActiveAccessibility
{
    public class ObjectSelectionStartedEventArgs : EventArgs
    {
    }

    public class ObjectSelectionChangedEventArgs : EventArgs
    {
        public AAObject Current { get; set; }
        public bool AllowSelection { get; set; } = true;
    }

    public class ObjectSelectionEndedEventArgs : EventArgs
    {
        public AAObject Current { get; set; }
    }
}

namespace BelveNex.Plugins.UI.WPF.ActiveAccessibility.Controls
{
    public class ObjectSelector : PointerSelector
    {
        public event EventHandler<ObjectSelectionStartedEventArgs> SelectionStarted;
        public event EventHandler<ObjectSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<ObjectSelectionEndedEventArgs> SelectionEnded;

        protected override void OnStarted() => SelectionStarted?.Invoke(this, new ObjectSelectionStartedEventArgs());

        protected override void OnMoved(POINT point) => Selectable(point);

        protected override void OnEnded(POINT point)
        {
            SelectionEnded?.Invoke(this, new ObjectSelectionEndedEventArgs { Current = Selectable(point) });
        }

        private AAObject Selectable(POINT point)
        {
            var handle = Win32.WindowFromPoint(point);
            var args = new ObjectSelectionChangedEventArgs { Current = handle == IntPtr.Zero ? null : new AAObject(handle) };
            SelectionChanged?.Invoke(this, args);
            return args.AllowSelection ? args.Current : null;
        }
    }
}

namespace BelveNex.Plugins.UI.WPF.ActiveAccessibility.Windows
{
    public class ObjectBrowserWindow : PickerWindow
    {
        public ObjectBrowserWindow()
        {
            Title = "Browse objects";
        }

        public IntPtr WindowHandle
        {
            set => Items = WindowNode.Create(value).Descendants().Select(node => new AAObject(node.Handle)).ToList();
        }

        public AAObject SelectedObject => Picked as AAObject;
    }
}
