/*
 * Property pane for the move-mouse activity that captures coordinates as the user moves the cursor
 * anywhere on screen. While the editor lives, HookManager's mouse-move and key-up events report
 * screen points. Each move is converted according to the binder's positioning mode and posted to
 * the coordinate label through the dispatcher. Insert copies the displayed coordinates into the
 * binder. Hooks attach on EditorInitialized and detach on EditorDestroying. Validation requires
 * both coordinate boxes to be non-empty.
 */
using System;
using Debug = System.Diagnostics.Debug;
using System.Windows;
using System.Windows.Input;
using BelveNex.Plugins.Dissection.Binders.Input;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Utilities.WinApi;
using BelveNex.Utilities.WinApi.GlobalHook;
using KeyEventArgs = BelveNex.Utilities.WinApi.GlobalHook.KeyEventArgs;
using MouseEventArgs = BelveNex.Utilities.WinApi.GlobalHook.MouseEventArgs;

namespace BelveNex.Plugins.Dissection.UI.Activities.Input
{
    [ActivityPresentation(Presents = typeof(BelveNex.Plugins.Dissection.Activities.Input.MoveMouseActivity))]
    public partial class MoveMouseEditor : ActivityPropertyPane
    {
        public MoveMouseEditor()
        {
            InitializeComponent();
            //Initialize position
            System.Windows.Point p = Mouse.GetPosition(null);
            // Seeds MousePosition and the label before any hook event arrives, truncating WPF's
            // double coordinates to int.
            UpdatePosition((int)p.X,(int) p.Y);

            this.EditorInitialized += MoveMouseEditor_EditorInitialized;
            this.EditorDestroying += MoveMouseEditor_EditorDestroying;

            ActivityChanged += Editor_ActivityChanged;
            ActivityChanging += Editor_ActivityChanging;
            ActivityValidating += Editor_ActivityValidating;
        }


        #region HOOKS

        private void MoveMouseEditor_EditorInitialized(object sender, EditorInitializedEventArgs args)
        {
            Debug.WriteLine("Installing hooks");
            // HookManager's events are static, so these subscriptions keep the pane reachable and
            // active until the matching removal in EditorDestroying runs.
            HookManager.MouseMove += HookManager_MouseMove;
            HookManager.KeyUp += HookManager_KeyUp;
        }

        private void MoveMouseEditor_EditorDestroying(object sender, EditorDestroyingEventArgs args)
        {
            Debug.WriteLine("Removing hooks");
            HookManager.MouseMove -= HookManager_MouseMove;
            HookManager.KeyUp -= HookManager_KeyUp;
        }
        #endregion

        #region HELPERS
        /// <summary>
        /// Keeps MousePosition and the label in step, so Insert saves exactly what is shown. For
        /// example, (120,45) displays as "(120,45)".
        /// </summary>
        private void UpdatePosition(int x, int y)
        {
            MousePosition = new Point(x, y);
            this.lblCoords.Content = $"({x},{y})";
        }

        /// <summary>
        /// The mode-converted point last displayed; this is what Insert writes to the binder.
        /// </summary>
        public Point MousePosition { get; set; }
        /// <summary>
        /// Raw screen point from the latest hook move, recorded in every mode.
        /// </summary>
        public Point CurrentScreenPosition { get; set; }
        /// <summary>
        /// Origin for relative positioning. It is (0,0) until the first Insert, so relative mode
        /// initially shows plain screen coordinates.
        /// </summary>
        public Point LastScreenPosition { get; set; }
        private void HookManager_KeyUp(object sender, KeyEventArgs e)
        {
            // Insert stores the displayed coordinates in the binder and marks the current screen
            // point as the new origin for relative positioning. The display then resets to (0,0).
            // Like cursor moves, the key is ignored until ActivityChanged has assigned a binder.
            if(e.KeyData == Keys.Insert && Binder != null)
            {
                // Coordinates are stored on the binder as strings, converted from the point's
                // double values.
                Binder.X = MousePosition.X.ToString();
                Binder.Y = MousePosition.Y.ToString();
                LastScreenPosition = CurrentScreenPosition;
                UpdatePosition(0, 0);
            }
        }

        private void HookManager_MouseMove(object sender, MouseEventArgs e)
        {
            // Declared outside the switch so GetWindowRect can fill it by reference in the
            // window-based case.
            RECT rect = new RECT();
            try
            {
                if (Binder != null)
                {
                    CurrentScreenPosition = new Point(e.X, e.Y);
                    // Every mode queues its label update at Background priority instead of
                    // updating directly.
                    switch (Binder.MousePositioning)
                    {
                        case MousePositioning.ScreenBased:
                            this.Dispatcher.BeginInvoke(new Action(() => { UpdatePosition(e.X, e.Y); }),
                                System.Windows.Threading.DispatcherPriority.Background);
                            break;
                        case MousePositioning.WindowBased:
                            POINT point = new POINT(e.X, e.Y);
                            // Window-based mode subtracts the top-left corner of the top-level
                            // window under the cursor. For example, (500,300) over a window at
                            // (100,50) shows (400,250). If no window is found or its rectangle
                            // can't be read, the label keeps its previous value.
                            IntPtr hwnd = BelveNex.Utilities.WinApi.Windows.GetTopLevelWindowFromPointW(point);
                            if (hwnd != IntPtr.Zero && BelveNex.Utilities.WinApi.Windows.GetWindowRect(hwnd, ref rect))
                            {
                                int x = point.X - rect.left;
                                int y = point.Y - rect.top;
                                this.Dispatcher.BeginInvoke(new Action(() => { UpdatePosition(x, y); }),
                                    System.Windows.Threading.DispatcherPriority.Background);
                            }
                            break;
                        case MousePositioning.RelativeToLastPosition:
                            // The lambda reads CurrentScreenPosition when it runs, not when it is
                            // queued, so it uses the newest point. For example, an origin of
                            // (200,200) with a current point of (250,180) shows (50,-20).
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                UpdatePosition((int)(CurrentScreenPosition.X - LastScreenPosition.X),
                                    (int)(CurrentScreenPosition.Y - LastScreenPosition.Y));
                            }), System.Windows.Threading.DispatcherPriority.Background);
                            break;
                    }
                }
            }

            catch (Exception ex)
            {
                // Exceptions from the mode handling or window lookup are shown in a message box
                // instead of leaving the hook handler.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion





        private void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts as invalid so each early return leaves it false. Only emptiness is checked,
            // and X is checked before Y, so the first empty box is the one reported.
            args.IsValid = false;
            if (!Validate(txtX, !String.IsNullOrEmpty(txtX.Text), global::BelveNex.Resources.Plugins.Dissection.R.SpecifyValidCoordinate)) return;
            if (!Validate(txtY, !String.IsNullOrEmpty(txtY.Text), global::BelveNex.Resources.Plugins.Dissection.R.SpecifyValidCoordinate)) return;
            args.IsValid = true;
        }

        /// <summary>
        /// Null until ActivityChanged assigns a binder, which is why both hook handlers test it
        /// before use.
        /// </summary>
        public MoveMouseBinder Binder
        {
            get
            {
                return (MoveMouseBinder)DataContext;
            }
            set { DataContext = value; }
        }


        private void Editor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            Binder.Save(args.Parameters, this);
        }

        private void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Binder = args.Binder as MoveMouseBinder;
            expGeneral.IsExpanded = true;
        }
    }
}
