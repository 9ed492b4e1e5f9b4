/*
 * Editor for the state activity, with no initialization handler. Each activity change opens the
 * locate panel and opens the state panel only when the extra wait box is ticked. Validation
 * requires a session name and, when that box is ticked, a wait time.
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
    /// Interaction logic for StateEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(StateActivity), AutowireBinder = true)]
    public partial class StateEditor
    {
        public StateEditor()
        {
            this.InitializeComponent();

            this.ActivityChanged += this.StateEditor_ActivityChanged;
            this.ActivityValidating += this.BrowserProperty_ActivityValidating;
        }

        void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;

            if (!Validate(this.cmbGetSessionName, !string.IsNullOrWhiteSpace(this.cmbGetSessionName.Text), R.ErrorMissingSessionName))
                return;

            // Nullable IsChecked: an indeterminate box skips the wait time check, just as an
            // unticked one does.
            if (cbWaitAdditional.IsChecked == true)
            {
                // Only non-blank text is required here; the value is not checked to be a number.
                if (!Validate(txtWaitTime, !string.IsNullOrWhiteSpace(txtWaitTime.Text), R.ErrorMissingWaitTime))
                    return;
            }

            args.IsValid = true;
        }

        void StateEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            this.Autoexpand();
        }

        private void Autoexpand()
        {
            this.expLocate.IsExpanded = true;

            // The state panel is collapsed when the wait box is unticked or indeterminate.
            this.expState.IsExpanded = (cbWaitAdditional.IsChecked == true);
        }
    }
}
