// Stand-in for the designer's plug-in framework: the base of every property pane, with the events
// the host raises, the methods by which it raises them, and the services a pane calls.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using BelveNex.Plugins.UI.WPF.Controls;
using BelveNex.Plugins.UI.WPF.Validation;
using BelveNex.Utilities.WinApi.Enum;
using Win32 = BelveNex.Utilities.WinApi.Windows;

namespace BelveNex.Plugins.UI.WPF
{
    /// <summary>Tells the host to show the plug-in with its WPF UI.</summary>
    public class WpfUi
    {
    }

    public class ActivityPropertyPane : UserControl
    {
        public ActivityPropertyPane()
        {
            // The look of a failed field, which the pane's controls find by name.
            Resources["HasError"] = ErrorStyle.For(typeof(Control));
        }

        public event EditorInitializedEventHandler EditorInitialized;
        public event ActivityChangedEventHandler ActivityChanged;
        public event ActivityValidateEventHandler ActivityValidating;
        public event ActivityChangingEventHandler ActivityChanging;
        public event EditorDestroyingEventHandler EditorDestroying;

        public void RaiseEditorInitialized()
        {
            EditorInitialized?.Invoke(this, new EditorInitializedEventArgs());
        }

        public void RaiseActivityChanged(object binder)
        {
            ActivityChanged?.Invoke(this, new ActivityChangedEventArgs(binder));
        }

        /// <summary>Returns false when a handler rejects the pane's values.</summary>
        public bool RaiseActivityValidating()
        {
            var args = new ActivityValidateEventArgs();
            ActivityValidating?.Invoke(this, args);
            return args.IsValid;
        }

        public void RaiseActivityChanging(ActivityParameters parameters)
        {
            ActivityChanging?.Invoke(this, new ActivityChangingEventArgs(parameters));
        }

        public void RaiseEditorDestroying()
        {
            EditorDestroying?.Invoke(this, new EditorDestroyingEventArgs());
        }

        /// <summary>The action of the pane's step, which the host sets before it raises the events.</summary>
        public ActionContext Action { get; set; }

        /// <summary>The names of the browser sessions the script's steps open, which the host fills.</summary>
        public ObservableCollection<string> Sessions { get; } = new ObservableCollection<string>();

        /// <summary>The window that holds the pane.</summary>
        public Window ActionWindow => Window.GetWindow(this);

        /// <summary>Returns isValid; when false, brings the field into view and shows the message on it.</summary>
        public bool Validate(IValidatingControl control, bool isValid, string message)
        {
            if (isValid) return true;
            OpenExpanders(control as DependencyObject);
            (control as FrameworkElement)?.BringIntoView();
            control.FailValidation(message);
            return false;
        }

        /// <summary>Like Validate, for plain WPF controls: an error border, the message below the control, and focus.</summary>
        public bool ValidatePlain(Control control, bool isValid, string message)
        {
            if (isValid) return true;
            control.Style = ErrorStyle.For(control.GetType());
            OpenExpanders(control);
            control.ToolTip = new ToolTip { Content = message, PlacementTarget = control, Placement = PlacementMode.Bottom, IsOpen = true };
            control.BringIntoView();
            control.Focus();
            return false;
        }

        /// <summary>Opens the expanders that hold the control, so a failed field can be seen.</summary>
        private static void OpenExpanders(DependencyObject control)
        {
            for (var node = control; node != null; node = LogicalTreeHelper.GetParent(node) ?? (node is Visual ? VisualTreeHelper.GetParent(node) : null))
                if (node is Expander expander) expander.IsExpanded = true;
        }

        public void ClearPlainValidation(Control control)
        {
            if (control.ToolTip is ToolTip toolTip) toolTip.IsOpen = false;
            control.ToolTip = null;
            control.Style = null;
        }

        /// <summary>Hides or shows the window that holds the pane, while the user points at the screen.</summary>
        public void SetWindowVisibility(bool show)
        {
            SetWindowVisibility(show, IntPtr.Zero);
        }

        /// <summary>Hides or shows the pane's window and also the given dialog window.</summary>
        public void SetWindowVisibility(bool show, IntPtr handle)
        {
            var command = show ? SW.SW_SHOW : SW.SW_HIDE;
            var window = ActionWindow;
            if (window != null) Win32.ShowWindow(new WindowInteropHelper(window).Handle, command);
            if (handle != IntPtr.Zero) Win32.ShowWindow(handle, command);
        }

        /// <summary>Opens the expression builder on the field whose button was clicked, and writes the result back.</summary>
        public void LaunchExpressionBuilder(object sender)
        {
            if (!(sender is InputControl field)) return;
            var expression = new System.Windows.Controls.TextBox { Text = field.Text, AcceptsReturn = true, MinHeight = 80 };
            var ok = new Button { Content = "OK", IsDefault = true };
            var dialog = new Window
            {
                Title = "Expression builder", Owner = ActionWindow, Width = 400, SizeToContent = SizeToContent.Height,
                Content = new StackPanel { Children = { expression, ok, new Button { Content = "Cancel", IsCancel = true } } }
            };
            ok.Click += (s, e) => dialog.DialogResult = true;
            if (dialog.ShowDialog() == true) field.Text = expression.Text;
        }
    }
}
