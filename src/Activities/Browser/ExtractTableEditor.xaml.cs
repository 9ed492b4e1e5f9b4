/*
 * Property pane for the extract-table activity, which ties together a session, an element finder
 * and a data set name. Editor initialization clears the data set name and resets the finder.
 * Validation checks the session, then the finder, then the data set name, stopping at the first
 * failure. On an activity change the locate section opens, and the interact section opens only if
 * a data set name is set.
 */
using System.Windows;
using BelveNex.Plugins.Dissection.Activities.Browser;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using System.Windows.Controls;

namespace BelveNex.Plugins.Dissection.UI.Activities.Browser
{
    /// <summary>
    /// Interaction logic for ExtractTableEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(ExtractTableActivity), AutowireBinder = true)]
    public partial class ExtractTableEditor : ActivityPropertyPane
    {
        public ExtractTableEditor()
        {
            InitializeComponent();
            EditorInitialized += ExtractTableEditor_ActivityInitializing;
            ActivityChanged += ExtractTableEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        #region "Events"
        private void ExtractTableEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
        {
            // An empty name here makes a later Autoexpand leave the interact section closed unless
            // the name has been filled in by then.
            txtDsName.Text = string.Empty;

            efFinder.Reset();
            efFinder.ParentHandle = Action.Presentation.MainWindowHandle;
            expLocate.IsExpanded = true;
        }

        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;

            if (!Validate(cmbGetSessionName, !string.IsNullOrWhiteSpace(cmbGetSessionName.Text),
                BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName)) return;

            // The finder runs its own checks against this pane, and a false result ends validation
            // with IsValid still false.
            if (!efFinder.Validate(this)) return;

            if (!Validate(txtDsName, !string.IsNullOrWhiteSpace(txtDsName.Text),
                BelveNex.Resources.Plugins.Web.R.ErrorMissingDataSet)) return;

            args.IsValid = true;
        }

        private void ExtractTableEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Autoexpand();
        }
        #endregion

        #region "Methods"
        public void Autoexpand()
        {
            expLocate.IsExpanded = true;
            expInteract.IsExpanded = !string.IsNullOrEmpty(txtDsName.Text);
        }
        #endregion
    }
}
