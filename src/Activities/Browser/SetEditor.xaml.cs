/*
 * Editor for the set activity. Initialization clears the attribute and variable fields, selects
 * copying inner text, resets the element finder and hands it the main window handle. Each activity
 * change expands panels according to the current choices. Validation requires a session name, then
 * a passing finder check, then an attribute name when copying an attribute. Picking an element in
 * the finder fills the attribute name with the adapter's default for that element.
 */
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using System.Collections.ObjectModel;

namespace BelveNex.Plugins.Dissection.UI.Activities.Browser
{
    using BelveNex.Plugins.Dissection.Activities.Browser;
    using BelveNex.Resources.Plugins.Web;

    /// <summary>
    /// Interaction logic for SetEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(SetActivity), AutowireBinder = true)]
    public partial class SetEditor
    {
        public SetEditor()
        {
            this.InitializeComponent();

            this.EditorInitialized += this.SetEditor_ActivityInitializing;
            this.ActivityChanged += this.SetEditor_ActivityChanged;
            this.ActivityValidating += this.BrowserProperty_ActivityValidating;
        }

        /// <summary>
        /// Each read builds a new collection from SupportedProperties, so changes to a returned
        /// list are not kept.
        /// </summary>
        public static ObservableCollection<string> DefaultAttributes
        {
            get { return new ObservableCollection<string>(BrowserAdapter.SupportedProperties); }
        }

        void SetEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
        {
            //set default values here
            cmbAttrName.Text = string.Empty;
            txtSetVarName.Text = string.Empty;
            rbCopyInnerText.IsChecked = true;
            efFinder.Reset();
            efFinder.ParentHandle = this.Action.Presentation.MainWindowHandle;
            this.expLocate.IsExpanded = true;
        }

        void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;

            if (!Validate(this.cmbGetSessionName, !string.IsNullOrWhiteSpace(this.cmbGetSessionName.Text), R.ErrorMissingSessionName))
                return;

            // The finder validates against this editor and runs only after the session name has
            // passed.
            if (!efFinder.Validate(this))
                return;

            if (rbCopyAttr.IsChecked == true)
            {
                // An attribute name is required only when copying an attribute; copying inner text
                // needs none.
                if (!Validate(cmbAttrName, !string.IsNullOrWhiteSpace(cmbAttrName.Text), R.ErrorInvalidAttributeName))
                    return;
            }

            args.IsValid = true;
        }

        void SetEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            this.Autoexpand();
        }

        void efFinder_HtmlControlPicked(object sender, LocatedElement control)
        {
            // Overwrites any attribute name the user typed with the adapter's default for the
            // picked element.
            this.cmbAttrName.Text = this.efFinder.Adapter.GetDefaultAttribute(control);
        }

        private void Autoexpand()
        {
            this.expLocate.IsExpanded = true;

            // The interaction panel collapses only when inner text is selected, the variable name
            // is empty and multi is not ticked. For example, inner text with an empty name and
            // multi unticked gives false, while typing any name gives true.
            this.expInteract.IsExpanded = (!(rbCopyInnerText.IsChecked == true && string.IsNullOrEmpty(txtSetVarName.Text)) || cbSetMulti.IsChecked == true);
        }
    }
}
