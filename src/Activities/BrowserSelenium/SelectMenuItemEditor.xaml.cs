using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BelveNex.Plugins.Dissection.Activities.BrowserSelenium;
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF.Controls;
using BelveNex.Resources.Plugins.Web;
using CheckBox = System.Windows.Controls.CheckBox;
using TextBox = BelveNex.Plugins.UI.WPF.Controls.TextBox;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
	/// <summary>
	/// Select Menu Item UI
	/// </summary>
	[ActivityPresentation(Presents = typeof(SelectMenuItemActivity), AutowireBinder = true)]
	public partial class SelectMenuItemEditor
	{
		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectMenuItemEditor"/> class.
		/// </summary>
		public SelectMenuItemEditor()
		{
			this.InitializeComponent();

			this.EditorInitialized += this.Editor_ActivityInitializing;
			this.ActivityChanged += this.Editor_ActivityChanged;
			this.ActivityChanging += this.Editor_ActivityChanging;
			this.ActivityValidating += this.BrowserProperty_ActivityValidating;
			this.EditorDestroying += this.Editor_EditorDestroying;
			// Loaded is where the saved session gets selected in the combo box.
			Loaded += Editor_Loaded;
		}

		#endregion constructor

		#region properties

		/// <summary>
		/// Gets or sets the binder
		/// </summary>
		private SelectMenuItemBinder Binder
		{
			// This is null whenever DataContext is not a SelectMenuItemBinder. Save and validation
			// below use it without a check.
			get { return this.DataContext as SelectMenuItemBinder; }
			set
			{
				this.DataContext = value;
			}
		}

		void Editor_Loaded(object sender, RoutedEventArgs e)
		{
			// Select the saved session by its position in Sessions. A name that is not in the list
			// gives index -1 and leaves the selection unchanged.
			if (Binder != null && !string.IsNullOrEmpty(Binder.SessionName))
			{
				int index = this.Sessions.ToList().IndexOf(Binder.SessionName);
				if (index >= 0)
					this.cmbGetSessionName.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Handles the ActivityChanging event of the editor.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The instance containing the event data.</param>
		private void Editor_ActivityChanging(object sender, ActivityChangingEventArgs args)
		{
			// Writes the editor's values into the parameters before the activity changes. It needs
			// a binder set by the ActivityChanged handler.
			Binder.Save(args.Parameters, this);
		}

		/// <summary>
		/// Editor is destroying
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="args">the arguments</param>
		private void Editor_EditorDestroying(object sender, EditorDestroyingEventArgs args)
		{

            efFinder?.Dispose();
		}

		/// <summary>
		/// Gets the default attributes
		/// </summary>
		public static ObservableCollection<string> DefaultAttributes
		{
			// Each read builds a new collection, so changes made to it never reach
			// BrowserAdapter.SupportedProperties.
			get { return new ObservableCollection<string>(BrowserAdapter.SupportedProperties); }
		}

		#endregion properties

		#region event handler

		/// <summary>
		/// Handles the EditorInitialized event of the editor.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="BelveNex.Plugins.UI.EditorInitializedEventArgs"/> instance containing the event data.</param>
		private void Editor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
		{
			this.efFinder.Reset();
            this.efFinder.ParentHandle = this.Action.Presentation.MainWindowHandle;
			this.expLocate.IsExpanded = true;
		}

		/// <summary>
		/// Handles the ActivityValidating event of the BrowserProperty control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The instance containing the event data.</param>
		private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
		{
			// Starts invalid; checks stop at the first failure, so only one error is shown.
			args.IsValid = false;

			if (!Validate(this.cmbGetSessionName, !string.IsNullOrWhiteSpace(this.cmbGetSessionName.Text),
				R.ErrorMissingSessionName))
				return;

			if (!this.efFinder.Validate(this)) return;

			// The item text is always required for a menu selection.
			if (!Validate(this.txtTextOfItem, !string.IsNullOrWhiteSpace(this.txtTextOfItem.Text),
				R.ErrorMissingValue))
				return;

			// WaitFor is bound to WaitForCheckBox, so a delay is required only while that box is
			// checked.
			if (Binder.WaitFor)
			{
                if (!Validate(txtWaitUnits, !string.IsNullOrWhiteSpace(txtWaitUnits.Text), R.SpecifyValidDelay))
                    return;
            }

			args.IsValid = true;
		}

		/// <summary>
		/// Handles the ActivityChanged event of the editor.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="BelveNex.Plugins.UI.ActivityChangedEventArgs"/> instance containing the event data.</param>
		private void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
		{
			// The DataContext is replaced with the new activity's binder. Any other binder type
			// becomes null here.
			this.Binder = args.Binder as SelectMenuItemBinder;
			this.Autoexpand();
		}

		/// <summary>
		/// Autoexpands this instance.
		/// </summary>
		private void Autoexpand()
		{
			this.expLocate.IsExpanded = true;
			// Interact is always collapsed on an activity change, whatever it holds.
			this.expInteract.IsExpanded = false;
		}

		#endregion event handler

		/// <summary>
		/// Handles the SelectionChanged event of the cmbGetSessionName control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedPropertyChangedEventArgs{T}"/> instance containing the event data.</param>
		private void cmbGetSessionName_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			bool hasSessionDef = false;
			string sessionName = (string)e.NewValue;
			// An empty name, or one not in Sessions, resets the locator without any lookup.
			if (string.IsNullOrEmpty(sessionName) || this.Sessions.All(x => x != sessionName))
			{
				this.efFinder.SetToDefault();
				return;
			}

			try
			{
				// Only the first session definition is used. An empty sequence gives null, and
				// nothing is attached.
				string definition = this.Action.Presentation.Callback.GetActionSessionDefinitions(this.Action.Info.Tag, sessionName).FirstOrDefault();
				if (!string.IsNullOrEmpty(definition))
					hasSessionDef = this.efFinder.AttachToSession(definition);
			}
			catch
			{
			}
			finally
			{
				// Runs after success and after a caught exception alike, so the locator falls back
				// to its default whenever attaching did not succeed.
				if (!hasSessionDef) this.efFinder.SetToDefault();
			}
		}
	}
}
