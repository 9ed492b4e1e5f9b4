/*
 * Lets a user pick an element in a running web browser and turns it into search criteria for that
 * element. Pressing the picker image subscribes to global mouse hooks. Each move finds the browser
 * frame under the cursor, draws a highlight over it and starts a one-shot timer that asks the
 * adapter for the element at that point. Mouse-up starts a second timer that ends the selection.
 * Timer results are posted back through the Dispatcher to fill the checkboxes, text boxes and
 * bound attribute list. All paths share the single mAdapter field, and each replacement of it
 * unhooks DocumentLoaded from the old adapter and disposes it.
 */
using BelveNex.Plugins.Dissection.Binders.Browser;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.Dissection.UI.Windows;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Resources.Plugins.Web;
using BelveNex.Utilities.WinApi;
using BelveNex.Utilities.WinApi.GlobalHook;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using BelveNex.Accessibility.UI;
using static BelveNex.Utilities.WinApi.Windows;
using SelectionMode = BelveNex.Plugins.Dissection.Shelob.SelectionMode;
using MouseEventArgs = BelveNex.Utilities.WinApi.GlobalHook.MouseEventArgs;

namespace BelveNex.Plugins.Dissection.UI.Controls
{
	/// <summary>
	/// Interaction logic for HtmlControlLocator.xaml
	/// </summary>
	public partial class HtmlControlLocator : IDisposable
    {
		/// <summary>
		/// Defaults to Common; the current value is passed to BeginSelection each time a pick
		/// starts.
		/// </summary>
		public static readonly DependencyProperty SelectionModeProperty =
			DependencyProperty.Register("SelectionMode", typeof (SelectionMode),
				typeof (HtmlControlLocator),
				new FrameworkPropertyMetadata(SelectionMode.Common));

		/// <summary>
		/// Bindings and SetValue write straight to the property system and skip the CLR setter
		/// below, so only assignments through the BrowserType property replace the adapter.
		/// </summary>
		public static readonly DependencyProperty BrowserTypeProperty =
		    DependencyProperty.Register("BrowserType", typeof (BrowserType),
				typeof (HtmlControlLocator),
				new FrameworkPropertyMetadata(BrowserType.InternetExplorer));

        /// <summary>
        /// Raised at the end of UpdateSelectionResults, after the form has been filled from the
        /// picked element.
        /// </summary>
        public event HtmlControlPickedHandler HtmlControlPicked;

	    /// <summary>
	    /// Pairs of browser type and display name bound to cmbBrowser; it holds only the types for
	    /// which SupportsAutomation returned true when the control was built.
	    /// </summary>
	    private ObservableCollection<KeyValuePair<BrowserType, string>> mSupportedBrowsers;

	    /// <summary>
	    /// Shared by picking, searching, launching and attaching; it stays null until Loaded calls
	    /// ResetAdapter or BrowserType is set.
	    /// </summary>
	    private BrowserAdapter mAdapter;
		/// <summary>
		/// One-shot timer started by the hook mouse-move handler; its Elapsed calls SelectAt on a
		/// thread-pool thread using mLastMousePos.
		/// </summary>
		private readonly Timer mSelectionChangingTimer;
		/// <summary>
		/// One-shot timer started on hook mouse-up; its Elapsed ends the selection and delivers the
		/// result.
		/// </summary>
		private readonly Timer mSelectionChangedTimer;
		/// <summary>
		/// Cursor position in client coordinates of the document frame; the UI-side hook handler
		/// writes it and the timer thread reads it.
		/// </summary>
		private POINT mLastMousePos;
		private HighlightRectangle mHr;
		/// <summary>
		/// Bounds last given to the highlight; comparing against them avoids redrawing the
		/// rectangle on every move within the same frame.
		/// </summary>
		private RECT mOldRect;
		private IntPtr mSelectedBrowserWindow;
        private SelectionInfoWindow mSelWindow;
        /// <summary>
        /// Set when a SelectAt has run and cleared when the cursor leaves the browser or a pick
        /// starts; ControlSelected discards the final result while it is false.
        /// </summary>
        private bool mInBrowser;
        /// <summary>
        /// Cache for the Editor property; stays null until an ActivityPropertyPane ancestor is
        /// found.
        /// </summary>
        private ActivityPropertyPane mContainer;

        /// <summary>
        /// Builds a new collection from GetTypedUrls on every read.
        /// </summary>
        public static ObservableCollection<string> UrlList =>
            new ObservableCollection<string>(BrowserAdapter.GetTypedUrls());

