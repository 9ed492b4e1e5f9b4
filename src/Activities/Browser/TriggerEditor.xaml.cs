/*
 * Editor for the trigger activity. Initialization resets the element finder, points it at the main
 * window handle and opens the locate panel. Validation requires a session name and then a passing
 * finder check, in that order. Each activity change keeps the locate panel open and shows the
 * interaction panel only while waiting after the trigger is ticked.
 */
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;

namespace BelveNex.Plugins.Dissection.UI.Activities.Browser
{
    using BelveNex.Plugins.Dissection.Activities.Browser;
    using BelveNex.Resources.Plugins.Web;

    /// <summary>
    /// Interaction logic for TriggerEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(TriggerActivity), AutowireBinder = true)]
    public partial class TriggerEditor
    {
        public TriggerEditor()
        {
            this.InitializeComponent();

            this.EditorInitialized += this.TriggerEditor_ActivityInitializing;
            this.ActivityChanged += this.TriggerEditor_ActivityChanged;
            this.ActivityValidating += this.BrowserProperty_ActivityValidating;
        }

        void TriggerEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
        {
            //set default values here
            this.efFinder.Reset();
            this.efFinder.ParentHandle = this.Action.Presentation.MainWindowHandle;
            this.expLocate.IsExpanded = true;
        }

        void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Validity starts false, so both early returns leave the activity invalid.
            args.IsValid = false;

            if (!Validate(this.cmbGetSessionName, !string.IsNullOrWhiteSpace(this.cmbGetSessionName.Text), R.ErrorMissingSessionName))
                return;

            // Reached only once a session name is present, so an empty session name is reported
            // before any finder problem.
            if (!efFinder.Validate(this))
                return;

            args.IsValid = true;
        }

        void TriggerEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            this.Autoexpand();
        }

        private void Autoexpand()
        {
            this.expLocate.IsExpanded = true;

            // Collapses the interaction panel when the wait box is unticked or indeterminate.
            this.expInteract.IsExpanded = (cbWaitPostTrigger.IsChecked == true);
        }
    }
}
