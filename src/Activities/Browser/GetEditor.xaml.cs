/*
 * Property pane for the get activity, which reads an element's inner text or a named attribute and
 * stores it in a variable, or in a data set for multiple results. Initialization selects single
 * result and inner text, clears the names and resets the finder. Validation checks the session,
 * then the finder, then the attribute name when an attribute is copied, then the data set or
 * variable name depending on the single/multi choice.
 */
using System.Collections.ObjectModel;
using System.Windows;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.Dissection.Activities.Browser;
using BelveNex.Plugins.UI;
using System.Windows.Controls;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Plugins.Dissection.UI.Controls;

namespace BelveNex.Plugins.Dissection.UI.Activities.Browser
{
    /// <summary>
    /// Interaction logic for GetEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(GetActivity), AutowireBinder = true)]
    public partial class GetEditor : ActivityPropertyPane
    {
        public GetEditor()
        {
            InitializeComponent();
            EditorInitialized += GetEditor_ActivityInitializing;
            ActivityChanged += GetEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        /// <summary>
        /// Builds a fresh collection from the adapter's supported property names on every read, so
        /// changes to one returned list do not show in the next.
        /// </summary>
        public static ObservableCollection<string> DefaultAttributes => new ObservableCollection<string>(BrowserAdapter.SupportedProperties);

        #region "Events"
        private void GetEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
        {
            cmbAttrName.Text = string.Empty;
            cmbGetVarName.Text = string.Empty;

            rbGetSingle.IsChecked = true;
            rbCopyInnerText.IsChecked = true;

            efFinder.Reset();
            efFinder.ParentHandle = Action.Presentation.MainWindowHandle;
            expLocate.IsExpanded = true;
        }

        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;

            if (!Validate(cmbGetSessionName, !string.IsNullOrWhiteSpace(cmbGetSessionName.Text),
                BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName)) return;

            if (!efFinder.Validate(this)) return;

            // The comparison with true is needed because IsChecked is a nullable bool; null counts
            // as not checked.
            if (rbCopyAttr.IsChecked == true)
            {
                if (!Validate(cmbAttrName, !string.IsNullOrWhiteSpace(cmbAttrName.Text),
                    BelveNex.Resources.Plugins.Web.R.ErrorInvalidAttributeName)) return;
            }

            if (rbGetMulti.IsChecked == true)
            {
                if (!Validate(txtGetDsName, !string.IsNullOrWhiteSpace(txtGetDsName.Text),
                    BelveNex.Resources.Plugins.Web.R.ErrorMissingDataSet)) return;
            }
            else
            {
                if (!Validate(cmbGetVarName, !string.IsNullOrWhiteSpace(cmbGetVarName.Text),
                   BelveNex.Resources.Plugins.Web.R.ErrorMissingVariable)) return;
            }

            args.IsValid = true;
        }

        private void GetEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Autoexpand();
        }

        private void Autoexpand()
        {
            expLocate.IsExpanded = true;
            // Interact opens unless inner text is chosen with no data set name, and always opens
            // when a variable name is set. For example, inner text with an empty data set name and
            // an empty variable keeps it closed, while choosing an attribute opens it.
            expInteract.IsExpanded = 
                !(rbCopyInnerText.IsChecked == true && string.IsNullOrEmpty(txtGetDsName.Text)) 
                || !string.IsNullOrEmpty(cmbGetVarName.Text);
        }

        private void efFinder_HtmlControlPicked(object sender, LocatedElement control)
        {
            // Puts the adapter's default attribute for the picked element into the attribute box,
            // replacing any name typed before.
            cmbAttrName.Text = efFinder.Adapter.GetDefaultAttribute(control);
        }

        #endregion
    }
}
