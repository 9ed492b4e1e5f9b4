/*
 * Code-behind for a dialog that fills an ObjectPropertySetBinding with the properties of an
 * accessibility node, picked either by dragging an ObjectSelector over a window or through a modal
 * NodeBrowser. Both paths find target windows from the filters on WindowBinder, passing null for
 * each filter that is switched off, and both end in LoadObject. During a drag, SelectionStarted
 * takes a snapshot of the matching window handles in SupportedWindows, SelectionChanged accepts
 * only objects inside those windows, and this window stays hidden through Editor until
 * SelectionEnded. The caller must assign Editor, WindowBinder and ObjectBinder, since the
 * constructor leaves them null.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using BelveNex.Accessibility;
using BelveNex.Accessibility.UI;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Plugins.UI.WPF.Controls;
using BelveNex.Utilities.WinApi;
using BelveNex.Utilities.WinApi.Enum;
using BelveNex.Plugins.Dissection.Binders;

namespace BelveNex.Plugins.Dissection.UI.Windows
{
	/// <summary>
	/// Interaction logic for ObjectBrowser.xaml
	/// </summary>
	[ComVisible(false)]
	public partial class ObjectBrowser
	{
		public ActivityPropertyPane Editor { get; set; }
		public IWindowBinder WindowBinder{ get; set; }
		/// <summary>
		/// Wraps DataContext, so assigning it rebinds the XAML; the getter's cast throws if
		/// DataContext holds another type.
		/// </summary>
		public ObjectPropertySetBinding ObjectBinder
		{
			get { return (ObjectPropertySetBinding)DataContext; }
			set { DataContext = value; }
		}
		// used during a mouse hover
		public System.Collections.Generic.List<IntPtr> SupportedWindows { get; set; }

		public ObjectBrowser()
		{
			InitializeComponent();
			Engine.Initialize();  // required to start up the accessibility engine
			ObjectBinder = null;
			SupportedWindows = null;
			Loaded += ObjectBrowserWindow_Loaded;
		}
								
		/// <summary>
		/// Returns true at once when the check passed. On failure it scrolls a UserControl into
		/// view and lays it out before FailValidation shows the message; a control that is not a
		/// UserControl yields false with no message.
		/// </summary>
		private bool Validate(IValidatingControl control,bool validationPassed,string errorMessage)
		{
			if (validationPassed) return true;

			var uc = control as System.Windows.Controls.UserControl;
			if (uc == null)  return false;

			uc.BringIntoView();
			uc.UpdateLayout();

			control.FailValidation(errorMessage);
			return false;
		}

		/// <summary>
		/// Requires ObjectBinder to be assigned, because its ObjectProperties list is rewritten in
		/// place rather than replaced.
		/// </summary>
		private void LoadObject(INode node)
		{
			if (node == null) return;

            // The list is emptied before the node's properties are copied in.
            ObjectBinder.ObjectProperties.Clear();
            // A null value is stored as an empty string and each % is doubled, so a value of 50%
            // is stored as 50%%; the enabled flag is copied unchanged.
            foreach (var prop in node.Properties)
                ObjectBinder.ObjectProperties.Add(new ObjectPropertyBinding(prop.Name,(prop.Value??String.Empty).Replace("%","%%"),prop.IsEnabled));
		}
		
		/// <summary>
		/// Maps the binder's engine choice onto the BelveNex.Accessibility enum: IA2 becomes
		/// MSAAIA2, and any value not listed becomes None.
		/// </summary>
		protected BelveNex.Accessibility.AccessibilityEngine GetAccessibilityEngine(AccessibilityEngine engine)
		{
			switch (engine)
			{
				case AccessibilityEngine.All:
					return BelveNex.Accessibility.AccessibilityEngine.All;
				case AccessibilityEngine.MSAA:
					return BelveNex.Accessibility.AccessibilityEngine.MSAA;
				case AccessibilityEngine.IA2:
					return BelveNex.Accessibility.AccessibilityEngine.MSAAIA2;
				case AccessibilityEngine.JAB:
					return BelveNex.Accessibility.AccessibilityEngine.JAB;
				case AccessibilityEngine.UIA:
					return BelveNex.Accessibility.AccessibilityEngine.UIA;
				default:
					return BelveNex.Accessibility.AccessibilityEngine.None;
			}
		}

		private void OpenObjectBrowser()
		{
			var handles = Engine.FindWindows(WindowBinder.IsFilteredByWindowTitle ? WindowBinder.WindowTitle : null,
				(WindowBinder.IsFilteredByWindowClass ? WindowBinder.WindowClass : null),
				(WindowBinder.IsFilteredByWindowHandle ? WindowBinder.WindowHandle : null));
			if (handles.Count < 1)
			{
				MessageBox.Show(BelveNex.Resources.Plugins.Dissection.R.ObjectBrowserNoMatchingWindows, BelveNex.Resources.Plugins.Dissection.R.NoMatches);
				return;
			}

			IWindow window;
			try
			{
				// Only the first matching handle is opened, even when several windows match. If
				// wrapping it throws, a message is shown, the exception text is written to the
				// Windows log, and no browser opens.
				window = Engine.FromWindowHandle(GetAccessibilityEngine(WindowBinder.AccessibilityEngine),handles[0]);
			}
			catch (Exception ex)
			{
				MessageBox.Show(BelveNex.Resources.Plugins.Dissection.R.ErrorCreatingIWindow, BelveNex.Resources.Plugins.Dissection.R.NoMatches);
				AmPluginComponent.WriteToWindowsLog(1,ex.Message);
				return;
			}
			// The browser is modal and owned by the window hosting this control, so its selection
			// is read only after ShowDialog returns true.
			var browser = new BelveNex.Accessibility.UI.Dialogs.NodeBrowser {Owner = GetWindow(this), SelectedWindow = window};
			var result = browser.ShowDialog();
			if (result == true)
			{
				var selected = browser.SelectedNode;
				if (selected != null)
					LoadObject(selected);
			}
		}

		private void SetWindowVisibility(bool show)
		{
			var handle = new WindowInteropHelper(this).Handle;  // Get the window handle of this Window (used when customizing the UI)

			if (Editor != null)
				Editor.SetWindowVisibility(show, handle);
		}

		#region Event handlers

		private void ObjectSelector_SelectionStarted(object sender, ObjectSelectionStartedEventArgs args)
		{
			// Hides this window through Editor for the length of the drag; SelectionEnded shows it
			// again.
			SetWindowVisibility(false);

			var selector = sender as BelveNex.Accessibility.UI.Controls.ObjectSelector;
            // The selector gets the same engine that OpenObjectBrowser passes to FromWindowHandle.
            selector.SupportedEngines = GetAccessibilityEngine(WindowBinder.AccessibilityEngine);

			try
			{
				// The handle list is taken once per drag, so windows that appear later in the drag
				// are not selectable; any exception leaves SupportedWindows null, which makes
				// SelectionChanged refuse every object.
				SupportedWindows = new System.Collections.Generic.List<IntPtr>(Engine.FindWindows(WindowBinder.IsFilteredByWindowTitle ? WindowBinder.WindowTitle : null, (WindowBinder.IsFilteredByWindowClass ? WindowBinder.WindowClass : null), (WindowBinder.IsFilteredByWindowHandle ? WindowBinder.WindowHandle : null)));
			}
			catch 
			{ 
				SupportedWindows = null;
			}
		}

		private void ObjectSelector_SelectionEnded(object sender, ObjectSelectionEndedEventArgs args)
		{
			SetWindowVisibility(true);
			// User successfully selected an object with the mouse
			if (args.Selected != null)
				LoadObject(args.Selected);
		}

		private void ObjectSelector_SelectionChanged(object sender, ObjectSelectionChangedEventArgs args)
		{
			// By default, the object is not selectable
			args.IsSelectable = false;

			// An object is selectable only when the handle of its window is in the snapshot.
			if (args.Selected != null && SupportedWindows != null)
				args.IsSelectable = SupportedWindows.Any(w => w == args.Selected.Window.Handle);
		}

		private void ObjectBrowserWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// The Win32 handle exists once the window is loaded; the style is read, the maximize
			// and minimize box bits are cleared, and it is written back with all other bits kept.
			var handle = new WindowInteropHelper(this).Handle;

			var style = (uint)BelveNex.Utilities.WinApi.Windows.GetWindowLong(handle, GWL.GWL_STYLE);
			BelveNex.Utilities.WinApi.Windows.SetWindowLong(handle, GWL.GWL_STYLE, (style & ~(uint)WindowsWindowStyles.WS_MAXIMIZEBOX & ~(uint)WindowsWindowStyles.WS_MINIMIZEBOX));
		}

		private void OK_Click(object sender, RoutedEventArgs e)
		{
			// The property editor receives Editor before it validates; the dialog closes with a
			// true result only when validation passes, and otherwise stays open.
			ctlObjectEditor.Editor = Editor;
			if (ctlObjectEditor.Validate())
			{
				DialogResult = true;
				Close();
			}
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			// Closing without setting DialogResult makes ShowDialog return false.
			Close();
		}

		private void Browse_Click(object sender, RoutedEventArgs e)
		{
			OpenObjectBrowser();
		}
		#endregion
	}
}
