/*
 * Edits the Trigger activity. It uses a TriggerBinder as DataContext to restore the saved session
 * selection on load. Choosing a session attaches the element finder to that session's first
 * definition file, and the finder returns to defaults when nothing can be attached. The click-mode
 * buttons force single-click action. Validation requires a session name and a valid finder, and
 * the finder is disposed when the editor is destroyed.
 */
using System;
using System.Linq;
using System.Windows;
using BelveNex.Plugins;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.UI;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    [ActivityPresentation(Presents = typeof(Plugins.Dissection.Activities.BrowserSelenium.TriggerActivity), AutowireBinder = true)]
    public partial class TriggerEditor
    {
        public TriggerEditor()
        {
            InitializeComponent();

            EditorInitialized += TriggerEditor_ActivityInitializing;
            ActivityChanged += TriggerEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
            EditorDestroying += TriggerEditor_ActivityDestroying;
            Loaded += TriggerEditor_Loaded;
        }

        /// <summary>
        /// Selects the saved session once the control is loaded. A name absent from Sessions gives
        /// index -1 and leaves the combo unchanged.
        /// </summary>
        private void TriggerEditor_Loaded(object sender, RoutedEventArgs e)
        {
            if (Binder != null && !string.IsNullOrEmpty(Binder.SessionName))
            {
                var sessionNameIndex = Sessions.ToList().IndexOf(Binder.SessionName);
                if (sessionNameIndex >= 0)
                    cmbGetSessionName.SelectedIndex = sessionNameIndex;
            }
        }

        /// <summary>
        /// Returns null when DataContext is not a TriggerBinder, and the Loaded handler guards
        /// against that.
        /// </summary>
        private Binders.BrowserSelenium.TriggerBinder Binder
        {
            get { return DataContext as Binders.BrowserSelenium.TriggerBinder; }
            set { DataContext = value; }
        }

        private void TriggerEditor_ActivityDestroying(object sender, EditorDestroyingEventArgs args)
        {
            // Disposal is skipped if the finder control was never created.
            efFinder?.Dispose();
        }

        private void TriggerEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
        {
            // The reset comes before the handle assignment, so each initialization starts the
            // finder afresh.
            efFinder.Reset();
            efFinder.ParentHandle = Action.Presentation.MainWindowHandle;

            expLocate.IsExpanded = true;
        }

        #region Validate!

        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Assumed invalid, so each return below leaves it false and reports only the first
            // failure.
            args.IsValid = false; // assume invalid until proven otherwise
            if (!Validate(cmbGetSessionName, !string.IsNullOrWhiteSpace(cmbGetSessionName.Text), BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName)) return;

            // Runs only after a session name is present.
            if (!efFinder.Validate(this)) return;

            args.IsValid = true;
        }

        #endregion


        private void TriggerEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Autoexpand();
        }

        private void Autoexpand()
        {
            expLocate.IsExpanded = true;
            // The interaction section opens only when waiting after the trigger is ticked.
            expInteract.IsExpanded = cbWaitPostTrigger.IsChecked == true;
        }

        private void LeftClickModeBtn_Click(object sender, RoutedEventArgs e)
        {
            // Choosing left-click mode also selects the single-click action.
            SingleClickActionBtn.IsChecked = true;
        }

        private void RightClickModeBtn_Click(object sender, RoutedEventArgs e)
        {
            // Same as for left-click: right-click mode forces the single-click action on.
            SingleClickActionBtn.IsChecked = true;
        }

        private void cmbGetSessionName_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            bool handled = false;
            string sessionName = (string)e.NewValue;
            // An empty or unknown session name skips the lookup and puts the finder back to
            // defaults.
            if (string.IsNullOrEmpty(sessionName) || Sessions.All(x => x != sessionName))
            {
                efFinder.SetToDefault();
                return;
            }

            try
            {
                // Only the first definition file returned for this action tag and session is used.
                var definitionFilePath = Action.Presentation.Callback.GetActionSessionDefinitions(Action.Info.Tag, sessionName).FirstOrDefault();
                if (!string.IsNullOrEmpty(definitionFilePath))
                    handled = efFinder.AttachToSession(definitionFilePath);
            }
            catch { }
            finally
            {
                // Covers every path where attaching did not succeed: no file, a false return, or a
                // swallowed exception. Each one leaves the finder in its default state.
                if (!handled) efFinder.SetToDefault();
            }
        }
    }
}
