/*
 * Property pane for the close activity, which requires only a session name and opens its main
 * expander whenever the activity changes. The constructor subscribes one handler to activity
 * changes and one to validation. Validation starts out failing and turns true only when the
 * session name box holds text that is not just whitespace.
 */
using System.Windows;
using BelveNex.Plugins.Dissection.Activities.Browser;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;

namespace BelveNex.Plugins.Dissection.UI.Activities.Browser
{
    /// <summary>
    /// Interaction logic for CloseEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(CloseActivity), AutowireBinder = true)]
    public partial class CloseEditor : ActivityPropertyPane
    {
        public CloseEditor()
        {
            InitializeComponent();
            ActivityChanged += CloseEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        #region "Events"
        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts invalid so that an early return from a failed check leaves the activity
            // rejected.
            args.IsValid = false;

            if (!Validate(cmbCloseSessionName, !string.IsNullOrWhiteSpace(cmbCloseSessionName.Text),
                BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName)) return;

            args.IsValid = true;
        }

        private void CloseEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Autoexpand();
        }

        #endregion

        #region "Methods"
        public void Autoexpand()
        {
            expMain.IsExpanded = true;
        }

        #endregion
    }
}
