/*
 * Property pane for a release-key activity, edited through a ReleaseKeyBinder used as the
 * DataContext. When the activity changes, the binder from the event becomes the DataContext.
 * Validation requires at least one Release flag on that binder, and saving hands the parameters to
 * the binder's Save.
 */
using System.Windows;
using System.Windows.Controls;

using BelveNex.Plugins.Dissection.Binders.Input;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using UI = BelveNex.Plugins.Dissection.UI.Activities.Input;
using R = BelveNex.Resources.Plugins.Dissection.R;

namespace BelveNex.Plugins.Dissection.UI.Activities.Input
{
    [ActivityPresentation(Presents = typeof(Dissection.Activities.Input.ReleaseKeyActivity))]
    public partial class ReleaseKeyEditor : ActivityPropertyPane
    {
        public ReleaseKeyEditor()
        {
            this.InitializeComponent();

            ActivityChanged += new ActivityChangedEventHandler(Editor_ActivityChanged);
            ActivityChanging += new ActivityChangingEventHandler(Editor_ActivityChanging);
            ActivityValidating += new ActivityValidateEventHandler(Editor_ActivityValidating);
        }
        
        void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;
            // Valid only if at least one of the five Release flags is set. For example,
            // ReleaseCtrl alone passes, while all flags false fails with the error attached to
            // cbFirst.
            if (!ValidatePlain(cbFirst, Binder.ReleaseAlt || Binder.ReleaseAltGr || Binder.ReleaseCtrl || Binder.ReleaseShift || Binder.ReleaseWinKey, R.SpecifyValidKey))
                return;

            args.IsValid = true;
        }

        /// <summary>
        /// Typed view of DataContext; the getter's cast throws if DataContext holds another type.
        /// </summary>
        public ReleaseKeyBinder Binder
        {
            get { return (ReleaseKeyBinder)DataContext; }
            set { DataContext = value; }
        }

        void Editor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            Binder.Save(args.Parameters, this);
        }

        void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // The as cast yields null when the event carries a binder of another type.
            Binder = args.Binder as ReleaseKeyBinder;
            expGeneral.IsExpanded = true;
        }

        private void cbFirst_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clears the plain validation error from cbFirst when it loses focus.
            this.ClearPlainValidation(sender as Control);
        }
    }
}
