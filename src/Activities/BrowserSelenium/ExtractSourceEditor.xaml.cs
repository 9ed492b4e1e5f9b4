/*
 * Editor for ExtractSourceActivity that needs both a session name and a result variable before the
 * activity is valid, and expands its main section whenever the activity changes.
 */
using BelveNex.Plugins.UI;
using R = BelveNex.Resources.Plugins.Web.R;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    /// <summary>
    /// Interaction logic for ExtractSourceEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(Dissection.Activities.BrowserSelenium.ExtractSourceActivity), AutowireBinder = true)]
    public partial class ExtractSourceEditor
    {
        public ExtractSourceEditor()
        {
            InitializeComponent();
            ActivityChanged += ExtractSourceEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;
            // Checks run in order and stop at the first failure, so a missing session is reported
            // before a missing result variable.
            if (!Validate(cmbExtractSourceSession, !string.IsNullOrWhiteSpace(cmbExtractSourceSession.Text), R.ErrorMissingSessionName)) return;
            if (!Validate(cmbExtractSourceResult, !string.IsNullOrWhiteSpace(cmbExtractSourceResult.Text), R.ErrorMissingVariable)) return;
            

            args.IsValid = true;
        }

        private void ExtractSourceEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Autoexpand();
        }

        /// <summary>
        /// Public so code other than the ActivityChanged handler can open the main section; it only
        /// expands the section and never collapses it.
        /// </summary>
        public void Autoexpand()
        {
            expMain.IsExpanded = true;
        }
    }
}
