/*
 * Editor for ExtractTableActivity that combines a session combo, an element finder (efFinder) and
 * a dataset name. Initialization resets the finder and parents it to the main window. Picking a
 * session tries to attach the finder to that session's definition and resets it otherwise.
 * Validation needs all three inputs, and the finder is disposed when the editor is destroyed.
 */
using System.Linq;
using System.Windows;
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.UI;
using R = BelveNex.Resources.Plugins.Web.R;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    /// <summary>
    /// Interaction logic for ExtractTableEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(Dissection.Activities.BrowserSelenium.ExtractTableActivity), AutowireBinder = true)]
    public partial class ExtractTableEditor
    {
        public ExtractTableEditor()
        {
            InitializeComponent();
            EditorInitialized += ExtractTableEditor_ActivityInitializing;
            ActivityChanged += ExtractTableEditor_ActivityChanged;
            ActivityValidating += BrowserProperty_ActivityValidating;
            EditorDestroying += ExtractTableEditor_EditorDestroying;
            Loaded += ExtractTableEditor_Loaded;
        }

        private void ExtractTableEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Nothing to restore when no ExtractTableBinder is bound or it holds no session name.
            if (Binder == null ||
                string.IsNullOrEmpty(Binder.SessionName)) return;

            // The name's position in Sessions is used as the combo index, which is correct only
            // while the combo lists Sessions in the same order; a name not found (-1) leaves the
            // selection unchanged.
            var i = Sessions.ToList().IndexOf(Binder.SessionName);
            if (i >= 0) cmbGetSessionName.SelectedIndex = i;
        }

        private ExtractTableBinder Binder
        {
            get => DataContext as ExtractTableBinder;
            set => DataContext = value;
        }

        private void ExtractTableEditor_EditorDestroying(object sender, EditorDestroyingEventArgs args)
        {
            efFinder?.Dispose();
        }

        private void ExtractTableEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
        {
            txtDsName.Text = string.Empty;

            efFinder.Reset();
            efFinder.ParentHandle = Action.Presentation.MainWindowHandle;

            expLocate.IsExpanded = true;
        }

        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;

            if (!Validate(cmbGetSessionName, !string.IsNullOrWhiteSpace(cmbGetSessionName.Text), R.ErrorMissingSessionName)) return;
            if (!efFinder.Validate(this)) return;
            if (!Validate(txtDsName, !string.IsNullOrWhiteSpace(txtDsName.Text), R.ErrorMissingDataSet)) return;
            args.IsValid = true;
        }

        private void ExtractTableEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Autoexpand();
        }

        public void Autoexpand()
        {
            expLocate.IsExpanded = true;
            // The interact section opens only once a dataset name is present, so empty text leaves
            // it collapsed.
            expInteract.IsExpanded = !string.IsNullOrEmpty(txtDsName.Text);
        }

        private void cmbGetSessionName_SelectionChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            var haveSesh = false;

            var sessionName = (string) e.NewValue;

            // A null or empty name, or one that matches no entry in Sessions, puts the finder back
            // to its default state without looking up any session definition.
            if (string.IsNullOrEmpty(sessionName)
                || Sessions.All(x => x != sessionName))
            {
                efFinder.SetToDefault();
            }
            else
            {
                try
                {
                    // Only the first definition returned for this activity's tag and session is
                    // used; a null or empty result leaves haveSesh false.
                    var sessionDef = Action.Presentation.Callback
                        .GetActionSessionDefinitions(Action.Info.Tag, sessionName)
                        .FirstOrDefault();

                    if (!string.IsNullOrEmpty(sessionDef))
                        haveSesh = efFinder.AttachToSession(sessionDef);
                }
                catch
                {
                    // ignored because error may still be moot
                }
                finally
                {
                    // Runs even after a swallowed exception, so the finder falls back to default
                    // whenever attaching did not succeed.
                    if (!haveSesh) efFinder.SetToDefault();
                }
            }
        }
    }
}
