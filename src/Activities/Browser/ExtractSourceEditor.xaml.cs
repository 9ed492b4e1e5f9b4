/*
 * Property pane for the extract-source activity, where validation demands a session name and a
 * result variable and any activity change expands the main section. Checks run in order and stop
 * at the first failure, so only one missing field is reported at a time.
 */
using System.Windows;
using BelveNex.Plugins.Dissection.Activities.Browser;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using System.Windows.Controls;

namespace BelveNex.Plugins.Dissection.UI.Activities.Browser
{
    /// <summary>
    /// Interaction logic for ExtractSourceEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(ExtractSourceActivity), AutowireBinder = true)]
    public partial class ExtractSourceEditor : ActivityPropertyPane
    {
        public ExtractSourceEditor()
        {
            InitializeComponent();
            ActivityChanged += ExtractSourceEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        #region "Events"
        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Defaults to invalid; each failed check below returns early and leaves this false.
            args.IsValid = false;

            if (!Validate(cmbExtractSourceSession, !string.IsNullOrWhiteSpace(cmbExtractSourceSession.Text),
                BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName)) return;

            // Reached only once the session name has passed; a variable name made only of
            // whitespace counts as missing.
            if (!Validate(cmbExtractSourceResult, !string.IsNullOrWhiteSpace(cmbExtractSourceResult.Text),
                BelveNex.Resources.Plugins.Web.R.ErrorMissingVariable)) return;

            args.IsValid = true;
        }

        private void ExtractSourceEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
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
