/*
 * Property pane for WindowListActivity. Loading an activity always opens the General expander.
 * Validation passes only when the dataset text box is non-empty.
 */
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Plugins.Dissection.Activities.Window;

namespace BelveNex.Plugins.Dissection.UI.Activities.Window
{
    /// <summary>
    /// Interaction logic for WindowListEditor.xaml
    /// </summary>
    [ActivityPresentation(AutowireBinder = true, Presents = typeof(WindowListActivity))]
    public partial class WindowListEditor : ActivityPropertyPane
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WindowListEditor()
        {
            InitializeComponent();
            this.ActivityChanged += Editor_ActivityChanged;
            this.ActivityValidating += Editor_ActivityValidating;
        }

        private void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expGeneral.IsExpanded = true;
        }

        private void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts invalid so the early return on an empty dataset leaves the pane failing. Only
            // non-empty dataset text reaches the final assignment.
            args.IsValid = false;

            if (!Validate(txtDataset, !string.IsNullOrEmpty(txtDataset.Text), BelveNex.Resources.Plugins.Dissection.R.SpecifyValidDataset))
                return;

            args.IsValid = true;
        }
    }
}
