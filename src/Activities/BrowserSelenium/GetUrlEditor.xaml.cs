using BelveNex.Plugins.Dissection.Activities.BrowserSelenium;
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.UI;
using BelveNex.Resources.Plugins.Web;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
	/// <summary>
	/// Get URL UI
	/// </summary>
	[ActivityPresentation(Presents = typeof(GetUrlActivity), AutowireBinder = true)]
	public partial class GetUrlEditor
	{
		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GetUrlEditor"/> class.
		/// </summary>
		public GetUrlEditor()
		{
			this.InitializeComponent();

			this.ActivityChanged += this.GetUrlEditor_ActivityChanged;
			this.ActivityValidating += this.BrowserProperty_ActivityValidating;
		}

		#endregion constructor

		#region event handler

		/// <summary>
		/// Handles the ActivityValidating event of the BrowserProperty control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The instance containing the event data.</param>
		private void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
		{
			// Starts invalid; the session is checked before the variable, and the first blank
			// field stops validation.
			args.IsValid = false;

			if (!Validate(this.cmbNavigateSession, !string.IsNullOrWhiteSpace(this.cmbNavigateSession.Text),
				R.ErrorMissingSessionName))
				return;

			if (!Validate(this.cmbResultVariable, !string.IsNullOrWhiteSpace(this.cmbResultVariable.Text),
				R.ErrorMissingVariable))
				return;

			args.IsValid = true;
		}

		/// <summary>
		/// Handles the ActivityChanged event of the GetUrlEditor control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="BelveNex.Plugins.UI.ActivityChangedEventArgs"/> instance containing the event data.</param>
		private void GetUrlEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
		{
			// The General section is opened on every activity change, so both required fields are
			// visible.
			this.expMain.IsExpanded = true;
		}

		#endregion event handler
	}
}
