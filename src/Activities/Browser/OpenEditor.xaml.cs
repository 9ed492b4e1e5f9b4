/*
 * Editor for the open activity. It fills a browser list with each supported browser and its
 * display name, sets default field values when the editor initializes, and keeps the main panel
 * expanded after every activity change. Validation checks the URL, then each variable or data set
 * field whose populate box is ticked, then the session name when its box is enabled. The handlers
 * are attached after InitializeComponent, so they always act on controls that already exist.
 */
using BelveNex.Plugins.Dissection.Activities.Browser;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using AR = BelveNex.Resources.Plugins.Web.R;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using KeyValueTypePair = System.Collections.Generic.KeyValuePair<BelveNex.Plugins.Dissection.Shelob.BrowserType, string>;

namespace BelveNex.Plugins.Dissection.UI.Activities.Browser
{
    /// <summary>
    /// Interaction logic for OpenEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(OpenActivity), AutowireBinder = true)]
    public partial class OpenEditor
    {
        public OpenEditor()
        {
            // BrowserList is created before InitializeComponent, so it is not null while the
            // markup loads. Entries added afterwards reach any bound control through the
            // collection's change notifications.
            this.BrowserList = new ObservableCollection<KeyValueTypePair>();

            this.InitializeComponent();
            
            // Each entry pairs a browser enum value with the name from GetName, in the order
            // SupportedBrowsers yields them.
            foreach (var bType in BrowserAdapter.SupportedBrowsers)
                this.BrowserList.Add(new KeyValueTypePair(bType, BrowserAdapter.GetName(bType)));

            this.EditorInitialized += this.OpenEditor_ActivityInitializing;
            this.ActivityChanged += this.OpenEditor_ActivityChanged;
            this.ActivityValidating += this.BrowserProperty_ActivityValidating;
        }

        public ObservableCollection<KeyValueTypePair> BrowserList { get; private set; }

        /// <summary>
        /// Each read builds a new collection from GetTypedUrls, so it reflects the adapter's result
        /// at that moment, and edits to a returned collection are not kept.
        /// </summary>
        public static ObservableCollection<string> UrlList
        {
            get { return new ObservableCollection<string>(BrowserAdapter.GetTypedUrls()); }
        }

        /// <summary>
        /// Attached to EditorInitialized. Chrome is preselected, the text fields are cleared and
        /// all four populate boxes are unticked, so no conditional check in validation applies
        /// until the user ticks one.
        /// </summary>
        void OpenEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
        {
            //set default values here
            cmbBrowser.SelectedValue = BrowserType.Chrome;
            cmbVarWinClass.Text = string.Empty;
            cmbVarWinHndl.Text = string.Empty;
            cmbVarWinTitle.Text = string.Empty;
            txtDsStats.Text = string.Empty;
            cbPopulateWinClass.IsChecked = false;
            cbPopulateWinHndl.IsChecked = false;
            cbPopulateWinTitle.IsChecked = false;
            cbPopulateDs.IsChecked = false;

            expMain.IsExpanded = true;
        }

        void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Validity starts false and only the last line sets it true, so every early return
            // leaves the activity invalid.
            args.IsValid = false;

            // Checks run in order and stop at the first failure, so only one problem is reported
            // at a time. For example, an empty URL together with a ticked but empty window class
            // variable fails on the URL alone.
            if (!Validate(cmbUrl, !string.IsNullOrWhiteSpace(cmbUrl.Text), AR.ErrorInvalidUrl))
                return;

            // IsChecked is a nullable bool, so comparing with true treats an indeterminate box the
            // same as an unticked one.
            if (this.cbPopulateWinClass.IsChecked == true)
            {
                if (!Validate(cmbVarWinClass, !string.IsNullOrWhiteSpace(cmbVarWinClass.Text), AR.ErrorMissingWinClassVar))
                    return;
            }

            if (this.cbPopulateWinHndl.IsChecked == true)
            {
                if (!Validate(cmbVarWinHndl, !string.IsNullOrWhiteSpace(cmbVarWinHndl.Text), AR.ErrorMissingWinHandleVar))
                    return;
            }

            if (this.cbPopulateWinTitle.IsChecked == true)
            {
                if (!Validate(cmbVarWinTitle, !string.IsNullOrWhiteSpace(cmbVarWinTitle.Text), AR.ErrorMissingWinTitleVar))
                    return;
            }

            if (this.cbPopulateDs.IsChecked == true)
            {
                if (!Validate(txtDsStats, !string.IsNullOrWhiteSpace(txtDsStats.Text), AR.ErrorMissingDataSet))
                    return;
            }

            // The session name is required only while its box is enabled; this method does not
            // change that enabled state.
            if (this.txtSessionName.IsEnabled)
                if (!Validate(txtSessionName, !string.IsNullOrWhiteSpace(txtSessionName.Text), AR.ErrorMissingSessionName))
                    return;

            args.IsValid = true;
        }

        void OpenEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            this.Autoexpand();
        }

        /// <summary>
        /// Only ever opens the main expander and never collapses it, so a panel the user closed
        /// reopens on the next activity change.
        /// </summary>
        private void Autoexpand()
        {
            this.expMain.IsExpanded = true;            
        }
    }
}
