/*
 * Editor pane for the close activity, built on BamWindowEditor and reading and writing its
 * settings through the Binder. The constructor wires two handlers. One opens the expanders whose
 * settings are already in use when an activity is loaded. The other checks the form when the
 * activity is validated. The window-selector handlers call SetWindowVisibility(false) when picking
 * starts and (true) when it ends, and copy a picked window's title, class and handle into the
 * Binder.
 */
using System.Windows.Controls;
using BelveNex.Accessibility.UI;
using BelveNex.Plugins.Dissection.Activities.Window;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Resources.Plugins.Dissection;

namespace BelveNex.Plugins.Dissection.UI.Activities.Window
{
	[ActivityPresentation(Presents = typeof(BamCloseActivity), AutowireBinder = true)]
	public partial class BamCloseEditor : BamWindowEditor
	{
        public BamCloseEditor()
		{
			InitializeComponent();
            ActivityChanged += Editor_ActivityChanged;
            ActivityValidating +=Editor_ActivityValidating;
        }

        /// <summary>
        /// Advanced opens if any one of its five flags is set. For example, PopulateDataset alone,
        /// with the other four false, still expands it, while General always opens.
        /// </summary>
        private void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expGeneral.IsExpanded = true;
            expContents.IsExpanded = Binder.MustContainObjects;
            expAdvanced.IsExpanded =
                Binder.IncludeHiddenWindows || Binder.PopulateWindowTitle || Binder.PopulateWindowClass ||
                Binder.PopulateWindowHandle || Binder.PopulateDataset;
        }

        private void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts as invalid so that every early return leaves the activity rejected, and only
            // reaching the end marks it valid. Checks run in order and stop at the first failure,
            // so the editor-level checks run before the field checks.
            args.IsValid = false;

            if (!wtEditor.Validate(this))
                return;

            if (!oeEditor.Validate(this))
                return;

            // Each output field is required only while its populate option is on, and an empty
            // text then fails the check.
            if (Binder.PopulateWindowTitle)
                if (!Validate(cmbWinTitle, !string.IsNullOrEmpty(cmbWinTitle.Text), R.SpecifyVariable))
                    return;

            if (Binder.PopulateWindowClass)
                if (!Validate(cmbWinClass, !string.IsNullOrEmpty(cmbWinClass.Text), R.SpecifyVariable))
                    return;

            if (Binder.PopulateWindowHandle)
                if (!Validate(cmbWinHandle, !string.IsNullOrEmpty(cmbWinHandle.Text), R.SpecifyVariable))
                    return;

            if (Binder.PopulateDataset)
                if (!Validate(txtDataset, !string.IsNullOrEmpty(txtDataset.Text), R.SpecifyDataset))
                    return;

            args.IsValid = true;
		}

        private void WindowSelector_SelectionEnded(object sender, WindowSelectionEndedEventArgs args)
        {
            // Visibility is restored before the null check, so a selection that ends without a
            // window still brings the editor back.
            SetWindowVisibility(true);

            if (args.Window != null)
            {
                // A picked window always switches to the title filter. Class and handle are still
                // stored. Each % in the title and class is doubled.
                Binder.IsFilteredByWindowTitle = true;
                Binder.IsFilteredByWindowClass = false;
                Binder.IsFilteredByWindowHandle = false;

                Binder.WindowTitle = args.Window.Title?.Replace("%", "%%");
                Binder.WindowClass = args.Window.Class?.Replace("%", "%%");
                Binder.WindowHandle = args.Window.Hwnd.ToString() ?? "";
            }
        }

        private void WindowSelector_SelectionStarted(object sender, WindowSelectionStartedEventArgs args)
        {
            SetWindowVisibility(false);
        }
	}
}
