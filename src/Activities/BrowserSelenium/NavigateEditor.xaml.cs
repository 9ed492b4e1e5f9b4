/*
 * Property pane for the Selenium navigate activity, selected by the presentation attribute with
 * its binder wired automatically. The constructor hooks two pane events: validation requires a
 * session name and then a URL, stopping at the first empty field, and each activity change expands
 * the main section.
 */
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Plugins.UI.WPF.Controls;
using BelveNex.Resources.Plugins.Web;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    /// <summary>
    /// Interaction logic for NavigateEditor.xaml
    /// </summary>
    [ActivityPresentationAttribute(Presents = typeof(Plugins.Dissection.Activities.BrowserSelenium.NavigateActivity), AutowireBinder = true)]
    public partial class NavigateEditor : ActivityPropertyPane
    {
        public NavigateEditor()
        {
            InitializeComponent();
            ActivityChanged += NavigateEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts invalid so that either early return leaves the activity rejected; only
            // passing both checks reaches the assignment to true.
            args.IsValid = false;
            if (!Validate(cmbNavigateSession, !string.IsNullOrWhiteSpace(cmbNavigateSession.Text), R.ErrorMissingSessionName))
                return;
            if (!Validate(txtNavigateUrl, !string.IsNullOrWhiteSpace(txtNavigateUrl.Text), R.ErrorInvalidUrl))
                return;
            args.IsValid = true;
        }

        void NavigateEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expMain.IsExpanded = true;
        }
    }
}
