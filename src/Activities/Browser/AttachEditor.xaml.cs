/*
 * Edits an attach-to-browser activity. The activity settings are the browser type, an optional
 * session name, and up to three criteria (window handle, window title, URL) for finding the
 * browser window. Values move from the AttachBinder in DataContext into the controls when the
 * activity changes, are checked when it validates, and are written back when it is changing. A
 * window selector lets the user pick a live window instead of typing the criteria. While the
 * selector runs, the main window is minimized and the editor's own window is hidden; when it ends,
 * an adapter created for the picked window fills in the browser type, URL and title.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using BelveNex.Plugins.Dissection.Binders.Browser;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using N = BelveNex.Plugins.Dissection.UI.Activities.Browser;
using UI = BelveNex.Utilities.UI;
using W = BelveNex.Utilities.WinApi;
using WNE = BelveNex.Utilities.WinApi.Enum;
using R = BelveNex.Resources.Plugins.Web.R;

namespace BelveNex.Plugins.Dissection.UI.Activities.Browser
{
    [ActivityPresentation(Presents = typeof(Dissection.Activities.Browser.AttachActivity), AutowireBinder = true)]
    public partial class AttachEditor : ActivityPropertyPane
    {
        public AttachEditor()
        {
            this.InitializeComponent();

            // Only browsers for which SupportsAutomation is true are offered, so a stored browser
            // type without automation support has no matching entry in the combo box.
            BrowserList = new ObservableCollection<KeyValuePair<BrowserType, string>>();
            foreach (BrowserType browser in Shelob.Adapters.BrowserAdapter.SupportedBrowsers)
                if (Shelob.Adapters.BrowserAdapter.SupportsAutomation(browser))
                    BrowserList.Add(
                        new KeyValuePair<BrowserType, String>(browser, Shelob.Adapters.BrowserAdapter.GetName(browser))
                    );

            // The three handlers form a cycle: ActivityChanged copies binder values into the
            // controls, ActivityValidating checks them, and ActivityChanging copies them back to
            // the binder.
            ActivityChanged += new ActivityChangedEventHandler(AttachEditor_ActivityChanged);
            ActivityChanging += new ActivityChangingEventHandler(AttachEditor_ActivityChanging);
            ActivityValidating += new ActivityValidateEventHandler(AttachEditor_ActivityValidating);
        }

        public ObservableCollection<KeyValuePair<BrowserType, String>> BrowserList
        {
            get;
            private set;
        }
        
        void AttachEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // IsValid starts false so that every early return reports failure; it becomes true
            // only after all checks pass.
            args.IsValid = false;
            // The session name is required only while its text box is enabled.
            if (txtSessionName.IsEnabled && !Validate(txtSessionName, !string.IsNullOrWhiteSpace(txtSessionName.Text), R.ErrorMissingSessionName))
                return;

            // At least one criterion must be both checked and non-blank. If none is, the title
            // criterion is checked and its text box receives the error.
            if (!(cbMatchWinHndl.IsChecked == true && !string.IsNullOrWhiteSpace(txtMatchWinHndl.Text)) &&
                !(cbMatchWinTitle.IsChecked == true && !string.IsNullOrWhiteSpace(txtMatchWinTitle.Text)) &&
                !(cbMatchUrl.IsChecked == true && !string.IsNullOrWhiteSpace(txtMatchUrl.Text)))
            {
                cbMatchWinTitle.IsChecked = true;
                Validate(txtMatchWinTitle, false, R.ErrorAtLeastOneAttachCriterium);
                return;
            }

            // Each checked criterion must also have text. For example, a filled URL with the title
            // checked but blank passes the previous test and fails here on the title box.
            if (!Validate(txtMatchWinHndl, cbMatchWinHndl.IsChecked != true || !string.IsNullOrWhiteSpace(txtMatchWinHndl.Text), R.ErrorInvalidMatchCondition)) return;
            if (!Validate(txtMatchWinTitle, cbMatchWinTitle.IsChecked != true || !string.IsNullOrWhiteSpace(txtMatchWinTitle.Text), R.ErrorInvalidMatchCondition)) return;
            if (!Validate(txtMatchUrl, cbMatchUrl.IsChecked != true || !string.IsNullOrWhiteSpace(txtMatchUrl.Text), R.ErrorInvalidMatchCondition)) return;

            args.IsValid = true;
        }

        void AttachEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            // The cast throws if DataContext holds anything other than an AttachBinder.
            AttachBinder binder = (AttachBinder)this.DataContext;

            // A null selection leaves the binder's existing BrowserType unchanged.
            if (cmbBrowser.SelectedValue != null)
            {
                binder.BrowserType = (BrowserType)cmbBrowser.SelectedValue;
            }
            binder.SessionName = txtSessionName.Text;

            binder.MatchByWindowHandle = cbMatchWinHndl.IsChecked == true;
            // Text of an unchecked criterion is not copied, so the binder keeps whatever value it
            // already had for it.
            if (binder.MatchByWindowHandle) binder.WindowHandle = txtMatchWinHndl.Text;

            binder.MatchByWindowTitle = cbMatchWinTitle.IsChecked == true;
            if (binder.MatchByWindowTitle) binder.WindowTitle = txtMatchWinTitle.Text;

            binder.MatchByUrl = cbMatchUrl.IsChecked == true;
            if (binder.MatchByUrl) binder.Url = txtMatchUrl.Text;
        }

        void AttachEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            AttachBinder binder = (AttachBinder)this.DataContext;
            
            cmbBrowser.SelectedValue = binder.BrowserType;
            // A stored browser without automation support is still selected, but it is flagged on
            // cmbBrowserValidationTbx because it has no entry in BrowserList.
            if (!Shelob.Adapters.BrowserAdapter.SupportsAutomation(binder.BrowserType))
            {
                Validate(cmbBrowserValidationTbx, false, R.BrowserInvalidAttachActivity);
            }

            txtSessionName.Text = binder.SessionName;
            cbMatchWinTitle.IsChecked = binder.MatchByWindowTitle;
            // Text boxes are filled only for enabled criteria; the others keep their current text.
            if (binder.MatchByWindowTitle == true) 
                txtMatchWinTitle.Text = binder.WindowTitle;

            cbMatchWinHndl.IsChecked = binder.MatchByWindowHandle;
            if (binder.MatchByWindowHandle == true) 
                txtMatchWinHndl.Text = binder.WindowHandle;

            cbMatchUrl.IsChecked = binder.MatchByUrl;
            if (binder.MatchByUrl == true) 
                txtMatchUrl.Text = binder.Url;

            Autoexpand();
        }

        private void Autoexpand()
        {
            expMain.IsExpanded = true;
        }

        private void wsSelector_SelectionChanged(object sender,
            BelveNex.Accessibility.UI.WindowSelectionChangedEventArgs args)
        {
            // Only allow selection of browser windows
            args.AllowSelection = Shelob.Adapters.BrowserAdapter.IsBrowserWindow(args.Window.Class);
        }

        private void wsSelector_SelectionEnded(object sender,
            BelveNex.Accessibility.UI.WindowSelectionEndedEventArgs args)
        {
            // The windows hidden at selection start are restored first, so they come back even
            // when no window was picked or adapter creation fails.
            ToggleAmWindows(true);

            // A selection without a window or a title changes none of the fields.
            if (args.Window != null && args.Window.Title != null)
            {
                BrowserAdapter adapter = null;
                try
                {
                    // If creation throws, either catch shows a message box and adapter stays null,
                    // which leads to the else branch below.
                    adapter = BrowserAdapter.Create(args.Window.Hwnd);
                }
                catch (BelveNexException ae)
                {
                    string msg = ae.Message;
                    // This one error code gets a dedicated resource message in place of the
                    // exception text.
                    if (ae.Code == 32058)
                        msg = R.ErrorJSshNotRunning;

                    MessageBox.Show(msg, R.BrowserErrorDialogTitle);
                }
                catch (Exception)
                {
                    MessageBox.Show(R.ErrorAdapterCreateFailed, R.BrowserErrorDialogTitle);
                }

                // With an adapter, the URL criterion is switched on and filled from the current
                // URL; without one it is cleared and switched off.
                if (adapter != null)
                {
                    cmbBrowser.SelectedValue = adapter.BrowserType;
                    cbMatchUrl.IsChecked = true;
                    // Percent signs are doubled, so "50%off" becomes "50%%off"; a null URL becomes
                    // empty.
                    txtMatchUrl.Text = (adapter.CurrentUrl ?? string.Empty).Replace("%", "%%");
                }
                else
                {
                    cbMatchUrl.IsChecked = false;
                    txtMatchUrl.Text = string.Empty;
                }

                // The title criterion is checked only when the URL criterion is not, so exactly
                // one of the two ends up checked; the title text is filled in either way.
                cbMatchWinTitle.IsChecked = (cbMatchUrl.IsChecked != true);
                txtMatchWinTitle.Text = (args.Window.Title ?? string.Empty).Replace("%", "%%");
            }
        }

        private void wsSelector_SelectionStarted(object sender,
            BelveNex.Accessibility.UI.WindowSelectionStartedEventArgs args)
        {
            // Minimizes the main window and hides the editor's window for the duration of the
            // selection; SelectionEnded reverses this.
            ToggleAmWindows(false);
        }

        private void ToggleAmWindows(bool show)
        {
            // With show true the main window is restored, the editor window is shown and brought
            // to the foreground; with show false the main window is minimized and the editor
            // window hidden.
            IntPtr selfHandle = GetParentHWnd();

            IntPtr amHandle = Action.Presentation.MainWindowHandle;
            W.Windows.ShowWindow(amHandle, show ? WNE.SW.SW_RESTORE : WNE.SW.SW_MINIMIZE);
            W.Windows.ShowWindow(selfHandle, show ? WNE.SW.SW_SHOW : WNE.SW.SW_HIDE);
            
            if (show)
                W.Windows.SetForegroundWindow(selfHandle);
        }

        /// <summary>
        /// Walks the logical tree upward from Parent to the first WPF Window and returns its native
        /// handle, or IntPtr.Zero when no Window ancestor exists.
        /// </summary>
        private IntPtr GetParentHWnd()
        {
            DependencyObject parent = this.Parent;
            while (parent != null)
            {
                if (parent is System.Windows.Window)
                    break;
                parent = System.Windows.LogicalTreeHelper.GetParent(parent);
            };

            System.Windows.Window parentWindow = parent as System.Windows.Window;
            if (parentWindow != null)
            {
                WindowInteropHelper helper = new WindowInteropHelper(parentWindow);
                return helper.Handle;
            }
            else return IntPtr.Zero;
        }
    }
}
