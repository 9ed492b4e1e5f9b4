/*
 * Code-behind for a dialog that edits an ObjectSpec, a set of object filters (type, class, name,
 * value, position), each with an on/off flag. The spec can be filled from an object picked by
 * dragging an ObjectSelector or from an ObjectBrowserWindow. Both use the window filters on
 * Binder, with null for each filter switched off, and both end in LoadObject, which also switches
 * filters from the picked values. During a drag, SelectionStarted takes a snapshot of the matching
 * windows in MatchingWindows and SelectionChanged accepts only objects inside them. Validate, run
 * by OK, requires text in each enabled filter and at least one enabled filter.
 */
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using BelveNex.Plugins.Dissection.Binders;
using BelveNex.Plugins.UI.WPF;
using BelveNex.Plugins.UI.WPF.Controls;
using BelveNex.Plugins.ActiveAccessibility;
using System.Windows.Interop;
using BelveNex.Utilities.WinApi.Enum;
using BelveNex.Utilities.WinApi;
using System;
using System.Collections.Generic;

namespace BelveNex.Plugins.Dissection.UI.Windows
{
	/// <summary>
	/// Interaction logic for ObjectSpecEditor.xaml
	/// </summary>
	[ComVisible(false)]
	public partial class ObjectSpecEditor
	{
		/// <summary>
		/// Native window style bits that are removed in ObjectSpecEditor_Loaded.
		/// </summary>
		private const uint WS_MINIMIZEBOX = 0x00020000;
		private const uint WS_MAXIMIZEBOX = 0x00010000;
		public ActivityPropertyPane Editor { get; set; }
		/// <summary>
		/// Wraps DataContext, so assigning it rebinds the XAML; the getter's cast throws if
		/// DataContext holds another type.
		/// </summary>
		public ObjectSpec Spec
		{
			get { return (ObjectSpec)DataContext; }
			set { DataContext = value; }
		}

		/// <summary>
		/// Must be assigned by the caller before browsing or dragging, since both read its window
		/// filters.
		/// </summary>
		public IMultiObjectBinder Binder { get; set; }

		// used during a mouse hover
		public List<WindowInstance> MatchingWindows { get; set; }

		public ObjectSpecEditor()
		{
			InitializeComponent();

			Binder = null;
			MatchingWindows = null;

			// Type choices come from the ROLE enum: each field carrying a RoleAttribute adds that
			// attribute's Parameter, fields without one add nothing, and the list is sorted before
			// it is bound to cmbTypes.
			List<string> parameters = new List<string>();
			EnumExtensions.EnumEnums(typeof(ROLE), (obj, fieldInfo) =>
			{
				RoleAttribute[] values = (RoleAttribute[])fieldInfo.GetCustomAttributes(typeof(RoleAttribute), false);
				if ((values != null) && (values.Length>0))
				{
					var role = values[0];
					parameters.Add(role.Parameter);
				}
				return true;
			});

			parameters.Sort();
			cmbTypes.ItemsSource = parameters;

			Loaded += ObjectSpecEditor_Loaded;
		}

		
		/// <summary>
		/// On failure, a UserControl is scrolled into view and laid out before its message is
		/// shown; any other control just yields false.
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
		/// Overwrites every spec field from the picked object. The position filter is always
		/// switched off, and each other filter is on only when its copied value is non-empty; for
		/// example, an object named OK with an empty value gets the name filter on and the value
		/// filter off.
		/// </summary>
		private void LoadObject(AAObject aaObj)
		{

			Spec.ObjectType		= aaObj.GetMapString();
			Spec.ObjectName		= aaObj.Name;
			Spec.ObjectValue	= aaObj.Value;
			Spec.ObjectClass	= aaObj.GetObjectClass();

			// X and Y are stored as strings because the spec keeps them as text fields.
			var pos			= aaObj.Position;
			Spec.ObjectX		= pos.X.ToString() ?? "";
			Spec.ObjectY		= pos.Y.ToString() ?? "";
			Spec.IsFilteredByObjectPosition	= false;
			Spec.IsFilteredByObjectType		= !String.IsNullOrEmpty(Spec.ObjectType);
			Spec.IsFilteredByObjectName		= !String.IsNullOrEmpty(Spec.ObjectName);
			Spec.IsFilteredByObjectValue	= !String.IsNullOrEmpty(Spec.ObjectValue);
			Spec.IsFilteredByObjectClass	= !String.IsNullOrEmpty(Spec.ObjectClass);
		}
		
		private void OpenObjectBrowser()
		{
            // Window filters switched off on Binder are passed as null.
            var finder = ObjectFinder.Create((Binder.IsFilteredByWindowTitle ? Binder.WindowTitle : null), (Binder.IsFilteredByWindowClass ? Binder.WindowClass : null), (Binder.IsFilteredByWindowHandle ? Binder.WindowHandle : null));
			if (finder.MatchingWindows.Count < 1)
			{
				MessageBox.Show(BelveNex.Resources.Plugins.Dissection.R.ObjectBrowserNoMatchingWindows, BelveNex.Resources.Plugins.Dissection.R.NoMatches);
				return;
			}

			// Only the first matching window is handed to the browser, even when several match.
			var browser = new BelveNex.Plugins.UI.WPF.ActiveAccessibility.Windows.ObjectBrowserWindow {Owner = GetWindow(this), WindowHandle = finder.MatchingWindows[0].Handle};
			var result = browser.ShowDialog();
			if (result == true)
			{
				var selected = browser.SelectedObject;
				if (selected != null)
					LoadObject(selected);
			}
		}

