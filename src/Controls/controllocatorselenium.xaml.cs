/*
 * A WPF panel that launches or attaches to a browser through a Selenium-based adapter, lets the
 * user pick a page element, and turns that element into editable find criteria with a live match
 * count. ResetAdapter installs the adapter and builds the two timers. Picking then starts in
 * imgElementPicker_MouseLeftButtonDown, and the adapter's selection-ended event or a global mouse
 * click leads to EndSelection or the changed timer. The changed timer reads the result off the UI
 * thread and hands it through the Dispatcher to ControlSelected and UpdateSelectionResults.
 * mIsAttachedSession decides whether this panel owns, and may close, the browser behind
 * mCurrentAdapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelveNex.Accessibility;
using BelveNex.Accessibility.UI;
using BelveNex.Accessibility.UI.Controls;
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.Dissection.Shelob.Adapters.Selenium;
using BelveNex.Plugins.Dissection.Shelob.Cores;
using BelveNex.Plugins.Dissection.Shelob.Cores.Selenium;
using BelveNex.Plugins.Dissection.UI.Windows;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Plugins.UI.WPF.Commands;
using BelveNex.ActionPlugin;
using BelveNex.Plugins;
using BelveNex.Plugins.Dissection;
using BelveNex.Plugins.Dissection.Shelob.Exceptions;
using BelveNex.Plugins.Exceptions;
using BelveNex.Plugins.UI.WPF.Controls;
using BelveNex.Resources.Plugins.Web;
using BelveNex.Utilities;
using BelveNex.Utilities.v11;
using BelveNex.Utilities.WinApi;
using BelveNex.Utilities.WinApi.Enum;
using BelveNex.Utilities.WinApi.Exception;
using BelveNex.Utilities.WinApi.GlobalHook;

namespace BelveNex.Plugins.Dissection.UI.Controls
{
    using Windows = BelveNex.Utilities.WinApi.Windows;
    using MouseEventArgs = BelveNex.Utilities.WinApi.GlobalHook.MouseEventArgs;
    using SelectionMode = BelveNex.Plugins.Dissection.Shelob.SelectionMode;

    public partial class HtmlControlLocatorSelenium : UserControl, IDisposable
    {
        /// <summary>
        /// Registered so the hosting pane can bind the activity; the help link reads its metadata
        /// for the topic id.
        /// </summary>
        public static readonly DependencyProperty ActivityInfoProperty =
            DependencyProperty.Register("ActivityInfo", typeof(ActivityInfo), typeof(HtmlControlLocatorSelenium));

        public ActivityInfo ActivityInfo
        {
            get { return (ActivityInfo)GetValue(ActivityInfoProperty); }
            set { SetValue(ActivityInfoProperty, value); }
        }


        /// <summary>
        /// Pairs of browser type and display label bound to the browser combo box; filled once in
        /// the constructor.
        /// </summary>
        private ObservableCollection<KeyValuePair<BrowserType, string>> mSupportedBrowsers;
        /// <summary>
        /// True once SetToReady has run, meaning the browser is not owned here; Dispose and
        /// ResetAdapter then leave it open instead of disposing the adapter.
        /// </summary>
        private bool mIsAttachedSession;
        public BrowserAdapter mCurrentAdapter;
        /// <summary>
        /// Polls the element under the pointer while picking. It is null until ResetAdapter has
        /// run, so no picking may start before an adapter is installed.
        /// </summary>
        private System.Timers.Timer mSelectionChangingTimer;
        /// <summary>
        /// One-shot timer that ends the adapter's selection and reports the picked element.
        /// </summary>
        private System.Timers.Timer mSelectionChangedTimer;
        private SelectionInfoWindow mSelWindow;
        /// <summary>
        /// Last pointer position in client coordinates of the highlighted document frame, read by
        /// the IE selection poll.
        /// </summary>
        private POINT mLastMousePos;
        private HighlightRectangle mHr;
        /// <summary>
        /// Rectangle last drawn by the highlight, so redrawing happens only when the frame under
        /// the pointer changes.
        /// </summary>
        private RECT mOldRect;
        private bool mInBrowser;
        /// <summary>
        /// Cache for the Editor lookup; it stays null until a pane has been found.
        /// </summary>
        private ActivityPropertyPane mContainer;
        
        public event HtmlControlPickedHandler HtmlControlPicked;

        public HtmlControlLocatorSelenium()
        {
            InitializeComponent();

            // Only browsers the Selenium adapter reports as automatable are offered in the combo
            // box.
            mSupportedBrowsers = new ObservableCollection<KeyValuePair<BrowserType, string>>();
            foreach (var supportedBrowser in SeleniumAdapter.SeleniumSupportedBrowsers)
            {
                if (SeleniumAdapter.SupportsAutomationSelenium(supportedBrowser))
                {
                    mSupportedBrowsers.Add(new KeyValuePair<BrowserType, string>(supportedBrowser, supportedBrowser.GetLabel()));
                }
            }

            cmbBrowser.DataContext = mSupportedBrowsers;

            mCurrentAdapter = null;
            mIsAttachedSession = false;
            
            // The highlight and the selection info window are created up front; the timers are
            // not, since their interval depends on the adapter type.
            mHr = new HighlightRectangle();
            mLastMousePos = default(POINT);
            mSelWindow = new SelectionInfoWindow();
        }
        
        public static ObservableCollection<string> UrlList
        {
            get
            {
                // A new collection is built from the typed-URL history on every read, so bindings
                // see the current list but not later changes.
                return new ObservableCollection<string>(BrowserAdapter.GetTypedUrls());
            }
        }

        #region Public Properties

        public IntPtr ParentHandle { get; set; }

        public SelectionMode SelectionModeSelenium
        {
            // Defaults to DocumentBrowser; passed to BeginSelection and used by
            // UpdateSelectionResults to reject elements of the wrong tag.
            get { return (SelectionMode)GetValue(SelectionModeSeleniumProperty); }
            set { SetValue(SelectionModeSeleniumProperty, value); }
        }

        public BrowserType BrowserTypeSelenium
        {
            // Read-only here; the registered default is InternetExplorer.
            get { return (BrowserType)GetValue(BrowserTypeSeleniumProperty); }
        }

        public BrowserAdapter Adapter
        {
            get { return mCurrentAdapter; }
        }

        public static readonly DependencyProperty SelectionModeSeleniumProperty =
            DependencyProperty.Register("SelectionModeSelenium", typeof(SelectionMode), typeof(HtmlControlLocatorSelenium),
                                        new FrameworkPropertyMetadata(SelectionMode.DocumentBrowser));
        public static readonly DependencyProperty BrowserTypeSeleniumProperty =
            DependencyProperty.Register("BrowserTypeSelenium", typeof(BrowserType), typeof(HtmlControlLocatorSelenium),
                                        new FrameworkPropertyMetadata(BrowserType.InternetExplorer));

        #endregion

        #region Control Selection Logic

        private void mSelectionChangedTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The IE highlight is hidden before the selection ends so it does not stay drawn over
            // the page.
            if (mCurrentAdapter.BrowserType == BrowserType.InternetExplorer)
                mHr.IsVisible = false;

            // Timer handlers run on a thread-pool thread, so the result is only computed here and
            // applied on the UI thread below.
            LocatedElement selectedElement;
            try
            {
                // Any failure while ending the selection is reported as a null element rather than
                // escaping the timer thread.
                selectedElement = mCurrentAdapter.EndSelection();
            }
            catch
            {
                selectedElement = null;
            }

            // Background priority lets pending UI work finish before the criteria fields are
            // rewritten.
            Dispatcher?.BeginInvoke(new Action<LocatedElement>(ControlSelected),
                System.Windows.Threading.DispatcherPriority.Background, selectedElement);
        }

        private void mSelectionChangingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            IHtmlElement control;
            try
            {
                // IE is queried at the stored pointer position; every other adapter is a
                // SeleniumAdapter asked for its current element.
                if (mCurrentAdapter.BrowserType == BrowserType.InternetExplorer)
                {
                    mInBrowser = true;
                    control = mCurrentAdapter.SelectAt(mLastMousePos.X, mLastMousePos.Y);
                }
                else
                {
                    control = ((SeleniumAdapter) mCurrentAdapter).SelectCurrent();
                }
            }
            catch
            {
                control = null;
            }

            // Marshals the preview to the UI thread; a null control clears the info window.
            Dispatcher?.BeginInvoke(new Action<IHtmlElement>(ControlChanged),
                System.Windows.Threading.DispatcherPriority.Background, control);
        }

        private void dgAttrs_LostFocus(object sender, RoutedEventArgs e)
        {
            ClearValidation(dgAttrs);
        }

        private void dgAttrs_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // The row's cell editors are looked up by name; the edit is cancelled when either name
            // or value is blank, keeping the user in the cell.
            var nameElement = e.Row.FindName("gvcName") as System.Windows.Controls.TextBox;
            var valElement = e.Row.FindName("gvcValue") as System.Windows.Controls.TextBox;
            if (nameElement != null && valElement != null)
                e.Cancel = string.IsNullOrWhiteSpace(nameElement.Text) || string.IsNullOrWhiteSpace(valElement.Text);
            ClearValidation(dgAttrs);
        }

        private BrowserBinder Binder
        {
            // Throws if the DataContext is not a BrowserBinder; its Attributes collection is the
            // one the attribute grid edits.
            get { return (BrowserBinder)DataContext; }
        }

        private void btnRemoveAttr_Click(object sender, RoutedEventArgs e)
        {
            var attrElement = dgAttrs.SelectedItem as HtmlAttribute;
            if (attrElement != null)
                Binder.Attributes.Remove(attrElement);
            ClearValidation(dgAttrs);
        }

        private void btnAddAttr_Click(object sender, RoutedEventArgs e)
        {
            // A blank row is added for the user to fill; the cell-edit handler refuses to commit
            // it while either field is blank.
            var htmlAttribute = new HtmlAttribute
            {
                Name = string.Empty,
                Value = string.Empty
            };

            Binder.Attributes.Add(htmlAttribute);

            ClearValidation(dgAttrs);
        }

        private void ControlChanged(IHtmlElement control)
        {
            mSelWindow?.SetSelection(control);
        }

        private void ControlSelected(LocatedElement control)
        {
            mSelWindow?.Hide();

            // With no element and Edge in IE mode, nothing is changed. Any other null result
            // reaches UpdateSelectionResults, throws on the first member access before a field is
            // written, and the wrapper swallows it.
            if (control?.Element == null && Adapter as EdgeAdapterSelenium is { IeModeEnabled: true } ) return;

            ExecuteWithMouseWaitCursor(() => { UpdateSelectionResults(control); });
        }

        private void BrowserReady(BrowserAdapter sender, bool status)
        {
            // Raised after a document load; re-enables the drag region disabled while the adapter
            // was being set up.
            spDragRegion.IsEnabled = true;
        }
        #endregion

        #region Validation Methods

        private void ClearValidation(Control control)
        {
            // Removes the tooltip and the error style that ValidateControl may have applied, so a
            // stale error disappears after the grid changes.
            var tooltip = (ToolTip)control.ToolTip;
            if (tooltip != null)
            {
                tooltip.Visibility = Visibility.Collapsed;
                tooltip.IsOpen = false;
            }
            control.Style = null;
        }

        /// <summary>
        /// Returns true at once on success. On failure it either styles the control with the
        /// HasError resource and opens a tooltip below it, or, for controls with their own
        /// validation, calls FailValidation. It always returns false then.
        /// </summary>
        private bool ValidateControl(Control control, bool successCondition, string error, bool hasOwnValidation = false)
        {
            if (successCondition) return true;

            if (!hasOwnValidation)
            {
                // Brings the control into view and updates layout before the tooltip opens, so the
                // tooltip is placed against its final position.
                control.BringIntoView();
                control.UpdateLayout();

                control.Style = (Style)FindResource("HasError");
                var content = (ToolTip)control.ToolTip;
                if (content == null)
                    control.ToolTip = content = new ToolTip();
                content.Content = error;
                content.PlacementTarget = control;
                content.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                content.VerticalAlignment = VerticalAlignment.Bottom;
                content.Visibility = Visibility.Visible;
                content.IsOpen = true;

                control.Focus();
            }
            else
            {
                (control as IValidatingControl).FailValidation(error);
            }

            return false;
        }
        #endregion

        #region Public Methods

        public void Reset()
        {
            // Every criterion is unticked and cleared, and the attribute grid is disabled to
            // match.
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
        /// Checks the ticked criteria in a fixed order and stops at the first failure: type,
        /// contents, id, name, occurrence, then attributes. Each ticked text box must be non-blank.
        /// </summary>
        public bool Validate(ActivityPropertyPane parent)
        {
            if (cbFindByType.IsChecked == true && !parent.Validate(
                txtFindByType, !string.IsNullOrWhiteSpace(txtFindByType.Text), R.ErrorInvalidTag))
            {
                return false;
            }

            if (cbFindByContents.IsChecked == true && !parent.Validate(
                    txtFindByContents, !string.IsNullOrWhiteSpace(txtFindByContents.Text), R.ErrorInvalidContents))
            {
                return false;
            }

            if (cbFindById.IsChecked == true && !parent.Validate(
                    txtFindById, !string.IsNullOrWhiteSpace(txtFindById.Text), R.ErrorInvalidIdentifier))
            {
                return false;
            }

            if (cbFindByName.IsChecked == true && !parent.Validate(
                    txtFindByName, !string.IsNullOrWhiteSpace(txtFindByName.Text), R.ErrorMissingNameAttribute))
            {
                return false;
            }

            if (cbOccur.IsChecked == true && !parent.Validate(
                txtOccur, !string.IsNullOrWhiteSpace(txtOccur.Text), R.ErrorInvalidMatchNumber))
            {
                return false;
            }

            if (cbFindByAttr.IsChecked == true)
            {
                // The attribute criterion needs at least one row, and every row needs a non-blank
                // name; values are not checked here.
                if (!ValidateControl(dgAttrs, Binder.Attributes.Count > 0, R.ErrorMissingAttributes)) return false;

                foreach (var attribute in Binder.Attributes)
                {
                    if (!ValidateControl(dgAttrs, !string.IsNullOrWhiteSpace(attribute.Name),
                        string.Format(R.ErrorInvalidAttrName, attribute.Name))) return false;
                }
            }

            // The occurrence box does not count as a criterion. When none of the five find
            // criteria is ticked, type is ticked and the missing-criteria error is shown on its
            // text box through a forced failing condition.
            if (cbFindByType.IsChecked != true && cbFindById.IsChecked != true &&
                cbFindByName.IsChecked != true && cbFindByAttr.IsChecked != true &&
                cbFindByContents.IsChecked != true)
            {
                cbFindByType.IsChecked = true;
                return parent.Validate(txtFindByType, false, R.ErrorMissingCriteria);
            }

            return true;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// The wait cursor is always restored, and every exception from the action is discarded, so
        /// callers cannot tell whether it succeeded.
        /// </summary>
        private void ExecuteWithMouseWaitCursor(Action action)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                try
                {
                    action();
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void imgElementPicker_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // With no usable adapter the drag region is disabled so the picker cannot be started
            // again until a browser is ready.
            if (mCurrentAdapter == null || !mCurrentAdapter.IsValid)
            {
                spDragRegion.IsEnabled = false;
                return;
            }

            ExecuteWithMouseWaitCursor(() =>
            {
                // The browser window is minimized while BeginSelection runs with the current
                // selection mode, then restored, and the info window is cleared first.
                Windows.ShowWindow(mCurrentAdapter.WindowHandle, SW.MINIMIZE);

                mSelWindow.SetSelection(null);

                mCurrentAdapter.BeginSelection(SelectionModeSelenium);

                Windows.ShowWindow(mCurrentAdapter.WindowHandle, SW.RESTORE);
            });

            // A Selenium adapter reports the end of picking through its own events, which
            // EndSelection unsubscribes; only Edge IE mode also polls with the changing timer.
            if (Adapter is SeleniumAdapter seleniumAdapter)
            {
                seleniumAdapter.BrowserElementSelectionEnded += Adapter_BrowserElementSelectionEnded;
                mCurrentAdapter.BrowserWindowClosed += Adapter_BrowserWindowClosed;
                if (seleniumAdapter.IsEdgeIEMode)
                {
                    mSelectionChangingTimer.Start();
                }
            }
            else if (mCurrentAdapter.BrowserType == BrowserType.InternetExplorer)
            {
                // For IE, global mouse hooks drive highlighting and the final click. Resetting
                // mOldRect makes the first frame under the pointer differ from the stored
                // rectangle.
                HookManager.MouseDown += HookManager_ElementPickerMouseDown_IE;
                HookManager.MouseMove += HookManager_ElementPickerMouseMove_IE;

                mCurrentAdapter.InjectToFreeze();
                mOldRect = default(RECT);
            }
            
            // The selection info window appears for IE and Edge IE mode only; plain Selenium
            // picking shows no preview here.
            if (Adapter is not SeleniumAdapter || Adapter is SeleniumAdapter sa && sa.IsEdgeIEMode) 
                mSelWindow.Show();

            BringBrowserWindowToForeground();
        }

        private void Adapter_BrowserWindowClosed(object sender, EventArgs e)
        {
            EndSelection();
        }

        private void Adapter_BrowserElementSelectionEnded(object sender)
        {
            EndSelection();
        }

        private void EndSelection()
        {
            // Adapter events may arrive off the UI thread, so the window work is queued to the
            // Dispatcher.
            var action = new Action(() => { BringAmToFront();  mSelWindow?.Hide(); }); //do not throw away : this hides mouse selection windows.
            Dispatcher?.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Background);

            if (mCurrentAdapter != null)
            {
                if (mCurrentAdapter is SeleniumAdapter)
                    ((SeleniumAdapter) mCurrentAdapter).BrowserElementSelectionEnded -=
                        Adapter_BrowserElementSelectionEnded;
                mCurrentAdapter.BrowserWindowClosed -= Adapter_BrowserWindowClosed;

                // Polling stops before the result is read. If the browser was closed, the adapter
                // is no longer valid, no result is read, and the fields stay unchanged.
                mSelectionChangingTimer.Stop();

                if (mCurrentAdapter.IsValid)
                    mSelectionChangedTimer.Start();
            }
        }

        private void wsSelector_SelectionStarted(object sender, WindowSelectionStartedEventArgs args)
        {
            // The editor windows are hidden while the user drags the window selector over the
            // screen.
            ToggleAmWindows(false);
        }

        private void wsSelector_SelectionChanged(object sender, WindowSelectionChangedEventArgs args)
        {
            // Only windows whose class the Selenium adapter treats as a browser can be chosen
            // during the drag.
            args.AllowSelection = SeleniumAdapter.IsBrowserWindowClass(args.Window.Class);
        }

        private void wsSelector_SelectionEnded(object sender, WindowSelectionEndedEventArgs args)
        {
            ToggleAmWindows(true);

            // A missing window, a zero handle or a non-browser class shows an error instead of
            // attaching.
            if (args.Window == null || args.Window.Hwnd == IntPtr.Zero || !SeleniumAdapter.IsBrowserWindowClass(args.Window.Class))
            {
                MessageBox.Show(R.ErrorBrowserUnsupported, R.BrowserErrorDialogTitle);
            }
            else
            {
                AttachTo(BrowserSelenium.GetBrowserType(args.Window.Hwnd), args.Window.Hwnd, args.Window.Title, null);
            }
        }

        /// <summary>
        /// Parses the session definition and attaches only to Chromium-based browsers. An empty
        /// ActivityId describes an open session, "attach" an attach activity, and any other id
        /// returns false.
        /// </summary>
        public bool AttachToSession(string sessionDefinition)
        {
            var param = AmPluginComponent.CreateParam(sessionDefinition);

            if (string.IsNullOrEmpty(param.ActivityId))
            {
                var openBinder = new OpenBinder();
                openBinder.Load(param, Editor);

                if (SeleniumAdapter.IsBrowserChromiumBased(openBinder.BrowserType))
                {
                    // A stored window handle is used when present; otherwise the handle is looked
                    // up from browser type and session name, and zero means no browser was found.
                    var windowHandle = !string.IsNullOrEmpty(openBinder.WindowHandle)
                        ? new IntPtr(Convert.ToInt32(openBinder.WindowHandle))
                        : BrowserSelenium.GetBrowserWindowHandle(openBinder.BrowserType, openBinder.SessionName);

                    if (windowHandle == IntPtr.Zero) return false;

                    AttachTo(openBinder.BrowserType, windowHandle, null, null);
                    return true;
                }
            }
            else if (param.ActivityId == "attach")
            {
                var attachBinder = new AttachBinder();
                attachBinder.Load(param, Editor);

                var windowHandle = new IntPtr(Convert.ToInt32(attachBinder.WindowHandle));

                // The attach activity must match by window handle; any other match mode returns
                // false without attaching.
                if (attachBinder.MatchByWindowHandle && SeleniumAdapter.IsBrowserChromiumBased(attachBinder.BrowserType))
                {
                    AttachTo(attachBinder.BrowserType, windowHandle, attachBinder.WindowTitle, attachBinder.Url);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the first top-level window of the handle's process that has a data file at the
        /// path built from DataFilePathFormat, and reads its WebDriver settings. Any failure,
        /// including no such window, makes First throw and yields an empty array.
        /// </summary>
        private string[] GetWebDriverSessionSettingsByWindowHandle(IntPtr hWnd)
        {
            var result = new string[] { };

            try
            {
                Windows.GetWindowThreadProcessId(hWnd, out var processId);

                var rootWindowHandle = BrowserSelenium.GetRootWindowsOfProcess((int)processId).First(handle => File.Exists(string.Format(BrowserSelenium.DataFilePathFormat, handle)));

                result = BrowserSelenium.GetWebDriverSessionSettings(rootWindowHandle);
            }
            catch (Exception)
            {

            }

            return result;
        }

        private void AttachTo(BrowserType browserType, IntPtr windowHandle, string title, string url)
        {
            BrowserAdapter adapter = null;
            try
            {
                try
                {
                    adapter = SeleniumAdapter.Create(browserType);

                    if (adapter.IsAttachable())
                    {
                        var webDriverSessionSettings = GetWebDriverSessionSettingsByWindowHandle(windowHandle);

                        // Set before ResetAdapter runs, because ResetAdapter copies this checkbox
                        // into an Edge adapter's IE mode.
                        cbIEMode.IsChecked = webDriverSessionSettings.Contains("ieMode");

                        // Attaching again to the window already in use, when it has a single tab,
                        // keeps the current adapter and disposes the new one. The panel is made
                        // ready only once the current selection has ended.
                        if (mCurrentAdapter != null)
                        {
                            // Collects processes of this browser whose main window is the target
                            // handle, to detect a repeat attach to the window already in use.
                            var setAppHandles = 
                                Process.GetProcessesByName(BrowserAdapter.BrowserProcessNames[browserType])
                                    .Where(p => p.MainWindowHandle.ToInt32() != 0 && p.MainWindowHandle.ToInt32() == windowHandle.ToInt32())
                                    .Select(x => x.MainWindowHandle).ToList();

                            if (setAppHandles.Count == 1 && setAppHandles[0].ToInt32() == mCurrentAdapter.WindowHandle.ToInt32()
                                && ((SeleniumAdapter) mCurrentAdapter).TabCount == 1)
                            {
                                var seleniumAdapter = mCurrentAdapter as SeleniumAdapter;

                                adapter.Dispose();
                                if (seleniumAdapter is { SelectionEnded: true, TabCount: 1 })
                                {
                                    SetToReady();
                                }

                                return;
                            }
                        }

                        // ResetAdapter disposes the previous adapter only if this panel launched
                        // it.
                        ResetAdapter(adapter);

                        if (string.IsNullOrEmpty(title))
                            title = Windows.GetWindowTextW(windowHandle);

                        mCurrentAdapter.AttachTo(windowHandle, title, url);

                        // Marks the session as attached, so Dispose later leaves this browser
                        // open.
                        SetToReady();
                    }
                    else
                    {
                        adapter.Dispose();
                        MessageBox.Show(R.ErrorBrowserUnsupported, R.BrowserErrorDialogTitle);
                    }
                }
                catch (ActivityException ex)
                {
                    // The new adapter is disposed on every failure; an ActivityException shows its
                    // own message, anything else a generic creation error.
                    adapter?.Dispose();
                    MessageBox.Show(ex.Message, R.BrowserErrorDialogTitle);
                }
                catch
                {
                    adapter?.Dispose();
                    MessageBox.Show(R.ErrorBrowserAutoObjectCreateFailed, R.BrowserErrorDialogTitle);
                }
            }
            finally
            {
                BringAmToFront(); // The AM window should be in foreground after an attach is completed or has failed.
            }
        }

        /// <summary>
        /// Clears the URL, deselects the browser and disables picking until a new session is ready.
        /// </summary>
        public void SetToDefault()
        {
            cmbUrl.Text = string.Empty;
            cmbBrowser.SelectedValue = BrowserType.None;
            spDragRegion.IsEnabled = false;
        }

        public void SetToReady()
        {
            // Shows the adapter's current URL and browser type, and marks the session as attached,
            // which Dispose uses to keep the browser open.
            cmbUrl.SelectedText = mCurrentAdapter.CurrentUrl;
            cmbBrowser.SelectedValue = mCurrentAdapter.BrowserType;
            mIsAttachedSession = true;
            spDragRegion.IsEnabled = true;
        }

        private void HookManager_ElementPickerMouseDown_IE(object sender, MouseEventArgs e)
        {
            // The click ends IE picking: polling stops and both global hooks are removed so later
            // clicks go through normally.
            mSelectionChangingTimer.Stop();

            HookManager.MouseMove -= HookManager_ElementPickerMouseMove_IE;
            HookManager.MouseDown -= HookManager_ElementPickerMouseDown_IE;

            var parentWindow = GetParentHWnd();
            // Places the browser window just behind the editor window without moving, resizing or
            // activating it, then gives the editor focus before the result is read by the changed
            // timer.
            Windows.SetWindowPos(mCurrentAdapter.WindowHandle, parentWindow, 0, 0, 0, 0, SWP.SWP_NOMOVE | SWP.SWP_NOSIZE | SWP.SWP_NOACTIVATE);
            Windows.SetForegroundWindow(parentWindow);

            mSelectionChangedTimer.Start();
        }

        private void HookManager_ElementPickerMouseMove_IE(object sender, MouseEventArgs e)
        {
            if (mCurrentAdapter != null)
            {
                var pt = new POINT(e.X, e.Y);
                // Only pointers over a window whose root ancestor is the adapter's browser window
                // are tracked. The walk goes up parent by parent and highlights the first document
                // frame found, or the root window if none is found.
                var wFromPt = Windows.WindowFromPoint(pt);

                var root = Windows.GetAncestor(wFromPt, GA.ROOT);
                var bestFound = IntPtr.Zero;

                RECT rect = default;

                if (root != IntPtr.Zero && root == mCurrentAdapter.WindowHandle)
                {
                    bestFound = root;
                    while (wFromPt != root)
                    {
                        wFromPt = Windows.GetAncestor(wFromPt, GA.PARENT);
                        if (mCurrentAdapter.IsDocumentFrame(wFromPt))
                        {
                            bestFound = wFromPt;
                            break;
                        }
                    }

                    if (bestFound != IntPtr.Zero)
                    {
                        Windows.GetWindowRect(bestFound, ref rect);

                        // The highlight is redrawn only when it is hidden or the frame rectangle
                        // differs from the last one drawn.
                        if (!mHr.IsVisible || !rect.Equals(mOldRect))
                        {
                            mHr.IsVisible = false;
                            mHr.Location = rect;
                            mHr.IsVisible = true;
                            mOldRect = rect;
                        }

                        // The screen point is converted to the frame's client coordinates; only on
                        // success is it stored and a one-shot poll of the element there started.
                        if (Windows.ScreenToClient(bestFound, ref pt) != 0)
                        {
                            mLastMousePos = new POINT(pt.X, pt.Y);
                            mSelectionChangingTimer.Start();

                        }

                        return;
                    }

                }
            }

            // Outside the browser the preview is cleared and the highlight hidden.
            mSelWindow.SetSelection(null);
            mHr.IsVisible = false;
            mInBrowser = false;
        }

        private IntPtr GetParentHWnd()
        {
            // Walks the logical tree up to the hosting Window; zero is returned when the control
            // is not inside one.
            DependencyObject obj = Parent;
            while (obj != null && !(obj is Window))
                obj = LogicalTreeHelper.GetParent(obj);

            if (obj is Window w)
            {
                var windowHelper = new System.Windows.Interop.WindowInteropHelper(w);
                return windowHelper.Handle;
            }
            else
            {
                return IntPtr.Zero;
            }
        }

        private void ToggleAmWindows(bool show)
        {
            var hWnd = GetParentHWnd();
            var amHandle = ParentHandle;

            // ParentHandle is minimized or restored while the control's own window is hidden or
            // shown; focus returns to that window only when showing.
            Windows.ShowWindow(amHandle, show ? SW.RESTORE : SW.MINIMIZE);
            Windows.ShowWindow(hWnd, show ? SW.SHOW : SW.HIDE);

            if (show)
                Windows.SetForegroundWindow(hWnd);
        }

        private void SendAmToBack()
        {
            Windows.SetForegroundWindow(mCurrentAdapter.WindowHandle);
        }

        private void BringBrowserWindowToForeground()
        {
            Windows.SetForegroundWindow(mCurrentAdapter.WindowHandle);
        }
        private void BringAmToFront()
        {
            var hWnd = GetParentHWnd();
            Windows.SetForegroundWindow(hWnd);
        }

        private void btnLaunch_Click(object sender, RoutedEventArgs e)
        {
            string url;
            // The URL box uses its own validation; a blank URL stops the launch before anything
            // else happens.
            if (!ValidateControl(cmbUrl, !string.IsNullOrWhiteSpace(url = cmbUrl.Text), R.ErrorInvalidUrl, true)) return;

            if (!BrowserAdapter.IsBrowserInstalled((BrowserType)cmbBrowser.SelectedValue))
            {
                MessageBox.Show(R.ErrorBrowserNotFound, R.BrowserErrorDialogTitle);
                return;
            }

            // Picking stays disabled until the adapter's DocumentLoaded event reaches
            // BrowserReady.
            spDragRegion.IsEnabled = false;
            mSelWindow?.Hide();
            try
            {
                ResetAdapter((BrowserType)cmbBrowser.SelectedValue);

                // Extension URLs are separated by '|', so "a|b" gives two entries; the list
                // ValidateExtensions returns is passed to Open, or null when none was built.
                var urlPerExtension = txtExtensions.Text?.Split('|') ?? [];
                List<string> nonExtensionUrls = null;

                if (urlPerExtension.Length > 0)
                    nonExtensionUrls = SeleniumAdapter.ValidateExtensions(urlPerExtension, null);

                mCurrentAdapter.Open(null, null, nonExtensionUrls?.ToArray());
                mCurrentAdapter.NavigateTo(url);
                // A launched browser is owned by this panel, so Dispose and the next ResetAdapter
                // will dispose its adapter.
                mIsAttachedSession = false;
            }
            catch (BelveNexException ex)
            {
                MessageBox.Show(ex.Message, R.BrowserErrorDialogTitle);
                // On failure the half-created adapter is disposed and cleared, so the picker sees
                // no adapter.
                mCurrentAdapter?.Dispose();
                mCurrentAdapter = null;
            }
            catch (Exception)
            {
                MessageBox.Show(R.ErrorAdapterCreateFailed, R.BrowserErrorDialogTitle);
                mCurrentAdapter?.Dispose();
                mCurrentAdapter = null;
            }
        }

        private void mAdapter_DocumentLoaded(object sender)
        {
            var action = new Action<BrowserAdapter, bool>(BrowserReady);
            // DocumentLoaded may be raised off the UI thread, so BrowserReady is queued to the
            // Dispatcher.
            Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Background, sender, true);
        }

        private void cbFindByAttr_Toggled(object sender, RoutedEventArgs e)
        {
            ToggleDataGrid();
        }

        private void UpdateSelectionResults(LocatedElement control)
        {
            // Modes that need a specific element kind return early on a mismatch, leaving every
            // field as it was. DataTable takes only table, MenuItem only select, and ListItem div,
            // nav or ul; other modes accept any element.
            switch (SelectionModeSelenium)
            {
                case SelectionMode.DataTable:
                    if (string.Equals(control.Tag, "table", StringComparison.OrdinalIgnoreCase))
                        break;
                    return;
                case SelectionMode.HTMLForm:
                    if (string.Equals(control.Tag, "input", StringComparison.OrdinalIgnoreCase)
                        && (!string.Equals(control.Tag, "input", StringComparison.OrdinalIgnoreCase) || control.GetAttribute("type") == "checkbox"))
                        break;
                    return;
                case SelectionMode.MenuItem:
                    if (control.Tag.Equals("select", StringComparison.OrdinalIgnoreCase))
                        break;
                    return;
                case SelectionMode.ListItem:
                    if (control.Tag.Equals("div", StringComparison.OrdinalIgnoreCase)
                        || control.Tag.Equals("nav", StringComparison.OrdinalIgnoreCase)
                        || control.Tag.Equals("ul", StringComparison.OrdinalIgnoreCase))
                        break;
                    return;
            }

            txtPath.Text = control.Path;
            // The id criterion is ticked only when the element has an id.
            var idChecked = !string.IsNullOrEmpty(control.Id);
            cbFindById.IsChecked = idChecked;
            txtFindById.Text = idChecked ? control.Id : string.Empty;
            txtFindByType.Text = control.Tag;

            Binder.Attributes.Clear();

            var nameAttr = control.GetAttribute("name");
            // Name is ticked only when there is no id. idChecked then becomes true, so the
            // attribute and type criteria below stay off whenever an id or a name exists.
            if (!string.IsNullOrWhiteSpace(nameAttr))
            {
                cbFindByName.IsChecked = !idChecked;
                txtFindByName.Text = nameAttr;
                idChecked = true;
            }
            else
            {
                cbFindByName.IsChecked = false;
                txtFindByName.Text = string.Empty;
            }

            cbFindByAttr.IsChecked = false;
            ToggleDataGrid();

            // Each common attribute present on the element becomes a grid row. The attribute
            // criterion is ticked only when neither id nor name was found; for example, an element
            // with id "a" and a class value gets a row but no tick.
            foreach (var attr in HtmlAttribute.SeleniumCommonAttributes)
            {
                nameAttr = control.GetAttribute(attr);
                if (string.IsNullOrWhiteSpace(nameAttr)) continue;

                if (cbFindByAttr.IsChecked != true)
                    cbFindByAttr.IsChecked = !idChecked;

                Binder.Attributes.Add(new HtmlAttribute { Name = attr, Value = nameAttr });
            }

            cbFindByType.IsChecked = !idChecked;
            cbFindByContents.IsChecked = false;
            // The text content is filled in but never ticked, so it is offered without narrowing
            // the search.
            txtFindByContents.Text = control.TextContent;

            // Listeners are told about the pick after the criteria are filled but before the
            // occurrence fields are set.
            HtmlControlPicked?.Invoke(this, control);

            cbOccur.IsChecked = false;
            txtOccur.Text = string.Empty;
            
            // IE and Edge IE mode count matches by running the current criteria through the
            // adapter and locating the picked element among them.
            if (Adapter is not SeleniumAdapter adapter || adapter.IsEdgeIEMode)
            {
                // IE Mode
                var matches = UpdateMatchInformation();
                if (matches?.Length > 0)
                {
                    var matchIndex = Array.FindIndex(matches, x => x.Equals(control.Element));
                    // Occurrence is ticked only when the element is among several matches, and the
                    // index is made 1-based: found at index 2 of 4 gives "3".
                    cbOccur.IsChecked = (matchIndex >= 0 && matches.Length != 1);
                    if (cbOccur.IsChecked == true) txtOccur.Text = (matchIndex + 1).ToString();
                }
            }
            else
            {
                // default
                lblMatches.Text = string.Format(R.ElementsCurrentlyMatching, control.Matches);
                if (control.Matches > 0)
                {
                    // Selenium supplies the count and position itself; MathcNo is written
                    // unchanged, so 3 matches with MathcNo 2 give "2".
                    cbOccur.IsChecked = (control.MathcNo >= 0 && control.Matches != 1);
                    if (cbOccur.IsChecked == true) txtOccur.Text = control.MathcNo.ToString();
                }
            }
        }

        private IHtmlElement[] UpdateMatchInformation()
        {
            // Only ticked criteria are passed; unticked ones are null, while the path is always
            // passed.
            var path = txtPath.Text;
            string id = null;
            if (cbFindById.IsChecked == true) id = txtFindById.Text;
            string name = null;
            if (cbFindByName.IsChecked == true) name = txtFindByName.Text;
            string type = null;
            if (cbFindByType.IsChecked == true) type = txtFindByType.Text;
            string contains = null;
            if (cbFindByContents.IsChecked == true) contains = txtFindByContents.Text;
            IEnumerable<HtmlAttribute> attrs = null;
            if (cbFindByAttr.IsChecked == true) attrs = Binder.Attributes;
            IHtmlElement[] matches = null;

            // An invalid or missing adapter disables picking and returns null, leaving the match
            // label unchanged.
            if (mCurrentAdapter == null || !mCurrentAdapter.IsValid)
            {
                spDragRegion.IsEnabled = false;
                return null;
            }

            matches = mCurrentAdapter.FindElements(path, id, name, type, attrs, contains);
            lblMatches.Text = string.Format(R.ElementsCurrentlyMatching, matches.Length);
            return matches;
        }

        private void ToggleDataGrid()
        {
            // The grid is editable only while the attribute criterion is ticked.
            dgAttrs.IsEnabled = cbFindByAttr.IsChecked == true;
        }
        #endregion

        #region IDispose Logic
        /// <summary>
        /// Releases hooks and timers, also when the browser has been closed. A launched browser is
        /// closed. An attached one is kept, and while it is valid, for Selenium only its injected
        /// script is removed.
        /// </summary>
        public void Dispose()
        {
            // Closing the info window may fail if it is already closed; that is ignored so the
            // rest of the cleanup still runs.
            if (mSelWindow != null)
            {
                try
                {
                    mSelWindow.Close();
                }
                catch
                {
                    // ignored
                }
            }

            if (mCurrentAdapter != null)
            {
                mCurrentAdapter.DocumentLoaded -= mAdapter_DocumentLoaded;
                if (mCurrentAdapter.BrowserType == BrowserType.InternetExplorer)
                {
                    HookManager.MouseMove -= HookManager_ElementPickerMouseMove_IE;
                    HookManager.MouseDown -= HookManager_ElementPickerMouseDown_IE;
                }

                // Handlers are removed before disposal so an elapsing timer cannot call back into
                // a disposed control.
                mSelectionChangingTimer.Elapsed -= mSelectionChangingTimer_Elapsed;
                mSelectionChangingTimer.Dispose();
                mSelectionChangedTimer.Elapsed -= mSelectionChangedTimer_Elapsed;
                mSelectionChangedTimer.Dispose();

                if (!mIsAttachedSession)
                {
                    mCurrentAdapter?.Dispose();
                    mCurrentAdapter = null;
                }
                else if(mCurrentAdapter.IsValid && mCurrentAdapter.BrowserType != BrowserType.InternetExplorer)
                {
                    (mCurrentAdapter as SeleniumAdapter)?.RemoveJs();
                }
            }
        }
        #endregion

        #region New Session Methods

        private void ResetAdapter(BrowserType type)
        {
            ResetAdapter(SeleniumAdapter.Create(type));
        }

        /// <summary>
        /// A null adapter changes nothing. Edge takes the IE mode checkbox only when it is not
        /// indeterminate. The old adapter is disposed only if this panel launched it. Each call
        /// disposes the old timers and builds new ones.
        /// </summary>
        private void ResetAdapter(BrowserAdapter adapter)
        {
            if (adapter == null)
                return;

            // A null IsChecked means the checkbox is indeterminate, so Edge keeps its own IE mode
            // setting.
            if (adapter is EdgeAdapterSelenium edgeAdapter && cbIEMode.IsChecked != null) 
                edgeAdapter.IeModeEnabled = cbIEMode.IsChecked.Value;

            if (mCurrentAdapter != null)
            {
                // Only the current adapter's document loads re-enable picking, so the old one is
                // unsubscribed.
                mCurrentAdapter.DocumentLoaded -= mAdapter_DocumentLoaded;
                if (!mIsAttachedSession)
                    mCurrentAdapter.Dispose();
            }

            mCurrentAdapter = adapter;
            spDragRegion.IsEnabled = false;
            mSelectionChangingTimer?.Dispose();
            mSelectionChangedTimer?.Dispose();
            // IE polls once per mouse move after 10 ms (AutoReset off); other adapters repeat
            // every 5 ms while the changing timer runs.
            var interval = mCurrentAdapter.BrowserType == BrowserType.InternetExplorer ? 10 : 5;

            mSelectionChangingTimer = new System.Timers.Timer(interval) { AutoReset = mCurrentAdapter.BrowserType != BrowserType.InternetExplorer };
            mSelectionChangingTimer.Elapsed += mSelectionChangingTimer_Elapsed;
            // The changed timer always fires once, 10 ms after being started, to read the final
            // selection.
            mSelectionChangedTimer = new System.Timers.Timer(10) { AutoReset = false };
            mSelectionChangedTimer.Elapsed += mSelectionChangedTimer_Elapsed;

            mCurrentAdapter.DocumentLoaded += mAdapter_DocumentLoaded;
        }
        #endregion

        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
            ActivityPropertyPane pane = null;
            // Walks the visual tree up to the enclosing ActivityPropertyPane; without one the
            // button does nothing.
            for (DependencyObject element = this; element != null && (pane = element as ActivityPropertyPane) == null; element = VisualTreeHelper.GetParent(element))
            {
            }
            if (pane != null)
            {
                // Match counting runs only when every ticked criterion passes validation.
                if (!Validate(pane)) return;
                UpdateMatchInformation();
            }
        }
        
        private void TextBox_ButtonClick(object sender, RoutedEventArgs e)
        {
            Editor.LaunchExpressionBuilder(sender);
        }

        private ActivityPropertyPane Editor
        {
            get
            {
                // Only a found pane is cached; a null result is searched for again on the next
                // read.
                if (mContainer != null) return mContainer;
                DependencyObject obj = Parent;
                while (obj != null && !(obj is ActivityPropertyPane))
                    obj = LogicalTreeHelper.GetParent(obj);
                return mContainer = obj as ActivityPropertyPane;
            }
        }

        private void IEModeKnownLimitationHyperLink_OnClick(object sender, RoutedEventArgs e)
        {
            // Opens the help topic named by the activity's metadata, and marks the click handled
            // so it is not routed further.
            HelpManager.OpenTopic(ActivityInfo.GetMetadata().HelpId);
            e.Handled = true;
        }

    }
}
