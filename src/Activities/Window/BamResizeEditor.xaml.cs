/*
 * Property editor presented for BamResizeActivity. The constructor wires the change and validation
 * handlers. When an activity is loaded, the editor opens the expanders that hold settings in use.
 * Validation requires a window target, a new width and height, valid object rules and any
 * requested output fields, in that order. A window picked with the selector is copied into the
 * binder's filters, and the editor hides itself while picking.
 */
using BelveNex.Accessibility.UI;
using BelveNex.Plugins.Dissection.Activities.Window;
using BelveNex.Plugins.Dissection.UI.Controls;
using BelveNex.Plugins.UI;
using BelveNex.Resources.Plugins.Dissection;
using System.Windows.Controls;

namespace BelveNex.Plugins.Dissection.UI.Activities.Window
{
    [ActivityPresentation(Presents = typeof(BamResizeActivity), AutowireBinder = true)]
    public partial class BamResizeEditor : BamWindowEditor
    {
        public BamResizeEditor()
        {
            InitializeComponent();

            // Handle events
            ActivityChanged += Editor_ActivityChanged;
            ActivityValidating += Editor_ActivityValidating;
        }

        #region Events

        // Editor changed... expand/collapse
        private void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expGeneral.IsExpanded = true;
            expContents.IsExpanded = Binder.MustContainObjects;
            // The advanced expander opens when any of its five options is set, such as
            // PopulateWindowHandle alone.
            expAdvanced.IsExpanded = Binder.IncludeHiddenWindows || Binder.PopulateWindowTitle || Binder.PopulateWindowClass || Binder.PopulateWindowHandle ||Binder.PopulateDataset;
        }

        // Validate
        private void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts invalid so that every early return rejects the activity.
            args.IsValid = false;

            // Validate that a window was selected
            if (!wtEditor.Validate(this))
                return;

            // Validate the new width and height
            if (!Validate(txtNewWidth, !string.IsNullOrEmpty(txtNewWidth.Text), R.SpecifyValidSize))
                return;
            // Width and height are checked only for non-empty text, after the window target and
            // before the object rules; the first failing check ends validation.
            if (!Validate(txtNewHeight, !string.IsNullOrEmpty(txtNewHeight.Text), R.SpecifyValidSize))
                return;

            // Validate objects
            if (!oeEditor.Validate(this))
                return;

            // Validate variables for window tracking
            if (Binder.PopulateWindowTitle && !Validate(cmbWinTitle, !string.IsNullOrEmpty(cmbWinTitle.Text), R.SpecifyVariable))
                return;
            // Each output option is checked only while it is on, and then its field must not be
            // empty.
            if (Binder.PopulateWindowClass && !Validate(cmbWinClass, !string.IsNullOrEmpty(cmbWinClass.Text), R.SpecifyVariable))
                return;
            if (Binder.PopulateWindowHandle && !Validate(cmbWinHandle, !string.IsNullOrEmpty(cmbWinHandle.Text), R.SpecifyVariable))
                return;
            if (Binder.PopulateDataset && !Validate(txtDataset, !string.IsNullOrEmpty(txtDataset.Text), R.SpecifyDataset))
                return;

            // We're good!
            args.IsValid = true;
        }

        // Window selector - selection ended
        private void WindowSelector_SelectionEnded(object sender, WindowSelectionEndedEventArgs args)
        {
            // Restore editor window visibility
            SetWindowVisibility(true);

            // With no window chosen, the binder is left unchanged. Otherwise the title filter is
            // turned on, the class and handle filters are turned off, and percent signs are
            // doubled, so "Load 50%" becomes "Load 50%%".
            if (args.Window != null)
            {
                // Update filters
                Binder.IsFilteredByWindowTitle = true;
                Binder.IsFilteredByWindowClass = false;
                Binder.IsFilteredByWindowHandle = false;
                Binder.WindowTitle = args.Window.Title?.Replace("%", "%%");
                Binder.WindowClass = args.Window.Class?.Replace("%", "%%");
                Binder.WindowHandle = args.Window.Hwnd.ToString() ?? "";
            }
        }

        // Window selector - selection started
        private void WindowSelector_SelectionStarted(object sender, WindowSelectionStartedEventArgs args)
        {
            // Hide our editor window before continuing
            SetWindowVisibility(false);
        }

        #endregion
    }
}