        /// <summary>
        /// Window minimized and restored by ToggleAmWindows around a window pick.
        /// </summary>
        public IntPtr ParentHandle { get; set; }

        /// <summary>
        /// One-shot flag that makes the next cmbBrowser SelectionChanged keep the current adapter
        /// instead of creating a new one.
        /// </summary>
        private bool mReinitializeAdapter = false;

        public HtmlControlLocator()
		{
			InitializeComponent();

		    mSupportedBrowsers =
		        new ObservableCollection<KeyValuePair<BrowserType, string>>();

		    // Browsers that cannot be automated are left out, so the combo offers only types that
		    // ResetAdapter(BrowserType) will accept.
		    foreach (var type in BrowserAdapter.SupportedBrowsers)
		        if (BrowserAdapter.SupportsAutomation(type))
		            mSupportedBrowsers.Add(
		                new KeyValuePair<BrowserType, string>(type, BrowserAdapter.GetName(type)));

		    cmbBrowser.DataContext = mSupportedBrowsers;

			// No adapter exists yet; UserControl_Loaded creates the first one for the first listed
			// browser.
			mAdapter = null;

			mHr = new HighlightRectangle();
			mLastMousePos = new POINT();
			mSelWindow = new SelectionInfoWindow();
			mSelectedBrowserWindow = IntPtr.Zero;

			// AutoReset false means each Start yields a single Elapsed; with no
			// SynchronizingObject, System.Timers.Timer raises it on a thread-pool thread.
			mSelectionChangingTimer = new Timer(10) { AutoReset = false };
			mSelectionChangingTimer.Elapsed += mMouseMoveTimer_Elapsed;

			mSelectionChangedTimer = new Timer(10) { AutoReset = false };
			mSelectionChangedTimer.Elapsed += mMouseUpTimer_Elapsed;
		}

        public SelectionMode SelectionMode
        {
            get { return (SelectionMode) GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }
        public BrowserType BrowserType
        {
            get { return (BrowserType) GetValue(BrowserTypeProperty);}
            set
            {
                // The old adapter is unhooked and disposed before it is replaced, so no stale
                // DocumentLoaded can reach this control.
                SetValue(BrowserTypeProperty, value);
                if(mAdapter != null)
                {
                    mAdapter.DocumentLoaded -= mAdapter_DocumentLoaded;
                    mAdapter.Dispose();
                }
                // Unlike ResetAdapter(BrowserType), this path creates the adapter without checking
                // SupportsAutomation.
                mAdapter = BrowserAdapter.Create(value);
                mAdapter.DocumentLoaded += mAdapter_DocumentLoaded;
            }
        }

        public BrowserAdapter Adapter => mAdapter;

        /// <summary>
        /// Ends the pick off the UI thread, then posts the located element to ControlSelected at
        /// Background priority, because controls may only be touched on the Dispatcher thread.
        /// </summary>
        private void mMouseUpTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
			mHr.IsVisible = false;
			var control = mAdapter.EndSelection();
            Dispatcher.BeginInvoke(new Action<LocatedElement>(ControlSelected), DispatcherPriority.Background, control);
        }
        /// <summary>
        /// Marks that the cursor reached the browser and posts the hovered element, which may be
        /// null, to ControlChanged on the UI thread.
        /// </summary>
        private void mMouseMoveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
			mInBrowser = true;
            IHtmlElement control = mAdapter.SelectAt(mLastMousePos.X, mLastMousePos.Y);
            Dispatcher.BeginInvoke(new Action<IHtmlElement>(ControlChanged), DispatcherPriority.Background, control);
        }
        private void dgAttrs_LostFocus(object sender, RoutedEventArgs e)
		{
		    ClearValidation(dgAttrs);
		}

        /// <summary>
        /// Cancelling keeps the row in edit mode while either the name or the value is blank; if
        /// either box cannot be found, the edit goes through unchecked.
        /// </summary>
        private void dgAttrs_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var name = e.Row.FindName("gvcName") as TextBox;
            var value = e.Row.FindName("gvcValue") as TextBox;

            if (name != null && value != null)
                e.Cancel = string.IsNullOrWhiteSpace(name.Text) ||
                           string.IsNullOrWhiteSpace(value.Text);

