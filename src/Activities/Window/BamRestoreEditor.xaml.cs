/*
 * Property pane for BamRestoreActivity, with the same flow as the other window editors here.
 * Loading an activity sets which expanders are open from its settings. Validation runs the nested
 * wtEditor and oeEditor checks, then requires text in each output field whose populate flag is
 * set. The window selector hides the window while picking, then fills the binder from the picked
 * window.
 */
using System.Windows;

using BelveNex.Plugins.Dissection.Activities.Window;
using BelveNex.Plugins.UI;

namespace BelveNex.Plugins.Dissection.UI.Activities.Window
{
    /// <summary>
    /// Interaction logic for BamRestoreEditor.xaml
    /// </summary>
    [ActivityPresentation(AutowireBinder = true, Presents = typeof(BamRestoreActivity))]
    public partial class BamRestoreEditor : BamWindowEditor
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BamRestoreEditor()
        {
            InitializeComponent();
            this.ActivityChanged += Editor_ActivityChanged;
            this.ActivityValidating += Editor_ActivityValidating;
        }

        private void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expGeneral.IsExpanded = true;
            expContents.IsExpanded = Binder.MustContainObjects;
            // Advanced is expanded whenever hidden windows are included or any populate option is
            // on, so a loaded non-default setting is visible at once.
            expAdvanced.IsExpanded = (Binder.IncludeHiddenWindows || Binder.PopulateWindowTitle || Binder.PopulateWindowClass || Binder.PopulateWindowHandle || Binder.PopulateDataset);
        }

        private void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Defaults to invalid, so an early return from any check leaves the activity failing
            // validation.
            args.IsValid = false;

            if (!wtEditor.Validate(this))
                return;

            if (!oeEditor.Validate(this))
                return;

            // Optional output fields are only required when their flag is enabled. An empty field
            // stops the chain at that control, with the variable message.
            if (Binder.PopulateWindowTitle && !Validate(cmbWinTitle, !string.IsNullOrEmpty(cmbWinTitle.Text), BelveNex.Resources.Plugins.Dissection.R.SpecifyVariable))
                return;

            if (Binder.PopulateWindowClass && !Validate(cmbWinClass, !string.IsNullOrEmpty(cmbWinClass.Text), BelveNex.Resources.Plugins.Dissection.R.SpecifyVariable))
                return;

            if (Binder.PopulateWindowHandle && !Validate(cmbWinHandle, !string.IsNullOrEmpty(cmbWinHandle.Text), BelveNex.Resources.Plugins.Dissection.R.SpecifyVariable))
                return;

            if (Binder.PopulateDataset && !Validate(txtDataset, !string.IsNullOrEmpty(txtDataset.Text), BelveNex.Resources.Plugins.Dissection.R.SpecifyDataset))
                return;

            args.IsValid = true;
        }

        private void WindowSelector_SelectionEnded(object sender, BelveNex.Accessibility.UI.WindowSelectionEndedEventArgs args)
        {
            // Called before the null test so the window reappears even if the selection was
            // cancelled.
            SetWindowVisibility(true);

            if (args.Window != null)
            {
                // A pick always switches filtering to title alone, clearing any class or handle
                // filter set earlier.
                Binder.IsFilteredByWindowTitle = true;
                Binder.IsFilteredByWindowClass = false;
                Binder.IsFilteredByWindowHandle = false;
                // Percent signs are doubled ("a%b" becomes "a%%b"). The class is treated the same
                // way, while the handle is stored as its plain string form.
                Binder.WindowTitle = args.Window.Title?.Replace("%", "%%");
                Binder.WindowClass = args.Window.Class?.Replace("%", "%%");
                Binder.WindowHandle = args.Window.Hwnd.ToString() ?? "";
            }
        }

        private void WindowSelector_SelectionStarted(object sender, BelveNex.Accessibility.UI.WindowSelectionStartedEventArgs args)
        {
            SetWindowVisibility(false);
        }
    }
}
