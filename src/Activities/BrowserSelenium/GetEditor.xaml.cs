using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using BelveNex.Plugins.Dissection.Activities.BrowserSelenium;
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.Dissection.UI.Controls;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF.Controls;
using BelveNex.Resources.Plugins.Web;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
	/// <summary>
	/// Get Browser Property UI
	/// </summary>
	[ActivityPresentation(Presents = typeof(GetActivity), AutowireBinder = true)]
	public partial class GetEditor
	{
		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GetEditor"/> class.
		/// </summary>
		public GetEditor()
		{
			this.InitializeComponent();

			this.EditorInitialized += this.GetEditor_ActivityInitializing;
			this.ActivityChanged += this.GetEditor_ActivityChanged;
			this.ActivityValidating += this.BrowserProperty_ActivityValidating;
			this.EditorDestroying += this.GetEditor_EditorDestroying;
			// One copy option is selected from the start, so the Interact radio group never opens
			// with nothing chosen.
			this.rbCopyInnerText.IsChecked = true;
			Loaded += GetEditor_Loaded;
		}

		void GetEditor_Loaded(object sender, RoutedEventArgs e)
		{
			// Once loaded, select the saved session by its position in Sessions. A name that is
			// not in the list gives index -1 and leaves the selection as it is.
			if (Binder != null && !string.IsNullOrEmpty(Binder.SessionName))
			{
				int index = this.Sessions.ToList().IndexOf(Binder.SessionName);
				if (index >= 0)
					this.cmbGetSessionName.SelectedIndex = index;
			}
		}

		#endregion constructor

		#region properties

		/// <summary>
		/// Gets or sets the binder
		/// </summary>
		private GetBinder Binder
		{
			// This is null whenever DataContext is not a GetBinder, so callers check it before
			// use.
			get { return this.DataContext as GetBinder; }
			set
			{
				this.DataContext = value;
			}
		}

		/// <summary>
		/// GetEditor editor is destroying
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="args">the arguments</param>
		private void GetEditor_EditorDestroying(object sender, EditorDestroyingEventArgs args)
		{

            efFinder?.Dispose();
		}

		/// <summary>
		/// Gets the default attributes
		/// </summary>
		public static ObservableCollection<string> DefaultAttributes
		{
			// Each read builds a new collection from BrowserAdapter.SupportedProperties, so
			// changes made to it never reach the adapter's list.
			get { return new ObservableCollection<string>(BrowserAdapter.SupportedProperties); }
		}

		#endregion properties

		#region event handler

		/// <summary>
		/// Handles the EditorInitialized event of the GetEditor control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="BelveNex.Plugins.UI.EditorInitializedEventArgs"/> instance containing the event data.</param>
		private void GetEditor_ActivityInitializing(object sender, EditorInitializedEventArgs args)
		{
			// A new activity starts with an empty attribute and variable, and Inner text as the
			// copy option.
			this.cmbAttrName.Text = string.Empty;
			this.cmbGetVarName.Text = string.Empty;
			this.rbCopyInnerText.IsChecked = true;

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
			// Starts invalid, so every early return rejects. Checks run top to bottom and stop at
			// the first missing field, so only one error is raised at a time.
			args.IsValid = false;

			if (!Validate(this.cmbGetSessionName, !string.IsNullOrWhiteSpace(this.cmbGetSessionName.Text),
				R.ErrorMissingSessionName))
				return;

			if (!this.efFinder.Validate(this)) return;

			// An attribute name is required only when Attribute is the chosen copy option.
			if (this.rbCopyAttr.IsChecked == true)
			{
				if (!Validate(this.cmbAttrName, !string.IsNullOrWhiteSpace(this.cmbAttrName.Text),
					R.ErrorInvalidAttributeName))
					return;
			}

			// Exactly one target is required: the dataset name when Dataset is chosen, otherwise
			// the variable name.
			if (this.rbGetMulti.IsChecked == true)
			{
				if (!Validate(this.txtGetDsName, !string.IsNullOrWhiteSpace(this.txtGetDsName.Text),
					R.ErrorMissingDataSet))
					return;
			}
			else
			{
				if (!Validate(this.cmbGetVarName, !string.IsNullOrWhiteSpace(this.cmbGetVarName.Text),
					R.ErrorMissingVariable))
					return;
			}

			args.IsValid = true;
		}

		/// <summary>
		/// Handles the ActivityChanged event of the GetEditor control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="BelveNex.Plugins.UI.ActivityChangedEventArgs"/> instance containing the event data.</param>
		private void GetEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
		{
			this.Autoexpand();
		}

		/// <summary>
		/// Autoexpands this instance.
		/// </summary>
		private void Autoexpand()
		{
			this.expLocate.IsExpanded = true;
			// Interact stays collapsed only while it holds nothing but the defaults. With Inner
			// text chosen and both target names empty it collapses; choosing Tag, or typing a
			// variable name, expands it.
			this.expInteract.IsExpanded = !(this.rbCopyInnerText.IsChecked == true && string.IsNullOrEmpty(this.txtGetDsName.Text) && string.IsNullOrEmpty(this.cmbGetVarName.Text));
		}

		/// <summary>
		/// Handles the HtmlControlPicked event of the efFinder control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="control">The control.</param>
		private void efFinder_HtmlControlPicked(object sender, Shelob.LocatedElement control)
		{
			// Picking an element overwrites any typed attribute name with the adapter's default
			// for that element.
			this.cmbAttrName.Text = this.efFinder.Adapter.GetDefaultAttribute(control);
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
			// An empty name, or one not in Sessions, resets the locator without asking for a
			// session definition.
			if (string.IsNullOrEmpty(sessionName) || this.Sessions.All(x => x != sessionName))
			{
				this.efFinder.SetToDefault();
				return;
			}

			try
			{
				// Only the first definition is used. An empty sequence gives null, so nothing is
				// attached.
				string definition = this.Action.Presentation.Callback.GetActionSessionDefinitions(this.Action.Info.Tag, sessionName).FirstOrDefault();
				if (!string.IsNullOrEmpty(definition))
					hasSessionDef = this.efFinder.AttachToSession(definition);
			}
			catch
			{
			}
			finally
			{
				// Runs after both success and any exception, so the locator falls back to its
				// default whenever attaching did not succeed.
				if (!hasSessionDef) this.efFinder.SetToDefault();
			}
		}
	}
}