		/// <summary>
		/// Checks the enabled filters in a fixed order (type, class, name, value, then X and Y) and
		/// stops at the first empty or whitespace-only field, so only one message is shown. It
		/// tests the controls' Text, not Spec's values.
		/// </summary>
		public bool Validate()
		{
			if (Spec.IsFilteredByObjectType)
			{
				if(!Validate(cmbTypes,!string.IsNullOrWhiteSpace(cmbTypes.Text),BelveNex.Resources.Plugins.Dissection.R.SpecifyObjectType))
				{ 
					return false;
				}
			}
			if (Spec.IsFilteredByObjectClass)
			{
				if(!Validate(txtObjectClass,!string.IsNullOrWhiteSpace(txtObjectClass.Text),BelveNex.Resources.Plugins.Dissection.R.SpecifyObjectClass))
				{ 
					return false;
				}
			}
			if (Spec.IsFilteredByObjectName)
			{
				if (!Validate(txtObjectName, !string.IsNullOrWhiteSpace(txtObjectName.Text), BelveNex.Resources.Plugins.Dissection.R.SpecifyObjectName))
				{ 
					return false;
				}
			}
			if (Spec.IsFilteredByObjectValue)
			{
				if(!Validate(txtObjectValue,!string.IsNullOrWhiteSpace(txtObjectValue.Text),BelveNex.Resources.Plugins.Dissection.R.SpecifyObjectValue))
				{ 
					return false;
				}
			}
			if (Spec.IsFilteredByObjectPosition)
			{
				if(!Validate(txtObjectX,!string.IsNullOrWhiteSpace(txtObjectX.Text),BelveNex.Resources.Plugins.Dissection.R.SpecifyObjectPosition))
				{ 
					return false;
				}
				if(!Validate(txtObjectY,!string.IsNullOrWhiteSpace(txtObjectY.Text),BelveNex.Resources.Plugins.Dissection.R.SpecifyObjectPosition))
				{ 
					return false;
				}
			}

			// With every filter off, the type filter is switched on and the type combo fails with
			// a message asking for a filter, so this path always returns false.
			if(!Spec.IsFilteredByObjectType 
				&& !Spec.IsFilteredByObjectClass
				&& !Spec.IsFilteredByObjectName
				&& !Spec.IsFilteredByObjectValue
				&& !Spec.IsFilteredByObjectPosition)
			{
			    Spec.IsFilteredByObjectType = true;
				return Validate(cmbTypes,false,BelveNex.Resources.Plugins.Dissection.R.SpecifyObjectFilter);
			}

			return true;
		}

		private void SetWindowVisibility(bool show)
		{
			var handle = new WindowInteropHelper(this).Handle;  // Get the window handle of this Window (used when customizing the UI)

			if (Editor != null)
				Editor.SetWindowVisibility(show, handle);
		}

		#region Event handlers

		private void ObjectSelector_SelectionStarted(object sender, BelveNex.Plugins.UI.WPF.ActiveAccessibility.ObjectSelectionStartedEventArgs args)
		{
			// Hides this window through Editor for the length of the drag; SelectionEnded shows it
			// again.
			SetWindowVisibility(false);

			try
			{
                // The window list is taken once per drag; any exception leaves MatchingWindows
                // null, which makes SelectionChanged refuse every object.
                var finder = ObjectFinder.Create((Binder.IsFilteredByWindowTitle ? Binder.WindowTitle : null), (Binder.IsFilteredByWindowClass ? Binder.WindowClass : null), (Binder.IsFilteredByWindowHandle ? Binder.WindowHandle : null));
                MatchingWindows = finder.MatchingWindows;
			}
			catch 
			{ 
				MatchingWindows = null;
			}
		}

		private void ObjectSelector_SelectionEnded(object sender,  BelveNex.Plugins.UI.WPF.ActiveAccessibility.ObjectSelectionEndedEventArgs args)
		{
			SetWindowVisibility(true);
			// User successfully selected an object with the mouse
			if (args.Current != null)
				LoadObject(args.Current);
		}

		private void ObjectSelector_SelectionChanged(object sender, BelveNex.Plugins.UI.WPF.ActiveAccessibility.ObjectSelectionChangedEventArgs args)
		{
			// By default, the object is not selectable
			args.AllowSelection = false;

			// Accepts an object only if its window handle is among the matched windows.
			if (args.Current != null && MatchingWindows != null)
				args.AllowSelection =  MatchingWindows.Any(w => w.Handle == args.Current.WindowHandle);			
		}

		private void ObjectSpecEditor_Loaded(object sender, RoutedEventArgs e)
		{
			// Once loaded, the Win32 style is read, the maximize and minimize box bits are
			// cleared, and it is written back with all other bits kept.
			var handle = new WindowInteropHelper(this).Handle;

			var style = (uint)BelveNex.Utilities.WinApi.Windows.GetWindowLong(handle, GWL.GWL_STYLE);
			BelveNex.Utilities.WinApi.Windows.SetWindowLong(handle, GWL.GWL_STYLE, (style & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
		}

		private void OK_Click(object sender, RoutedEventArgs e)
		{
			// Closes with a true result only when Validate passes; otherwise the dialog stays open
			// with the failed field marked.
			if (Validate())
			{ 
				DialogResult = true;
				Close();
			}
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void Browse_Click(object sender, RoutedEventArgs e)
		{
			OpenObjectBrowser();
		}

		private void LaunchEbClick(object sender, RoutedEventArgs e)
		{
			// Editor must be set here; the clicked control is passed on as the sender.
			Editor.LaunchExpressionBuilder(sender);
		}

		#endregion
	}
}
