/*
 * Property editor presented for BamMaximizeActivity. The constructor wires the change and
 * validation handlers. When an activity is loaded, the editor opens the expanders whose settings
 * are in use. Validation holds the activity back until the window target, the object rules and any
 * requested output fields are filled in. A window picked with the selector is copied into the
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
    [ActivityPresentation(Presents = typeof(BamMaximizeActivity), AutowireBinder = true)]
    public partial class BamMaximizeEditor : BamWindowEditor
    {
        public BamMaximizeEditor()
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
            // The advanced expander opens when any of its five options is set; for example, a
            // binder with only PopulateDataset true still shows it expanded.
            expAdvanced.IsExpanded = Binder.IncludeHiddenWindows || Binder.PopulateWindowTitle || Binder.PopulateWindowClass || Binder.PopulateWindowHandle || Binder.PopulateDataset;
        }

        // Validate
        private void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts invalid so that every early return below rejects the activity; only passing
            // every check reaches the final assignment.
            args.IsValid = false;

            // Validate that a window was selected
            if (!wtEditor.Validate(this))
                return;

            // Validate objects
            if (!oeEditor.Validate(this))
                return;

            // Validate variables for window tracking
            if (Binder.PopulateWindowTitle && !Validate(cmbWinTitle, !string.IsNullOrEmpty(cmbWinTitle.Text), R.SpecifyVariable))
                return;
            // Each output option needs its own field to be non-empty, and the check runs only
            // while that option is on, so an empty box is accepted when the option is off.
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

            // Visibility is restored even when no window was chosen; only a real selection touches
            // the binder.
            if (args.Window != null)
            {
                // Update filters
                Binder.IsFilteredByWindowTitle = true;
                Binder.IsFilteredByWindowClass = false;
                Binder.IsFilteredByWindowHandle = false;
                // Percent signs are doubled, so a title "Load 50%" is stored as "Load 50%%"; a
                // null title or class stays null.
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
