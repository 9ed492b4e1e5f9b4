/*
 * Editor for the check activity, bound to a CheckBinder through DataContext. On load it selects
 * the binder's saved session name in the session combo box. Changing that selection looks up the
 * session's definition and attaches the element finder to it, falling back to the finder's default
 * when the name is unknown or attaching fails. Validation needs a session name, a passing finder
 * check and, in check-if or uncheck-if mode, an expression. The finder is disposed when the editor
 * is destroyed.
 */
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    using BelveNex.Plugins.Dissection.Activities.BrowserSelenium;
    using BelveNex.Resources.Plugins.Web;

    /// <summary>
    /// Interaction logic for CheckEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(CheckActivity), AutowireBinder = true)]
    public partial class CheckEditor
    {
        public CheckEditor()
        {
            this.InitializeComponent();

            this.EditorInitialized += this.CheckEditor_ActivityInitializing;
            this.ActivityChanged += this.CheckEditor_ActivityChanged;
            this.ActivityValidating += this.BrowserProperty_ActivityValidating;
            this.EditorDestroying += this.CheckEditor_ActivityDestroying;
            this.Loaded += this.CheckEditor_Loaded;
        }

        private void CheckEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // The saved name is matched exactly against Sessions. If it is not found, the combo
            // box selection is left unchanged.
            if (this.Binder != null && !string.IsNullOrEmpty(this.Binder.SessionName))
            {
                var index = this.Sessions.ToList().IndexOf(this.Binder.SessionName);
                if (index >= 0)
                    this.cmbGetSessionName.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Yields null when DataContext is not a CheckBinder, which the Loaded handler checks for.
        /// </summary>
        CheckBinder Binder
        {
            get { return this.DataContext as CheckBinder; }
            set { this.DataContext = value; }
        }

        void CheckEditor_ActivityDestroying(object sender, EditorDestroyingEventArgs args)
        {
            // The null-conditional call skips disposal when there is no finder, instead of
            // throwing during teardown.
            this.efFinder?.Dispose();
        }

        void CheckEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
        {
            //set default values here
            this.efFinder.Reset();
            this.efFinder.ParentHandle = this.Action.Presentation.MainWindowHandle;
            this.expLocate.IsExpanded = true;
        }

        void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;

            // A direct cast, unlike the Binder property, so a DataContext of another type throws
            // here instead of giving null.
            var binder = (CheckBinder)this.DataContext;

            if (!Validate(this.cmbGetSessionName, !string.IsNullOrWhiteSpace(this.cmbGetSessionName.Text), R.ErrorMissingSessionName))
                return;

            if (!efFinder.Validate(this))
                return;

            // Only the expression box that matches the chosen mode is required; in any other mode
            // neither box is checked.
            if (binder.CheckActionMode == CheckAction.CheckIf)
            {
                if (!Validate(txtCheckIf, !string.IsNullOrWhiteSpace(txtCheckIf.Text), R.SpecifyValidExpression))
                    return;
            }

            if (binder.CheckActionMode == CheckAction.UncheckIf)
            {
                if (!Validate(txtUncheckIf, !string.IsNullOrWhiteSpace(txtUncheckIf.Text), R.SpecifyValidExpression))
                    return;
            }

            args.IsValid = true;
        }

        void CheckEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            this.expLocate.IsExpanded = true;
        }

        private void cmbGetSessionName_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            bool loaded = false;
            var sessionName = (string)e.NewValue;
            // An empty value or a name not in Sessions skips the lookup and resets the finder
            // directly.
            if (string.IsNullOrEmpty(sessionName) || this.Sessions.All(x => x != sessionName))
            {
                this.efFinder.SetToDefault();
            }
            else
            {
                try
                {
                    // Only the first definition returned for this action tag and session is used.
                    // A null or empty definition leaves loaded false.
                    var definition = this.Action.Presentation.Callback.GetActionSessionDefinitions(this.Action.Info.Tag, sessionName).FirstOrDefault();
                    if (!string.IsNullOrEmpty(definition))
                        loaded = this.efFinder.AttachToSession(definition);
                }
                catch { }
                finally
                {
                    // Any exception from the lookup or attach is swallowed just above, so this
                    // block is the single fallback. For example, a lookup that throws leaves
                    // loaded false and the finder reset to its default.
                    if (!loaded)
                    {
                        this.efFinder.SetToDefault();
                    }
                }
            }

        }
    }
}
