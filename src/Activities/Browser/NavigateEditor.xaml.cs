/*
 * Property pane for the navigate activity, where validation requires a session name and then a
 * URL, stopping at the first missing one. Any activity change opens the main expander.
 */
using BelveNex.Plugins.Dissection.Activities.Browser;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;

namespace BelveNex.Plugins.Dissection.UI.Activities.Browser
{
    /// <summary>
    /// Interaction logic for NavigateEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(NavigateActivity), AutowireBinder = true)]
    public partial class NavigateEditor : ActivityPropertyPane
    {
        public NavigateEditor()
        {
            InitializeComponent();
            ActivityChanged += NavigateEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        #region "Events"
        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Defaults to invalid; only passing both checks below reaches the line that sets it
            // true.
            args.IsValid = false;

            if (!Validate(cmbNavigateSession, !string.IsNullOrWhiteSpace(cmbNavigateSession.Text),
                BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName)) return;

            // Only emptiness is checked here, so any text that is not just whitespace passes,
            // whether or not it parses as a URL.
            if (!Validate(txtNavigateUrl, !string.IsNullOrWhiteSpace(txtNavigateUrl.Text),
                BelveNex.Resources.Plugins.Web.R.ErrorInvalidUrl)) return;

            args.IsValid = true;
        }

        private void NavigateEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expMain.IsExpanded = true;
        }
        #endregion
    }
}
