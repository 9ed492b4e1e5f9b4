/*
 * Property pane for a send-keystrokes activity, edited through a SendKeystrokesBinder used as the
 * DataContext. Validation requires the keystroke text and both delay fields to be non-empty. The
 * user can insert special-key markers into the keystroke text in two ways: through a popup menu
 * whose selections arrive as the Replace command bound to SpecialKeySelected, or, while
 * transposition is enabled, by pressing a key that maps to a special key. Both paths end in
 * InsertSpecialKey, which splices the marker in at the caret.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Plugins.Dissection.Activities.Input;
using BelveNex.Plugins.Dissection.Binders.Input;
using BelveNex.Plugins.UI.WPF.Validation;
using R = BelveNex.Resources.Plugins.Dissection.R;

namespace BelveNex.Plugins.Dissection.UI.Activities.Input
{
    [ActivityPresentation(Presents = typeof(SendKeystrokesActivity))]
    public partial class SendKeystrokesEditor : ActivityPropertyPane
    {
        public SendKeystrokesEditor()
        {
            this.InitializeComponent();

            ActivityChanged += new ActivityChangedEventHandler(Editor_ActivityChanged);
            ActivityChanging += new ActivityChangingEventHandler(Editor_ActivityChanging);
            ActivityValidating += new ActivityValidateEventHandler(Editor_ActivityValidating);
            InitSpecialKeyMenu();
            // The command parameter is cast to SpecialKey, so the menu's commands must carry that
            // type.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Replace, SpecialKeySelected));
        }
        
        void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;
            
            // These are only empty-string checks: whitespace passes, and the delay fields are not
            // checked to be numeric here.
            if (!Validate(txtKeystrokes, !string.IsNullOrEmpty(txtKeystrokes.Text), R.SpecifyKeystrokes)) return;
            if (!Validate(txtPreSendDelay, !string.IsNullOrEmpty(txtPreSendDelay.Text), R.SpecifyPeriodInMs)) return;
            if (!Validate(txtInterSendDelay, !string.IsNullOrEmpty(txtInterSendDelay.Text), R.SpecifyPeriodInMs)) return;

            args.IsValid = true;
        }

        public SendKeystrokesBinder Binder
        {
            get { return (SendKeystrokesBinder)DataContext; }
            set { DataContext = value; }
        }

        void Editor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            Binder.Save(args.Parameters, this);
        }

        void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Binder = args.Binder as SendKeystrokesBinder;
            expGeneral.IsExpanded = true;
            // The advanced expander opens only when a setting differs from the values tested here
            // ("100" and "25" for the delays, all flags false). For example, PreSendDelay "200"
            // opens it.
            expAdvanced.IsExpanded = (Binder.PreSendDelay != "100" || Binder.InterSendDelay != "25" || Binder.KeepFgWindowFocused || Binder.LockInputDevices || Binder.UseDosKeystrokes);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Places the popup next to the button that was clicked.
            mnuSpecialKeys.PlacementTarget = sender as Button;
            mnuSpecialKeys.IsOpen = true;
        }

        private void InitSpecialKeyMenu()
        {
            mnuSpecialKeys.ItemsSource = new ObservableCollection<object>(SendKeystrokesActivity.GetSpecialKeyMenu());
        }

        private void InsertSpecialKey(SpecialKey key)
        {
            if (key != SpecialKey.None)
            {
                // With text "ab", the caret at 1 and a three-character marker M, the result is "a"
                // + M + "b" and the caret moves to 4, just after the marker.
                int caret = txtKeystrokes.CaretIndex;
                String text = txtKeystrokes.Text ?? String.Empty;
                String marker = SendKeystrokesActivity.GetDefaultMarker(key);
                // A key with no default marker leaves the text unchanged.
                if (marker != null)
                {
                    txtKeystrokes.Text = text.Substring(0, caret) + marker + text.Substring(caret);
                    txtKeystrokes.CaretIndex = caret + marker.Length; 
                }
            }

            // Focus returns to the text box in every case, including SpecialKey.None.
            txtKeystrokes.Focus();
        }

        private void SpecialKeySelected(object sender, ExecutedRoutedEventArgs args)
        {
            // Commands without a parameter are ignored.
            if (args.Parameter != null)
                InsertSpecialKey((SpecialKey)args.Parameter);
        }

        private void txtKeystrokes_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Binder.IsTranspositionEnabled)
            {
                SpecialKey key = Dissection.Activities.Input.SendKeystrokesActivity.GetSpecialKey(e.Key);
                if (key != SpecialKey.None)
                {
                    // Marking the event handled keeps the TextBox from processing the key itself,
                    // so only the marker is inserted.
                    e.Handled = true;
                    InsertSpecialKey(key);
                }
            }
        }
    }
}
