/*
 * Edits an attach activity that links a named session to a running browser window, matched by any
 * mix of window handle, window title and URL. The ActivityChanged handler copies the AttachBinder
 * held in DataContext into the controls, the ActivityChanging handler copies the controls back
 * into it, and the ActivityValidating handler checks them. A window picker fills the same controls
 * from a live window. When picking starts it minimizes the main window and hides the pane's
 * window, and while hovering it accepts only browser window classes. When picking ends it restores
 * both windows and probes the chosen window through a Selenium adapter.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Controls;
using BelveNex.Plugins.Dissection.Activities.BrowserSelenium;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Accessibility.UI;
using BelveNex.Plugins.Dissection.Shelob.Adapters.Selenium;
using BelveNex.Plugins.Dissection.Shelob.Adapters;
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;
using System;
using R = BelveNex.Resources.Plugins.Web.R;
using System.Windows;
using WApi = BelveNex.Utilities.WinApi;
using WinApiEnum = BelveNex.Utilities.WinApi.Enum;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
  /// <summary>
  /// Interaction logic for AttachEditor.xaml
  /// </summary>
  [ActivityPresentation(Presents = typeof(AttachActivity), AutowireBinder = true)]
  public partial class AttachEditor : ActivityPropertyPane
  {
    /// <summary>
    /// Holds only browsers that are listed in SeleniumSupportedBrowsers and also pass
    /// SupportsAutomationSelenium, each paired with its display label.
    /// </summary>
    public ObservableCollection<KeyValuePair<BrowserType, string>> BrowserList { get; private set; }

    public AttachEditor()
    {
      InitializeComponent();
      BrowserList = new ObservableCollection<KeyValuePair<BrowserType, string>>();
      foreach (BrowserType bt in SeleniumAdapter.SeleniumSupportedBrowsers)
        if (SeleniumAdapter.SupportsAutomationSelenium(bt))
          BrowserList.Add(new KeyValuePair<BrowserType, string>(bt, bt.GetLabel()));

      ActivityChanged += new ActivityChangedEventHandler(CreateSession_ActivityChanged);
      ActivityChanging += new ActivityChangingEventHandler(CreateSession_ActivityChanging);
      ActivityValidating += new ActivityValidateEventHandler(CreateSession_ActivityValidating);
    }

    void CreateSession_ActivityValidating(object sender, ActivityValidateEventArgs args)
    {
      // Starts as invalid so every early return below reports failure; only reaching the end marks
      // the activity valid.
      args.IsValid = false;

      // The session name is required only while its box is enabled; checking stops at the first
      // call that Validate reports as failed.
      if (this.txtSessionName.IsEnabled && !Validate(this.txtSessionName, !string.IsNullOrWhiteSpace(this.txtSessionName.Text), R.ErrorMissingSessionName))
        return;

      // A match criterion fails only when its box is checked but its text is blank; an unchecked
      // box always passes.
      if (!Validate(this.txtMatchWinHndl, this.cbMatchWinHndl.IsChecked != true || string.IsNullOrWhiteSpace(this.txtMatchWinHndl.Text) == false, R.ErrorInvalidMatchCondition))
        return;
      if (!Validate(this.txtMatchWinTitle, this.cbMatchWinTitle.IsChecked != true || string.IsNullOrWhiteSpace(this.txtMatchWinTitle.Text) == false, R.ErrorInvalidMatchCondition))
        return;
      if (!Validate(this.txtMatchUrl, this.cbMatchUrl.IsChecked != true || string.IsNullOrWhiteSpace(this.txtMatchUrl.Text) == false, R.ErrorInvalidMatchCondition))
        return;

      // By this point every checked criterion has text, so this block runs only when none of the
      // three is checked. For example, with all three unchecked, the title box is ticked and
      // flagged with the at-least-one-criterion error, and the activity stays invalid.
      if (this.cbMatchWinHndl.IsChecked != true || string.IsNullOrWhiteSpace(this.txtMatchWinHndl.Text))
      {
        if (this.cbMatchWinTitle.IsChecked != true || string.IsNullOrWhiteSpace(this.txtMatchWinTitle.Text))
        {
          if (this.cbMatchUrl.IsChecked != true || string.IsNullOrWhiteSpace(this.txtMatchUrl.Text))
          {
            cbMatchWinTitle.IsChecked = true;
            Validate(this.txtMatchWinTitle, false, R.ErrorAtLeastOneAttachCriterium);
            return;
          }
        }
      }

      args.IsValid = true;
    }

    void CreateSession_ActivityChanging(object sender, ActivityChangingEventArgs args)
    {
      // Assumes DataContext holds an AttachBinder; any other non-null value makes this cast throw
      // InvalidCastException.
      AttachBinder binder = (AttachBinder)DataContext;
      // With no browser selected, the binder keeps its previous BrowserType.
      if (this.cmbBrowser.SelectedValue != null)
      {
        binder.BrowserType = (BrowserType)this.cmbBrowser.SelectedValue;
      }
      binder.SessionName = this.txtSessionName.Text;
      // Assigns the flag and tests it in one step; when a box is unchecked, the matching text on
      // the binder is left as it was.
      if (binder.MatchByWindowHandle = (this.cbMatchWinHndl.IsChecked == true)) 
        binder.WindowHandle = this.txtMatchWinHndl.Text;
      if (binder.MatchByWindowTitle = (this.cbMatchWinTitle.IsChecked == true)) 
        binder.WindowTitle = this.txtMatchWinTitle.Text;
      if (binder.MatchByUrl = (this.cbMatchUrl.IsChecked == true))
        binder.Url = this.txtMatchUrl.Text;
    }

    void CreateSession_ActivityChanged(object sender, ActivityChangedEventArgs args)
    {
      var binder = (AttachBinder)this.DataContext;
      this.cmbBrowser.SelectedValue = binder.BrowserType;
      // The stored browser is still set on the combo box, and when Selenium cannot automate it an
      // error is shown on cmbBrowserValidationTbx.
      if (!SeleniumAdapter.SupportsAutomationSelenium(binder.BrowserType))
      {
        Validate(this.cmbBrowserValidationTbx, false, R.BrowserInvalidAttachActivity);
      }
      this.txtSessionName.Text = binder.SessionName;
      this.cbMatchWinTitle.IsChecked = binder.MatchByWindowTitle;
      // Text boxes are overwritten only for criteria that are on, so an unchecked criterion keeps
      // whatever its box already held.
      if (binder.MatchByWindowTitle == true) this.txtMatchWinTitle.Text = binder.WindowTitle;
      this.cbMatchWinHndl.IsChecked = binder.MatchByWindowHandle;
      if (binder.MatchByWindowHandle == true) this.txtMatchWinHndl.Text = binder.WindowHandle;
      this.cbMatchUrl.IsChecked = binder.MatchByUrl;
      if (binder.MatchByUrl == true) this.txtMatchUrl.Text = binder.Url;

      this.expMain.IsExpanded = true;
    }

    private void wsSelector_SelectionChanged(object sender, WindowSelectionChangedEventArgs args)
    {
      // Only windows whose class is a browser window class can be picked.
      args.AllowSelection = SeleniumAdapter.IsBrowserWindowClass(args.Window.Class);
    }

    private void wsSelector_SelectionEnded(object sender, WindowSelectionEndedEventArgs args)
    {
      // Restores the windows that were hidden when the selection started, also when nothing usable
      // was picked.
      ToggleAmWindows(true);

      // A null window leaves every field untouched.
      if (args.Window == null)
        return;
      if (!SeleniumAdapter.IsBrowserWindowClass(args.Window.Class))
      {
        MessageBox.Show(R.ErrorBrowserUnsupported, R.BrowserErrorDialogTitle);
        return;
      }
      // A zero handle or a blank class creates no adapter.
      if (args.Window != null && args.Window.Hwnd != IntPtr.Zero && !string.IsNullOrWhiteSpace(args.Window.Class))
      {
        BrowserAdapter br = null;
        try
        {
          // Create can throw before br is set, so the catch blocks dispose it with a null check.
          br = SeleniumAdapter.Create(args.Window.Hwnd);

          if (br.IsAttachable())
          {
            // After attaching, the browser, URL, title and handle fields are all overwritten from
            // the live window.
            br.AttachTo(args.Window.Hwnd, args.Window.Title);
            this.cmbBrowser.SelectedValue = br.BrowserType;
            this.cbMatchUrl.IsChecked = br.CurrentUrl != null;
            // Each % is doubled, so a?x=50% becomes a?x=50%%; a null URL unchecks the criterion
            // and clears the text.
            this.txtMatchUrl.Text = br.CurrentUrl != null ? br.CurrentUrl.Replace("%", "%%") : string.Empty;
            this.cbMatchWinTitle.IsChecked = !string.IsNullOrWhiteSpace(args.Window.Title);
            this.txtMatchWinTitle.Text = !string.IsNullOrWhiteSpace(args.Window.Title) ? args.Window.Title.Replace("%", "%%") : string.Empty;
            // Always checked here, since a zero handle never reaches this block.
            this.cbMatchWinHndl.IsChecked = args.Window.Hwnd != IntPtr.Zero;
            this.txtMatchWinHndl.Text = args.Window.Hwnd.ToString();
          }
          else
          {
            // A window that is not attachable has its adapter released before the error is shown.
            br.Dispose();
            MessageBox.Show(R.ErrorBrowserUnsupported, R.BrowserErrorDialogTitle);
          }
        }
        catch (ActivityException ex)
        {
          br?.Dispose();
          MessageBox.Show(ex.Message, R.BrowserErrorDialogTitle);
        }
        catch (Exception)
        {
          br?.Dispose();
          MessageBox.Show(R.ErrorAdapterCreateFailed, R.BrowserErrorDialogTitle);
        }
      }
    }

    private void wsSelector_SelectionStarted(object sender, WindowSelectionStartedEventArgs args)
    {
      ToggleAmWindows(false);
    }

    private void ToggleAmWindows(bool show)
    {
      // The main window is minimized or restored, while the pane's own window is hidden or shown
      // and, on show, brought to the foreground.
      IntPtr parentHwnd = GetParentHWnd();
      var mainHwnd = this.Action.Presentation.MainWindowHandle;
      WApi.Windows.ShowWindow(mainHwnd, show ? WinApiEnum.SW.RESTORE : WinApiEnum.SW.MINIMIZE);
      WApi.Windows.ShowWindow(parentHwnd, show ? WinApiEnum.SW.SHOW : WinApiEnum.SW.HIDE);
      if (show)
        WApi.Windows.SetForegroundWindow(parentHwnd);
    }

    private IntPtr GetParentHWnd()
    {
      var parentWindow = this.Parent;

      // Climbs the logical tree to the first Window; when the pane sits in no window the walk ends
      // at null and IntPtr.Zero is returned.
      while (parentWindow != null && !(parentWindow is System.Windows.Window))
      {
        parentWindow = LogicalTreeHelper.GetParent(parentWindow);
      }

      var window = parentWindow as System.Windows.Window;
      if (window != null)
      {
        var windowHandle = new System.Windows.Interop.WindowInteropHelper(window);

        return windowHandle.Handle;
      }

      return IntPtr.Zero;
    }
  }
}
