/*
 * Edits the State activity. Validation requires a session name and, when the extra-wait box is
 * ticked, a non-blank wait time. Whenever the activity changes, the state section opens only if
 * the bound StateBinder has Delay set.
 */
using System.Windows;
using BelveNex.Plugins;
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.UI;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    [ActivityPresentation(Presents = typeof(Plugins.Dissection.Activities.BrowserSelenium.StateActivity), AutowireBinder = true)]
    public partial class StateEditor
    {
        public StateEditor()
        {
            InitializeComponent();

            ActivityChanged += StateEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        #region Validate!

        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts invalid so that any early return keeps it that way.
            args.IsValid = false; // assume invalid until proven otherwise
            if (!Validate(cmbGetSessionName, !string.IsNullOrWhiteSpace(cmbGetSessionName.Text), BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName)) return;

            if (cbWaitAdditional.IsChecked == true)
            {
                // Only presence is checked here, so any non-blank text passes.
                if (!Validate(txtWaitTime, !string.IsNullOrWhiteSpace(txtWaitTime.Text), BelveNex.Resources.Plugins.Web.R.ErrorMissingWaitTime)) return;
            }

            args.IsValid = true;
        }

        #endregion

        private void StateEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Autoexpand();
        }

        private void Autoexpand()
        {
            expLocate.IsExpanded = true;
            // If DataContext is not a StateBinder, the null-conditional gives null, null == true
            // is false, and the section collapses.
            expState.IsExpanded = (DataContext as StateBinder)?.Delay == true;
        }

    }
}
