using System.Windows;
using System.Windows.Controls;
using BelveNex.Plugins.Dissection.Binders;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Resources.Plugins.Dissection;

namespace BelveNex.Plugins.Dissection.UI.Controls
{
    /// <summary>
    /// Edits the window filters of the pane's binder (a DissectionBinder): title, class and
    /// handle, each used when ticked.
    /// </summary>
    public partial class WindowTrackingEditor : UserControl
    {
        public WindowTrackingEditor()
        {
            InitializeComponent();
        }

        private DissectionBinder Binder => (DissectionBinder)DataContext;

        /// <summary>Fails, marking the field through the pane, when no filter is ticked or a ticked one is empty.</summary>
        public bool Validate(ActivityPropertyPane parent)
        {
            parent.ClearPlainValidation(cbTitle);
            return parent.ValidatePlain(cbTitle, Binder.IsFilteringEnabled, R.SpecifyWindowFilter)
                && parent.Validate(txtTitle, !Binder.IsFilteredByWindowTitle || !string.IsNullOrEmpty(Binder.WindowTitle), R.SpecifyWindowFilterValue)
                && parent.Validate(txtClass, !Binder.IsFilteredByWindowClass || !string.IsNullOrEmpty(Binder.WindowClass), R.SpecifyWindowFilterValue)
                && parent.Validate(txtHandle, !Binder.IsFilteredByWindowHandle || !string.IsNullOrEmpty(Binder.WindowHandle), R.SpecifyWindowFilterValue);
        }

        /// <summary>The pane that holds the editor.</summary>
        private ActivityPropertyPane Pane
        {
            get
            {
                DependencyObject parent = this;
                while (parent != null && !(parent is ActivityPropertyPane))
                    parent = LogicalTreeHelper.GetParent(parent);
                return parent as ActivityPropertyPane;
            }
        }

        private void Field_ButtonClick(object sender, RoutedEventArgs e)
        {
            Pane?.LaunchExpressionBuilder(sender);
        }

        // Leaving the box removes the mark Validate set on it.
        private void cbTitle_LostFocus(object sender, RoutedEventArgs e)
        {
            Pane?.ClearPlainValidation(cbTitle);
        }
    }
}
