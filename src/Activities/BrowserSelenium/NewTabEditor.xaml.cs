/*
 * Editor for NewTabActivity that requires a non-blank session name, enables its main expander on
 * each activity change, and exposes previously typed URLs from BrowserAdapter as a list.
 */
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.UI;
using System.Collections.ObjectModel;
using R = BelveNex.Resources.Plugins.Web.R;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    /// <summary>
    /// Interaction logic for NewTabEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(Dissection.Activities.BrowserSelenium.NewTabActivity), AutowireBinder = true)]
    public partial class NewTabEditor
    {
        public NewTabEditor()
        {
            InitializeComponent();
            ActivityChanged += NewTabEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        /// <summary>
        /// Each read builds a new collection from BrowserAdapter.GetTypedUrls, so items added to
        /// one returned collection are not seen by the next read.
        /// </summary>
        public static ObservableCollection<string> UrlList => new ObservableCollection<string>(BrowserAdapter.GetTypedUrls());


        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts false so the early return leaves the activity invalid when the session name
            // is blank.
            args.IsValid = false;
            if (!Validate(cmbGetSessionName, !string.IsNullOrWhiteSpace(cmbGetSessionName.Text), R.ErrorMissingSessionName)) return;
            args.IsValid = true;
        }

        private void NewTabEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expMain.IsEnabled = true;
        }
    }
}
