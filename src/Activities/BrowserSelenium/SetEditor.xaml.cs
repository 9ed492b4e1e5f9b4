/*
 * Edits the Set activity by holding a SetBinder as DataContext. It copies the binder's value into
 * one of two text boxes when an activity is loaded and writes the active box back before saving.
 * The DisguiseValue flag decides whether the plain or the disguised box holds the value, and the
 * disguise checkbox handler keeps only one of them filled. Choosing a session attaches the element
 * finder to that session's first definition file, and it falls back to default finder settings
 * when no file exists or attaching fails. Validation needs a session name and a valid finder, plus
 * an attribute name when attribute copying is selected.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using BelveNex.Plugins;
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.UI;
using Controls = BelveNex.Plugins.Dissection.UI.Controls;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
    [ActivityPresentation(Presents = typeof(Plugins.Dissection.Activities.BrowserSelenium.SetActivity), AutowireBinder = true)]
    public partial class SetEditor
    {
        public SetEditor()
        {
            InitializeComponent();

            // Handlers are wired once per editor instance. Initializing resets the fields, Changed
            // loads from the binder, Changing saves to it, and Destroying releases the finder.
            EditorInitialized += SetEditor_ActivityInitializing;
            ActivityChanged += SetEditor_ActivityChanged;
            ActivityChanging += SetEditor_ActivityChanging;
            ActivityValidating += BrowserProperty_ActivityValidating;
            EditorDestroying += SetEditor_EditorDestroying;
            Loaded += SetEditor_Loaded;
        }

        private void SetEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the saved session in the combo after layout. IndexOf returns -1 for a name
            // no longer in Sessions, and then the selection is left as it was.
            if (Binder != null && !string.IsNullOrEmpty(Binder.SessionName))
            {
                var sessionNameIndex = Sessions.ToList().IndexOf(Binder.SessionName);
                if (sessionNameIndex >= 0)
                    cmbGetSessionName.SelectedIndex = sessionNameIndex;
            }
        }

        private void SetEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            //override the control values
            Binder.NewValue = Binder.DisguiseValue ? txtSetVarNameEnc.Text : txtSetVarName.Text;

            Binder.Save(args.Parameters, this);
        }

        /// <summary>
        /// Returns null when DataContext is not a SetBinder, which is why the Loaded handler tests
        /// it first.
        /// </summary>
        private SetBinder Binder
        {
            get { return DataContext as SetBinder; }
            set { DataContext = value; }
        }

        private void SetEditor_EditorDestroying(object sender, EditorDestroyingEventArgs args)
        {
            // The null-conditional skips disposal when the finder control was never created.
            efFinder?.Dispose();
        }

        public static ObservableCollection<string> DefaultAttributes
        {
            get
            {
                // A new collection is built on every read, so a caller's edits to it do not touch
                // BrowserAdapter.SupportedProperties.
                return new ObservableCollection<string>(Plugins.Dissection.Shelob.Adapters.BrowserAdapter.SupportedProperties);
            }
        }

        private void SetEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
        {
            cmbAttrName.Text = string.Empty;
            txtSetVarName.Text = string.Empty;
            rbCopyInnerText.IsChecked = true;


            // The finder is reset before the window handle is assigned, so it starts from a clean
            // state each time the editor is initialized.
            efFinder.Reset();
            efFinder.ParentHandle = Action.Presentation.MainWindowHandle;

            expLocate.IsExpanded = true;
        }

        #region Validate!

        private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starting from false means each early return below leaves the activity invalid, and
            // only the first failing check is reported.
            args.IsValid = false; // assume invalid until proven otherwise
            if (!Validate(cmbGetSessionName, !string.IsNullOrWhiteSpace(cmbGetSessionName.Text), BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName)) return;
            if (!efFinder.Validate(this)) return;
            // The attribute name matters only in attribute-copy mode. With inner-text copying it
            // is not checked.
            if (rbCopyAttr.IsChecked == true)
            {
                if (!Validate(cmbAttrName, !string.IsNullOrWhiteSpace(cmbAttrName.Text), BelveNex.Resources.Plugins.Web.R.ErrorInvalidAttributeName)) return;
            } 
            args.IsValid = true;
        }

        #endregion

        private void SetEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // The binder arrives through the event and becomes the DataContext, and the text boxes
            // are then filled from it.
            Binder = args.Binder as SetBinder;

            //adjust where disguise value is placed
            if (Binder.DisguiseValue)
            {
                txtSetVarNameEnc.Text = Binder.NewValue;
                txtSetVarName.Text = string.Empty;
            }
            else
            {
                txtSetVarName.Text = Binder.NewValue;
                txtSetVarNameEnc.Text = string.Empty;
            }

            Autoexpand();
        }


        private void efFinder_HtmlControlPicked(object sender, LocatedElement control)
        {
            // Picking an element fills the attribute box with the adapter's default attribute for
            // that element and overwrites whatever was typed.
            cmbAttrName.Text = efFinder.Adapter.GetDefaultAttribute(control);
        }

        private void cbDisguise_Checked(object sender, RoutedEventArgs e)
        {
            if (cbDisguise.IsChecked == true)
            {
                //cleanup old value
                if (!string.IsNullOrEmpty(txtSetVarName.Text) && string.IsNullOrEmpty(txtSetVarNameEnc.Text))
                {
                    txtSetVarNameEnc.Text = txtSetVarName.Text;
                }

                txtSetVarName.Text = string.Empty;
            }
            else
            {
                txtSetVarNameEnc.Text = string.Empty;
            }
        }


        private void Autoexpand()
        {
            expLocate.IsExpanded = true;
            // Example: inner-text mode with an empty plain box and cbSetMulti unchecked collapses
            // the section. Typing a value, choosing attribute mode or ticking cbSetMulti expands
            // it. Only the plain box is tested here.
            expInteract.IsExpanded = !(rbCopyInnerText.IsChecked == true && string.IsNullOrEmpty(txtSetVarName.Text)) || cbSetMulti.IsChecked == true;
        }

        private void cmbGetSessionName_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            bool handled = false;
            string sessionName = (string)e.NewValue;
            // An empty name or one not in Sessions skips the lookup and puts the finder back to
            // its defaults.
            if (string.IsNullOrEmpty(sessionName) || Sessions.All(x => x != sessionName))
            {
                efFinder.SetToDefault();
                return;
            }

            try
            {
                // Only the first definition file for this action tag and session is used.
                var definitionFilePath = Action.Presentation.Callback.GetActionSessionDefinitions(Action.Info.Tag, sessionName).FirstOrDefault();
                if (!string.IsNullOrEmpty(definitionFilePath))
                    handled = efFinder.AttachToSession(definitionFilePath);
            }
            catch { }
            finally
            {
                // Runs whether attaching returned false, threw or was never tried because no path
                // was found. In each of those cases the finder ends in its default state.
                if (!handled) efFinder.SetToDefault();
            }
        }
    }
}