            ClearValidation(dgAttrs);
		}

        /// <summary>
        /// Requires DataContext to be a BrowserBinder; any other type makes the cast throw.
        /// </summary>
        private BrowserBinder Binder => (BrowserBinder)DataContext;

        private void btnRemoveAttr_Click(object sender, RoutedEventArgs e)
		{
			var attr = dgAttrs.SelectedItem as HtmlAttribute;
			if (attr != null)
				Binder.Attributes.Remove(attr);

		    ClearValidation(dgAttrs);
		}

		private void btnAddAttr_Click(object sender, RoutedEventArgs e)
		{
			// Starts blank; Validate rejects a blank name while find-by-attribute is checked.
			HtmlAttribute attr = new HtmlAttribute { Name = string.Empty, Value = string.Empty };
			Binder.Attributes.Add(attr);

		    ClearValidation(dgAttrs);
		}

		private void ControlChanged(IHtmlElement control)
		{
			if (mSelWindow != null)
				mSelWindow.SetSelection(control);
		}

		/// <summary>
		/// The info window is hidden on every release, but the form is filled only when an element
		/// came back and the cursor last hovered inside the browser.
		/// </summary>
		private void ControlSelected(LocatedElement control)
		{
			if (mSelWindow != null)
				mSelWindow.Hide();

			if (control == null || mInBrowser == false) return;

			UpdateSelectionResults(control);
		}

		/// <summary>
		/// Runs on the UI thread after DocumentLoaded and re-enables picking that ResetAdapter or
		/// btnLaunch_Click had disabled.
		/// </summary>
		private void BrowserReady(BrowserAdapter sender, bool status)
		{
			spDragRegion.IsEnabled = true;
		}

	    /// <summary>
	    /// Undoes ValidateControl by closing its tooltip and clearing the local Style, which also
	    /// removes any other style set directly on the control.
	    /// </summary>
	    private void ClearValidation(Control control)
	    {
	        var tooltip = (ToolTip)control.ToolTip;
	        if (tooltip != null)
	        {
	            tooltip.Visibility = Visibility.Collapsed;
	            tooltip.IsOpen = false;
	        }
	        control.Style = null;
	    }

	    /// <summary>
	    /// Returns true at once on success. On failure it scrolls the control into view, applies
	    /// the HasError resource (FindResource throws if it is missing), reuses or creates a
	    /// tooltip, opens it below the control and focuses the control.
	    /// </summary>
	    private bool ValidateControl(Control control, bool successCondition, string error)
	    {
            if (successCondition) return true;

            control.BringIntoView();
            control.UpdateLayout();

            control.Style = (Style)FindResource("HasError");

            var tooltip = (ToolTip) control.ToolTip;
            if (tooltip == null)
                control.ToolTip = tooltip = new ToolTip();
            tooltip.Content = error;
		    tooltip.PlacementTarget = control;
            tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            tooltip.VerticalAlignment = VerticalAlignment.Bottom;
            tooltip.Visibility = Visibility.Visible;
            tooltip.IsOpen = true;

            control.Focus();
	        return false;
	    }

		/// <summary>
		/// Clears every checkbox and text box but leaves Binder.Attributes as they are;
		/// ToggleDataGrid then disables the grid because find-by-attribute is now unchecked.
		/// </summary>
		public void Reset()
		{
			cbFindByType.IsChecked = false;
			cbFindById.IsChecked = false;
			cbFindByName.IsChecked = false;
            cbFindByAttr.IsChecked = false;
            cbFindByContents.IsChecked = false;
		    cbOccur.IsChecked = false;

			txtFindByType.Text = string.Empty;
			txtFindById.Text = string.Empty;
			txtFindByName.Text = string.Empty;
            txtFindByContents.Text = string.Empty;
            txtPath.Text = string.Empty;
            txtOccur.Text = string.Empty;

            ToggleDataGrid();
		}

	    /// <summary>
	    /// Checks run in a fixed order and stop at the first failure. Text boxes are flagged
	    /// through the parent pane, while the attribute grid is flagged locally through
	    /// ValidateControl.
	    /// </summary>
	    public bool Validate(ActivityPropertyPane parent)
	    {
	        // if type is checked, make sure there is a valid type
            if (cbFindByType.IsChecked == true && !parent.Validate(
	            txtFindByType, 
	            !String.IsNullOrWhiteSpace(txtFindByType.Text),
	            R.ErrorInvalidTag))
	            return false;

	        // if contents is checked, make sure there is text
	        if (cbFindByContents.IsChecked == true && !parent.Validate(
	            txtFindByContents,
	            !String.IsNullOrWhiteSpace(txtFindByContents.Text),
                R.ErrorInvalidContents))
	            return false;

	        // if id is checked, make sure there is text
	        if (cbFindById.IsChecked == true && !parent.Validate(
	            txtFindById,
                !String.IsNullOrWhiteSpace(txtFindById.Text),
	            R.ErrorInvalidIdentifier))
	            return false;

	        // if name is checked, make sure there is text
            if (cbFindByName.IsChecked == true && !parent.Validate(
	            txtFindByName,
                !String.IsNullOrWhiteSpace(txtFindByName.Text),
	            R.ErrorMissingNameAttribute))
	            return false;

	        // if the occurrence is checked, must be valid number
            if (cbOccur.IsChecked == true && !parent.Validate(
	            txtOccur,
	            !String.IsNullOrWhiteSpace(txtOccur.Text),
	            R.ErrorInvalidMatchNumber))
	            return false;

	        // if attributes is checked, must have at least one attribute with name
            if (cbFindByAttr.IsChecked == true)
	        {
                // A checked find-by-attribute with an empty list fails here, before any names are
                // examined.
                if (!ValidateControl(dgAttrs, (Binder.Attributes.Count > 0), 
	            R.ErrorMissingAttributes))
	                return false;

	            // The first attribute with a blank name stops validation, and its name is
	            // formatted into the message; values are not checked.
	            foreach (var attr in Binder.Attributes)
	            {
	                if (!ValidateControl(dgAttrs, !String.IsNullOrWhiteSpace(attr.Name),
	                   string.Format(R.ErrorInvalidAttrName,attr.Name)))
	                    return false;
	            }
	        }

	        // Occurrence is not counted as a criterion. When none of the other five is checked,
	        // find-by-type gets checked and the missing-criteria error is reported on its box
	        // through a forced false condition.
	        if (cbFindByType.IsChecked != true &&
	            cbFindById.IsChecked != true &&
	            cbFindByName.IsChecked != true &&
	            cbFindByAttr.IsChecked != true &&
	            cbFindByContents.IsChecked != true)
	        {
	            cbFindByType.IsChecked = true;
	            return parent.Validate(
	                txtFindByType,
	                false,
	                R.ErrorMissingCriteria);
	        }
            return true;
	    }


        /// <summary>
        /// Starts a pick. Without a valid adapter it only disables the drag region; otherwise it
        /// primes the info window, starts selection in the browser and follows the mouse through
        /// global hooks.
        /// </summary>
        private void imgElementPicker_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Mouse capturing of this user control irritates the hell out of users
			// so manually capture mouse and do this ourselves via the global mouse hook manager.

			if (mAdapter == null  || !mAdapter.IsValid)
			{
				spDragRegion.IsEnabled = false;
				return;
			}

			mSelWindow.Show();
			mSelWindow.SetSelection(null);

			mAdapter.BeginSelection(SelectionMode); // Inject attacher script into browser
			// Stays false until the move timer has actually queried the browser.
			mInBrowser = false;

			// Both hooks are removed in HookManager_ElementPickerMouseUp; without that pairing the
			// handlers would keep firing after the pick.
			HookManager.MouseUp += HookManager_ElementPickerMouseUp;
			HookManager.MouseMove += HookManager_ElementPickerMouseMove;

			// Set to Zero so the rectangle will always be close on the first movement.
			mOldRect = new RECT();

			// Brings the adapter's browser window to the foreground.
			SendAmToBack();
		}

		/// <summary>
		/// Returns early once it has located a frame under the cursor and queued a query; every
		/// other path falls through to clearing the preview.
		/// </summary>
		private void HookManager_ElementPickerMouseMove(object sender, MouseEventArgs e)
		{
			// Check if mAdapter actually exists... silly, I know, but if the user does things
			// in the wrong order this can cause issues otherwise.
			if(mAdapter != null)
			{
				// create a new POINT which contains co-ordinates of mouse position on the screen
				POINT p = new POINT(e.X, e.Y);

				// given our mouse coordinates, get the window the mouse currently resides over
				IntPtr hwnd = WindowFromPoint(p);

				// Initialize vars.
				IntPtr root = IntPtr.Zero;
				IntPtr docFrame = IntPtr.Zero;

				// Pass it to GetAnsector and ask for the root window. This basically
				// moves "up" the Z (display) order until it gets to the window class
				// for the Mozilla control (Firefox, etc).
				root = GetAncestor(hwnd, BelveNex.Utilities.WinApi.Enum.GA.ROOT);

				// If the ancestor is the browser window, then continue; otherwise,
				// there's no point in continuing with this process.
				if (root != IntPtr.Zero && root == mAdapter.WindowHandle)
				{
					// Because docFrame starts at root, when no ancestor is a document frame the
					// whole top-level browser window is highlighted and used for coordinates.
					docFrame = root;

					// Continue up the Z-order until we get to a valid control. But do
					// not go up the Z-order to the browser window itself.
					while (hwnd != root)
					{
						// Only ancestors are tested, starting from the parent of the window under
						// the cursor; the hit window itself is never passed to IsDocumentFrame.
						hwnd = GetAncestor(hwnd, BelveNex.Utilities.WinApi.Enum.GA.PARENT);

						if (mAdapter.IsDocumentFrame(hwnd))
						{
							docFrame = hwnd;
							break;
						}
					}

					// We've got a DocumentFrame, meaning we're over the control inside the
					// web browser -- great!
					if(docFrame != IntPtr.Zero)
					{
						RECT bounds = new RECT();
						// GetWindowRect fills bounds in screen coordinates, the same space as the
						// hook's cursor position.
						GetWindowRect(docFrame, ref bounds);

						// Redraws only when the highlight is hidden or the frame moved; for
						// example, moving within one frame at unchanged bounds leaves the
						// rectangle alone.
						if(mHr.IsVisible == false || !bounds.Equals(mOldRect))
						{
							mHr.IsVisible = false;
							mHr.Location = bounds;
							mHr.IsVisible = true;
							mOldRect = bounds;
						}

						// ScreenToClient rewrites p in place into frame-client coordinates and
						// returns nonzero on success; on failure no query is queued for this move.
						if (ScreenToClient(docFrame, ref p) != 0)
						{
							mLastMousePos = new POINT(p.X, p.Y);
							mSelectionChangingTimer.Start();
						}

						return;
					}
				}
			}

			// Reached when there is no adapter or the cursor is outside the adapter's window.
			// Clearing mInBrowser makes a release here produce no form update.
			mSelWindow.SetSelection(null);
			mHr.IsVisible = false;
			mInBrowser = false;
		}

		/// <summary>
		/// Stopping the move timer first keeps a late SelectAt from being queued after the release,
		/// before the end-selection timer starts.
		/// </summary>
		private void HookManager_ElementPickerMouseUp(object sender, MouseEventArgs e)
		{
			mSelectionChangingTimer.Stop();
			HookManager.MouseMove -= HookManager_ElementPickerMouseMove;
			HookManager.MouseUp -= HookManager_ElementPickerMouseUp;

			BringAmToFront();

			mSelectionChangedTimer.Start();
		}

		/// <summary>
		/// Walks the logical tree to the hosting Window; it returns Zero when there is none, and
		/// WindowInteropHelper.Handle is also Zero before the window's handle exists.
		/// </summary>
		private IntPtr GetParentHWnd()
		{
			DependencyObject parent = Parent;
			while (parent != null && !(parent is Window))
			{
				parent = LogicalTreeHelper.GetParent(parent);
			}

			Window w = parent as Window;
			if (w != null)
			{
				// this is the HWND <g>
				WindowInteropHelper interopHelper = new WindowInteropHelper(w);
				return interopHelper.Handle;
			}

			return IntPtr.Zero;
		}

		/// <summary>
		/// Minimizes or restores ParentHandle and hides or shows the hosting window, focusing the
		/// hosting window only when showing.
		/// </summary>
		private void ToggleAmWindows(bool show)
		{
			IntPtr parentHwnd = GetParentHWnd();
			IntPtr pHwnd = ParentHandle;

			ShowWindow(pHwnd, show
				? BelveNex.Utilities.WinApi.Enum.SW.SW_RESTORE
				: BelveNex.Utilities.WinApi.Enum.SW.SW_MINIMIZE);

			ShowWindow(parentHwnd, show
				? BelveNex.Utilities.WinApi.Enum.SW.SW_SHOW
				: BelveNex.Utilities.WinApi.Enum.SW.SW_HIDE);

			if (show) SetForegroundWindow(parentHwnd);

		}

		private void SendAmToBack()
		{
			SetForegroundWindow(mAdapter.WindowHandle);
		}

		private void BringAmToFront()
		{
			IntPtr amHwnd = GetParentHWnd();
			SetForegroundWindow(amHwnd);
		}

		/// <summary>
		/// Requires a non-blank URL. Picking stays disabled until the new page raises
		/// DocumentLoaded, and every failure is reported in a message box instead of propagating.
		/// </summary>
		private void btnLaunch_Click(object sender, RoutedEventArgs e)
		{
		    string url;
		    if (!ValidateControl(cmbUrl, !String.IsNullOrWhiteSpace(url = cmbUrl.Text), 
		        R.ErrorInvalidUrl))
		        return;

			spDragRegion.IsEnabled = false;

			try
			{
				mAdapter.Open(null, null, null);
                mAdapter.NavigateTo(url);
			}
			catch (BelveNexException ex)
			{
				MessageBox.Show(ex.Message, R.BrowserErrorDialogTitle);

			}
			catch (Exception)
			{
				MessageBox.Show(R.ErrorAdapterCreateFailed, R.BrowserErrorDialogTitle);
			}
		}

		/// <summary>
		/// Posts to BrowserReady through the Dispatcher, so the UI is touched on its own thread
		/// whichever thread raises the event.
		/// </summary>
		private void mAdapter_DocumentLoaded(object sender)
		{
			Dispatcher.BeginInvoke(new Action<BrowserAdapter, bool>(BrowserReady), DispatcherPriority.Background, sender, true);
		}
	    
		private void cbFindByAttr_Toggled(object sender, RoutedEventArgs e)
		{
			ToggleDataGrid();
		}

		/// <summary>
		/// Fills the form from a picked element with a priority of id, then name, then type and
		/// attributes. An element with name "q" and no id checks only find-by-name; with neither,
		/// type is checked, and attributes are checked when any listed attribute has a value.
		/// </summary>
		private void UpdateSelectionResults(LocatedElement control)
		{
            // update the path
            txtPath.Text = control.Path;

			// update find by id fields
		    bool selectedById = !String.IsNullOrEmpty(control.Element.Id);

			cbFindById.IsChecked = selectedById;
		    if (selectedById == true)
		        txtFindById.Text = control.Element.Id;
		    else
		        txtFindById.Text = String.Empty;

			// update the type fields
			txtFindByType.Text = control.Element.Tag;

			// update find by name
			Binder.Attributes.Clear();

			string name;
			if ((name = control.Element.GetAttribute("name")) != null && !String.IsNullOrEmpty(name))
			{
				cbFindByName.IsChecked = !selectedById;
				txtFindByName.Text = name;
                // From here on selectedById means "identified by id or name".
                selectedById = true;
			}
			else
			{
				cbFindByName.IsChecked = false;
				txtFindByName.Text = String.Empty;
			}

            // add all attribute
            cbFindByAttr.IsChecked = false;
            ToggleDataGrid();

			foreach (string key in HtmlAttribute.LegacyCommonAttributes)
			{
				string val;
				if ((val = control.Element.GetAttribute(key)) != null && !String.IsNullOrEmpty(val))
				{
                    // Once set to true by the first non-empty attribute, the checkbox is not
                    // changed again by later attributes.
                    if(cbFindByAttr.IsChecked != true)
                        cbFindByAttr.IsChecked = !selectedById;

					Binder.Attributes.Add(new HtmlAttribute
					{
						Name = key,
						Value = val
					});
				}
			}

            // set defaults for type and contents
			cbFindByType.IsChecked = !selectedById;
            cbFindByContents.IsChecked = false;
		    // Contents text is filled in for convenience but left unchecked.
		    txtFindByContents.Text = control.Element.TextContent;

            // set the autotype
		    if (HtmlControlPicked != null)
		        HtmlControlPicked(this, control);

            // reset occur fields
		    cbOccur.IsChecked = false;
		    txtOccur.Text = string.Empty;

		    // Searches with the criteria just filled in. If the element is the second of three
		    // matches, occurrence is checked with "2"; a single match or an element not in the
		    // results leaves it unchecked.
		    var elements = UpdateMatchInformation();
            if(elements?.Length > 0)
            {
                var idx = Array.FindIndex(elements, (x => x.Equals(control.Element)));
                cbOccur.IsChecked = idx >= 0 && elements.Length != 1;
                if(cbOccur.IsChecked == true)
                    txtOccur.Text = (idx + 1).ToString();
            }
		}

		/// <summary>
		/// Unchecked criteria are passed as null, and the path is always passed. With no valid
		/// adapter it returns null, disables picking and leaves lblMatches unchanged.
		/// </summary>
		private IHtmlElement[] UpdateMatchInformation()
		{
			string path = txtPath.Text;
            
			string id = null;
		    if (cbFindById.IsChecked == true)
                id = txtFindById.Text;

            string name = null;
            if (cbFindByName.IsChecked == true)
		        name = txtFindByName.Text;

            string type = null;
            if (cbFindByType.IsChecked == true)
		        type = txtFindByType.Text;

            string text = null;
            if (cbFindByContents.IsChecked == true)
		        text = txtFindByContents.Text;

		    IEnumerable<HtmlAttribute> attributes = null;
            if (cbFindByAttr.IsChecked == true)
		        attributes = Binder.Attributes;
			
			// Don't allow re-hooking if no valid path
			// otherwise, part of adapter might have reference to bad adapter type
			IHtmlElement[] results = null;
			if (mAdapter == null || !mAdapter.IsValid)
			{
				spDragRegion.IsEnabled = false;
			}
			else
			{
				results = mAdapter.FindElements(path, id, name, type, attributes, text);
                lblMatches.Text = string.Format(R.ElementsCurrentlyMatching, results.Length);
			}
            return results;
		}

        private void ToggleDataGrid()
        {
            dgAttrs.IsEnabled = cbFindByAttr.IsChecked == true;
        }

		/// <summary>
		/// Releases only the adapter; the timers and info window are released in
		/// UserControl_Unloaded.
		/// </summary>
		public void Dispose()
		{
			if (mAdapter != null)
				mAdapter.Dispose();
		}

	    /// <summary>
	    /// Types without automation support are ignored, and the current adapter stays in place.
	    /// </summary>
	    private void ResetAdapter(BrowserType type)
	    {
            // We can create the adapter, then call the overload that
            // it can accept the created adapter
            if(BrowserAdapter.SupportsAutomation(type))
                ResetAdapter(BrowserAdapter.Create(type));
	    }
        /// <summary>
        /// A null adapter is ignored. Otherwise the old adapter is unhooked and disposed, the new
        /// one is installed with picking disabled until its DocumentLoaded arrives, and then the
        /// event is hooked.
        /// </summary>
        private void ResetAdapter(BrowserAdapter adapter)
		{
			if (adapter == null) return;

			if (mAdapter != null)
			{
				mAdapter.DocumentLoaded -= mAdapter_DocumentLoaded;
				mAdapter.Dispose();
			}
			mAdapter = adapter;

			spDragRegion.IsEnabled = false;

			try
			{
				mAdapter = adapter;
			}
			catch (BelveNexException ex)
			{
				MessageBox.Show(ex.Message, R.BrowserErrorDialogTitle);
				return;
			}
			catch (Exception)
			{
				MessageBox.Show(R.ErrorAdapterCreateFailed, R.BrowserErrorDialogTitle);
				return;
			}

			mAdapter.DocumentLoaded += mAdapter_DocumentLoaded;
		}

		/// <summary>
		/// Searches the visual tree for the pane, unlike Editor, which uses the logical tree.
		/// Results are refreshed only when validation passes, and nothing happens when no pane is
		/// found.
		/// </summary>
		private void UpdateButton_Click(object sender, RoutedEventArgs e)
		{
            // get the property pane, this button wont be available
		    // until a property pane is present anyway, no need for nullcheck
		    ActivityPropertyPane container = null;
		    for (DependencyObject d = this; d != null; d = VisualTreeHelper.GetParent(d))
		        if ((container = d as ActivityPropertyPane) != null)
		            break;

			// If manually updated, go ahead search and display results
			if (container != null)
			{
                if (!Validate(container)) return;

			    UpdateMatchInformation();
			}
		}

		/// <summary>
		/// Unloading is one-way: handlers are unhooked, including Loaded itself, and both timers
		/// are disposed, so a control unloaded and then loaded again is not set up a second time.
		/// </summary>
		void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
            wsSelector.SelectionStarted -= wsSelector_SelectionStarted;
            wsSelector.SelectionChanged -= wsSelector_SelectionChanged;
            wsSelector.SelectionEnded -= wsSelector_SelectionEnded;

            cmbBrowser.SelectionChanged -= cmbBrowser_SelectionChanged;
			btnUpdate.Click -= UpdateButton_Click;

			if (mAdapter != null)
				mAdapter.DocumentLoaded -= mAdapter_DocumentLoaded;

			btnLaunch.Click -= btnLaunch_Click;

			cbFindByAttr.Checked -= cbFindByAttr_Toggled;
			cbFindByAttr.Unchecked -= cbFindByAttr_Toggled;

			imgElementPicker.MouseLeftButtonDown -= imgElementPicker_MouseLeftButtonDown;
			
			mSelectionChangingTimer.Elapsed -= mMouseMoveTimer_Elapsed;
			mSelectionChangingTimer.Dispose();

			mSelectionChangedTimer.Elapsed -= mMouseUpTimer_Elapsed;
			mSelectionChangedTimer.Dispose();

			Loaded -= UserControl_Loaded;
			Unloaded -= UserControl_Unloaded;

			if (mSelWindow != null)
			{
				// Exceptions from closing the info window are swallowed so the remaining cleanup
				// and log line still run.
				try { mSelWindow.Close(); }
				catch { }
            }

		    Debug.WriteLine("HtmlControlLocator unloaded");
		}

		void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Always starts with the first listed browser and a freshly created adapter for it.
			cmbBrowser.SelectedIndex = 0;
            ResetAdapter((BrowserType) cmbBrowser.SelectedValue);

            // ResetAdapter has already hooked document loaded, so it is unhooked first to keep one
            // subscription.
            if (mAdapter != null)
            {
                mAdapter.DocumentLoaded -= mAdapter_DocumentLoaded;
		        mAdapter.DocumentLoaded += mAdapter_DocumentLoaded;
            }
		}

        private void TextBox_ButtonClick(object sender, RoutedEventArgs e)
        {
            Editor.LaunchExpressionBuilder(sender);
        }

        /// <summary>
        /// Caches the first ActivityPropertyPane found up the logical tree; while none is found,
        /// each access searches again.
        /// </summary>
        private ActivityPropertyPane Editor
        {
            get
            {
                if (mContainer != null) return mContainer;

                DependencyObject parent = Parent;
                while (parent != null && !(parent is ActivityPropertyPane))
                {
                    parent = LogicalTreeHelper.GetParent(parent);
                }

                return mContainer = parent as ActivityPropertyPane;
            }
        }

        private void cmbBrowser_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Normally a combo change creates a new adapter; after an attach, the flag suppresses
            // that once and is then cleared.
            if(!mReinitializeAdapter)
                ResetAdapter((BrowserType)cmbBrowser.SelectedValue);
            mReinitializeAdapter = false;
        }

        /// <summary>
        /// Hides this application's windows for the duration of a window pick; SelectionEnded shows
        /// them again.
        /// </summary>
        private void wsSelector_SelectionStarted(object sender, WindowSelectionStartedEventArgs args)
        {
            ToggleAmWindows(false);
        }

        /// <summary>
        /// Windows that are gone or cannot be attached to are ignored after the windows are
        /// restored. On success the combo, drag region and URL box are synced with the attached
        /// browser.
        /// </summary>
        private void wsSelector_SelectionEnded(object sender, WindowSelectionEndedEventArgs args)
        {
            ToggleAmWindows(true);
            if (args.Window == null || 
                !BrowserAdapter.CanAttach(args.Window.Hwnd)) return;

            BrowserAdapter adapter;
            try
            {
                adapter = BrowserAdapter.Create(args.Window.Hwnd);
                ResetAdapter(adapter);
            }
            catch (BelveNexException ex)
            {
                var msg = ex.Message;
                // 0x7D3A is the code this handler maps to R.ErrorJSshNotRunning; every other
                // BelveNexException shows its own message.
                if (ex.Code == 0x7D3A) // JavaScript Engine not active, exception thrown
                    msg = R.ErrorJSshNotRunning;
                MessageBox.Show(msg, R.BrowserErrorDialogTitle);
                return;
            }
            catch (Exception)
            {
                MessageBox.Show(R.ErrorAdapterCreateFailed, R.BrowserErrorDialogTitle);
                return;
            }
            // Set before changing cmbBrowser.SelectedValue so the SelectionChanged it raises skips
            // ResetAdapter and keeps the adapter just attached to this window; the handler clears
            // the flag. When that browser is already selected no SelectionChanged comes, so the
            // flag stays off.
            mReinitializeAdapter = !Equals(cmbBrowser.SelectedValue, adapter.BrowserType);
            // Syncing the combo after attaching keeps the shown browser type matching the adapter,
            // and the URL box is then filled from the attached browser's current page.
            cmbBrowser.SelectedValue = adapter.BrowserType;
            spDragRegion.IsEnabled = true;
            cmbUrl.Text = adapter.CurrentUrl;
        }

        private void wsSelector_SelectionChanged(object sender, WindowSelectionChangedEventArgs args)
        {
            // Only windows whose class identifies a browser can be chosen.
            args.AllowSelection = BrowserAdapter.IsBrowserWindow(args.Window.Class);
        }
    }
}
