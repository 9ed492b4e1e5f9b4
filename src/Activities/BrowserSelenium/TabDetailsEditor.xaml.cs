/*
 * Edits the TabDetails activity. It clears the dataset name on initialization, requires both a
 * session name and a dataset name before the activity is valid, and expands the interaction
 * section only when a dataset name is present.
 */
using System.Windows;
using BelveNex.Plugins;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.UI;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    [ActivityPresentation(Presents = typeof(Plugins.Dissection.Activities.BrowserSelenium.TabDetailsActivity), AutowireBinder = true)]
    public partial class TabDetailsEditor
    {

        public TabDetailsEditor()
        {
            InitializeComponent();

            EditorInitialized += TabDetailsEditor_ActivityInitializing;
            ActivityChanged += TabDetailsEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        private void TabDetailsEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
        {
            // The dataset box is cleared each time the editor initializes, so a new activity does
            // not inherit the previous name.
            txtDsName.Text = string.Empty;

            expMain.IsExpanded = true;
        }

        #region Validate!

        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts invalid. The session check runs before the dataset check, so a missing
            // session is reported first.
            args.IsValid = false; // assume invalid until proven otherwise
            if (!Validate(cmbGetSessionName, !string.IsNullOrWhiteSpace(cmbGetSessionName.Text), BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName)) return;
            if (!Validate(txtDsName, !string.IsNullOrWhiteSpace(txtDsName.Text), BelveNex.Resources.Plugins.Web.R.ErrorMissingDataSet)) return;
             
            args.IsValid = true;
        }

        #endregion


        private void TabDetailsEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Autoexpand();
        }

        /// <summary>
        /// Public, unlike the Autoexpand of the other editors shown. It can be called again to
        /// resync the sections with the current text.
        /// </summary>
        public void Autoexpand()
        {
            expMain.IsExpanded = true;
            // Whitespace-only text counts as present here, even though validation rejects it.
            expInteract.IsExpanded = !string.IsNullOrEmpty(txtDsName.Text);
        }
    }
}
