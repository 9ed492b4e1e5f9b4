/*
 * Editor for ForwardActivity whose only requirement is a non-blank session name; it enables its
 * main expander whenever the activity changes.
 */
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.UI;
using R = BelveNex.Resources.Plugins.Web.R;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    /// <summary>
    /// Interaction logic for ForwardEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(Dissection.Activities.BrowserSelenium.ForwardActivity), AutowireBinder = true)]
    public partial class ForwardEditor
    {
        public ForwardEditor()
        {
            InitializeComponent();
            ActivityChanged += ForwardEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Preset to false so the early return on a blank session name leaves the activity
            // invalid; a name with only whitespace counts as blank.
            args.IsValid = false;
            if (!Validate(cmbGetSessionName, !string.IsNullOrWhiteSpace(cmbGetSessionName.Text), R.ErrorMissingSessionName)) return;

            args.IsValid = true;
        }

        private void ForwardEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // Sets IsEnabled rather than IsExpanded, so the section keeps whatever expanded state
            // it already had.
            expMain.IsEnabled = true;
        }
    }
}
