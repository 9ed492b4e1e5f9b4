/*
 * Property pane for the Selenium switch-tab activity, selected by the presentation attribute with
 * its binder wired automatically. Validation demands a session name and then a tab value, in that
 * order, and each activity change opens the main expander.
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
    /// Interaction logic for SwitchTabEditor.xaml
    /// </summary>
    [ActivityPresentationAttribute(Presents = typeof(Plugins.Dissection.Activities.BrowserSelenium.SwitchTabActivity), AutowireBinder = true)]
    public partial class SwitchTabEditor : ActivityPropertyPane
    {
        public SwitchTabEditor()
        {
            InitializeComponent();
            ActivityChanged += SwitchTabEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
        }

        public SwitchTabBinder Binder
        {
            // A direct cast: a DataContext of another type throws InvalidCastException, while a
            // null DataContext returns null.
            get => (SwitchTabBinder)DataContext;
            set => DataContext = value;
        }

        void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Begins false so any failed check, which returns early, leaves the activity invalid;
            // a filled session with an empty tab stops at the second check.
            args.IsValid = false;
            if (!Validate(cmbNavigateSession, !string.IsNullOrWhiteSpace(cmbNavigateSession.Text), R.ErrorMissingSessionName))
                return;
            if (!Validate(txtValue, !string.IsNullOrWhiteSpace(txtValue.Text), R.ErrorMissingTab))
                return;
            args.IsValid = true;
        }

        void SwitchTabEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expMain.IsExpanded = true;
        }
    }
}
