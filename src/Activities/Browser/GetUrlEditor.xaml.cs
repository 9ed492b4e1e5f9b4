/*
 * Property pane for the get-URL activity, where validation requires a session name and then a
 * result variable, and the first failure ends the check. Any activity change opens the main
 * expander.
 */
using BelveNex.Plugins.Dissection.Activities.Browser;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;

namespace BelveNex.Plugins.Dissection.UI.Activities.Browser
{
    /// <summary>
    /// Interaction logic for GetUrlEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(GetUrlActivity), AutowireBinder = true)]
    public partial class GetUrlEditor : ActivityPropertyPane
    {
        public GetUrlEditor()
        {
            InitializeComponent();
            ActivityChanged += GetUrlEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        #region "Events"
        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts invalid so an early return after a failed check rejects the activity.
            args.IsValid = false;

            if (!Validate(cmbNavigateSession, !string.IsNullOrWhiteSpace(cmbNavigateSession.Text),
                BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName)) return;

            if (!Validate(cmbResultVariable, !string.IsNullOrWhiteSpace(cmbResultVariable.Text),
                BelveNex.Resources.Plugins.Web.R.ErrorMissingVariable)) return;

            args.IsValid = true;
        }

        private void GetUrlEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // Opened on every activity change, whatever the fields contain.
            expMain.IsExpanded = true;
        }
        #endregion
    }
}
