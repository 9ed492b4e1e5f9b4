/*
 * Editor for InjectJavaScriptActivity where the script is either embedded text or an external
 * file. When an activity is loaded, the radio buttons are set from whether the binder has a
 * filename. Checking a radio button records the ScriptType on the binder and enables only the
 * matching text box. Validation checks whichever box ScriptType selects, and the binder saves its
 * values when the activity is changing.
 */
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.UI;
using System.Windows;
using R = BelveNex.Resources.Plugins.Web.R;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    /// <summary>
    /// Interaction logic for InjectJavaScriptEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(Dissection.Activities.BrowserSelenium.InjectJavaScriptActivity), AutowireBinder = true)]
    public partial class InjectJavaScriptEditor
    {
        public InjectJavaScriptEditor()
        {
            InitializeComponent();
            ActivityChanged += InjectJavaScriptEditor_ActivityChanged;
            ActivityChanging += InjectJavaScriptEditor_ActivityChanging;
            ActivityValidating += InjectJavaScriptEditor_ActivityValidating;
        }

        public InjectJavaScriptBinder Binder
        {
            get => DataContext as InjectJavaScriptBinder;
            set => DataContext = value;
        }

        private void InjectJavaScriptEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;

            if (!Validate(cmbGetSessionName, !string.IsNullOrWhiteSpace(cmbGetSessionName.Text), R.ErrorMissingSessionName)) return;

            // Any ScriptType other than External, including Embedded, requires inline script text.
            switch (Binder.ScriptType)
            {
                case ScriptType.External:
                    if (!Validate(txtFileName, !string.IsNullOrWhiteSpace(txtFileName.Text), R.ErrorMissingValue)) return;
                    break;
                default:
                    if (!Validate(txtScript, !string.IsNullOrWhiteSpace(txtScript.Text), R.ErrorMissingValue)) return;
                    break;
            }

            args.IsValid = true;
        }

        private void InjectJavaScriptEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            // Hands persistence to the binder, which writes into args.Parameters and receives this
            // editor as well.
            Binder.Save(args.Parameters, this);
        }

        private void InjectJavaScriptEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // Binder is assigned before the radio buttons change, because ToggleType, reached
            // through their Checked handler, reads and writes Binder.
            Binder = (InjectJavaScriptBinder)args.Binder;

            // A Filename that is empty or only whitespace counts as none and selects Embedded.
            var hasFilename = !string.IsNullOrWhiteSpace(Binder.Filename);

            rdbEmbedded.IsChecked = !hasFilename;
            rdbExternal.IsChecked = hasFilename;

            expGeneral.IsExpanded = true;
        }


        void ToggleType()
        {
            // IsChecked is a nullable bool, so an unset (null) state falls through to the External
            // branch.
            if (rdbEmbedded.IsChecked == true)
            {
                Binder.ScriptType = ScriptType.Embedded;
                txtScript.IsEnabled = true;
                txtFileName.IsEnabled = false;
            }
            else
            {
                Binder.ScriptType = ScriptType.External;
                txtScript.IsEnabled = false;
                txtFileName.IsEnabled = true;
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            ToggleType();
        }
    }
}
