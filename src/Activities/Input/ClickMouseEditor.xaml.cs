/*
 * Property pane for the click-mouse activity, holding its binder as the WPF data context. When an
 * activity is shown, the event's binder becomes the data context and the General section opens.
 * When the activity changes, the binder saves into the event's parameters. Validation always
 * passes.
 */
using BelveNex.Plugins.Dissection.Binders.Input;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;

namespace BelveNex.Plugins.Dissection.UI.Activities.Input
{

    [ActivityPresentation(Presents = typeof(BelveNex.Plugins.Dissection.Activities.Input.ClickMouseActivity))]
    public partial class ClickMouseEditor : ActivityPropertyPane
    {
        public ClickMouseEditor()
        {
            InitializeComponent();

            ActivityChanged += Editor_ActivityChanged;
            ActivityChanging += Editor_ActivityChanging;
            ActivityValidating += Editor_ActivityValidating;
        }

        public ClickMouseBinder Binder
        {
            get
            {
                // The cast throws if DataContext holds a different type, while a null DataContext
                // simply yields null.
                return (ClickMouseBinder)DataContext;
            }
            set { DataContext = value; }
        }


        private void Editor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            Binder.Save(args.Parameters, this);
        }

        private void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // Because of `as`, a binder of another type leaves Binder null rather than throwing
            // here.
            Binder = args.Binder as ClickMouseBinder;
            expGeneral.IsExpanded = true;
        }

        private void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = true;
        }
    }
}
