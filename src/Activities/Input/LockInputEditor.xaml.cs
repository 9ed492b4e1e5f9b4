/*
 * Property pane for the lock-input activity with nothing to check. No binder is assigned in this
 * code, and the attribute sets AutowireBinder. Showing an activity only opens the General section,
 * and validation always succeeds.
 */
using BelveNex.Plugins.Dissection.Binders.Input;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;

namespace BelveNex.Plugins.Dissection.UI.Activities.Input
{
    [ActivityPresentation(AutowireBinder = true, Presents = typeof(BelveNex.Plugins.Dissection.Activities.Input.LockInputActivity))]
    public partial class LockInputEditor : ActivityPropertyPane
    {
        public LockInputEditor()
        {
            InitializeComponent();

            ActivityChanged += Editor_ActivityChanged;
            ActivityValidating += Editor_ActivityValidating;
        }

        private void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expGeneral.IsExpanded = true;
        }

        private void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = true;
        }
    }
}
