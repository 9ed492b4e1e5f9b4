/*
 * Property editor presented for BamMoveActivity. Besides the window-target, object and output
 * checks it shares with the other window editors, it tracks the mouse so that a screen position
 * can be captured. While an activity is loaded, a global mouse hook feeds UpdatePosition, which
 * keeps MousePosition and the coordinate label current. Pressing Insert in the property pane
 * copies that position into the binder's X and Y. The hook handler is attached in ActivityChanged
 * and detached in ActivityChanging and EditorDestroying, and positions are tracked and validated
 * only for ScreenPosition placement.
 */
using BelveNex.Accessibility.UI;
using BelveNex.Plugins.Dissection.Activities.Window;
using BelveNex.Plugins.Dissection.Binders.Window;
using BelveNex.Plugins.Dissection.UI.Controls;
using BelveNex.Plugins.UI;
using BelveNex.Resources.Plugins.Dissection;
using BelveNex.Utilities.WinApi.GlobalHook;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace BelveNex.Plugins.Dissection.UI.Activities.Window
{
    [ActivityPresentation(Presents = typeof(BamMoveActivity), AutowireBinder = true)]
    public partial class BamMoveEditor : BamWindowEditor
    {
        public BamMoveEditor()
        {
            InitializeComponent();

            // Ensure the x and y positions are correct
            var pos = Mouse.GetPosition(null);
            // Seeds the label with the current pointer position before any hook event arrives; the
            // casts drop fractions, so 120.7 becomes 120.
            UpdatePosition((int)pos.X, (int)pos.Y);

            // Handle events
            EditorDestroying += MoveEditor_EditorDestroying;
            ActivityChanged += Editor_ActivityChanged;
            ActivityChanging += Editor_ActivityChanging;
            ActivityValidating += Editor_ActivityValidating;
        }

        #region Logic

        /// <summary>
        /// Keeps the stored point and the displayed text in step; for x=640 and y=480 the label
        /// reads (640,480).
        /// </summary>
        private void UpdatePosition(int x, int y)
        {
            MousePosition = new Point(x, y);
            lblPos.Content = string.Format("({0},{1})", x, y);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets the position of the mouse for convenience
        /// </summary>
        public Point MousePosition { get; set; }

        #endregion

        #region Events

        // Live mouse tracking
        private void HookManager_MouseMove(object sender, BelveNex.Utilities.WinApi.GlobalHook.MouseEventArgs e)
        {
            BamMoveBinder binder = Binder as BamMoveBinder;
            if (binder != null && binder.Placement == WindowPlacement.ScreenPosition)
            {
                // Ensure this does not block the UI thread
                Dispatcher.BeginInvoke(new System.Action(() => { UpdatePosition(e.X, e.Y); }), DispatcherPriority.Background);
            }
        }

        // If insert key is hit, update mouse position
        private void ActivityPropertyPane_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            BamMoveBinder binder = (BamMoveBinder)Binder;
            // MousePosition holds whole numbers set by UpdatePosition, so X and Y are stored as
            // strings such as "640" and "480".
            if (e.Key == Key.Insert && binder.Placement == WindowPlacement.ScreenPosition)
            {
                binder.X = MousePosition.X.ToString();
                binder.Y = MousePosition.Y.ToString();
            }
        }

        // Editor destroyed... stop mouse tracking
        private void MoveEditor_EditorDestroying(object sender, EditorDestroyingEventArgs args)
        {
            // Detaching here keeps the global hook from calling into an editor that is being torn
            // down.
            HookManager.MouseMove -= HookManager_MouseMove;
        }

        // Editor changing... stop mouse tracking
        private void Editor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            // Paired with the attach in Editor_ActivityChanged; once the activity is being left,
            // mouse moves stop updating this editor.
            HookManager.MouseMove -= HookManager_MouseMove;
        }

        // Editor changed... expand/collapse
        private void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expGeneral.IsExpanded = true;
            expContents.IsExpanded = Binder.MustContainObjects;
            expAdvanced.IsExpanded = Binder.IncludeHiddenWindows || Binder.PopulateWindowTitle || Binder.PopulateWindowClass || Binder.PopulateWindowHandle ||Binder.PopulateDataset;

            //Get mouse position
            HookManager.MouseMove += HookManager_MouseMove;
        }

        // Validate
        private void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts invalid so that every early return rejects the activity.
            args.IsValid = false;

            // Validate that a window was selected
            if (!wtEditor.Validate(this))
                return;

            BamMoveBinder binder = (BamMoveBinder)Binder;
            // Coordinates are required only for ScreenPosition placement, and only as non-empty
            // text; other placements skip both boxes.
            if (binder.Placement == WindowPlacement.ScreenPosition)
            {
                if (!Validate(txtXPos, !string.IsNullOrEmpty(txtXPos.Text), R.SpecifyValidCoordinate))
                    return;
                if (!Validate(txtYPos, !string.IsNullOrEmpty(txtYPos.Text), R.SpecifyValidCoordinate))
                    return;
            }

            // Validate objects
            if (!oeEditor.Validate(this))
                return;

            // Validate variables for window tracking
            if (Binder.PopulateWindowTitle && !Validate(cmbWinTitle, !string.IsNullOrEmpty(cmbWinTitle.Text), R.SpecifyVariable))
                return;
            // Each enabled output option needs its own target field filled in; disabled options
            // are not checked.
            if (Binder.PopulateWindowClass && !Validate(cmbWinClass, !string.IsNullOrEmpty(cmbWinClass.Text), R.SpecifyVariable))
                return;
            if (Binder.PopulateWindowHandle && !Validate(cmbWinHandle, !string.IsNullOrEmpty(cmbWinHandle.Text), R.SpecifyVariable))
                return;
            if (Binder.PopulateDataset && !Validate(txtDataset, !string.IsNullOrEmpty(txtDataset.Text), R.SpecifyDataset))
                return;

            // We're good!
            args.IsValid = true;
        }

        // Window selector - selection ended
        private void WindowSelector_SelectionEnded(object sender, WindowSelectionEndedEventArgs args)
        {
            // Restore editor window visibility
            SetWindowVisibility(true);

            // With no window chosen, the binder is left unchanged. Otherwise the title filter is
            // turned on, the class and handle filters are turned off, and percent signs are
            // doubled, so "Load 50%" is stored as "Load 50%%".
            if (args.Window != null)
            {
                // Update filters
                Binder.IsFilteredByWindowTitle = true;
                Binder.IsFilteredByWindowClass = false;
                Binder.IsFilteredByWindowHandle = false;
                Binder.WindowTitle = args.Window.Title?.Replace("%", "%%");
                Binder.WindowClass = args.Window.Class?.Replace("%", "%%");
                Binder.WindowHandle = args.Window.Hwnd.ToString() ?? "";
            }
        }

        // Window selector - selection started
        private void WindowSelector_SelectionStarted(object sender, WindowSelectionStartedEventArgs args)
        {
            // Hide our editor window before continuing
            SetWindowVisibility(false);
        }

        #endregion
    }
}
