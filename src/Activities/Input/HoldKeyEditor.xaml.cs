/*
 * Property pane for a hold-key activity, edited through a HoldKeyBinder used as the DataContext.
 * When the activity changes, the binder from the event becomes the DataContext. Validation
 * requires at least one modifier flag on that binder, and saving hands the parameters to the
 * binder's Save.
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
    [ActivityPresentation(Presents = typeof(Dissection.Activities.Input.HoldKeyActivity))]
    public partial class HoldKeyEditor : ActivityPropertyPane
    {
        public HoldKeyEditor()
        {
            this.InitializeComponent();

            ActivityChanged += new ActivityChangedEventHandler(Editor_ActivityChanged);
            ActivityChanging += new ActivityChangingEventHandler(Editor_ActivityChanging);
            ActivityValidating += new ActivityValidateEventHandler(Editor_ActivityValidating);
        }
        
        void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;
            // Valid only if at least one of the five Hold flags is set. For example, HoldShift
            // alone passes, while all flags false fails with the error shown on cbFirst.
            if (!ValidatePlain(cbFirst, Binder.HoldAlt || Binder.HoldAltGr || Binder.HoldCtrl || Binder.HoldShift || Binder.HoldWinKey, R.SpecifyValidKey))
                return;

            args.IsValid = true;
        }

        /// <summary>
        /// Typed view of DataContext; the getter's cast throws if DataContext holds another type.
        /// </summary>
        public HoldKeyBinder Binder
        {
            get { return (HoldKeyBinder)DataContext; }
            set { DataContext = value; }
        }

        void Editor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            Binder.Save(args.Parameters, this);
        }

        void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // The as cast yields null when the event carries a binder of another type.
            Binder = args.Binder as HoldKeyBinder;
            expGeneral.IsExpanded = true;
        }

        private void cbFirst_LostFocus(object sender, RoutedEventArgs e)
        {
            // Removes the plain validation error once the user leaves cbFirst.
            this.ClearPlainValidation(sender as Control);
        }
    }
}
