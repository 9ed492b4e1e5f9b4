/*
 * Shared base for the window activity editors. It exposes the pane's DataContext as a typed Binder
 * and fills the window filter from an accessibility object.
 */
using System.Runtime.InteropServices;
using BelveNex.Plugins.ActiveAccessibility;
using BelveNex.Plugins.Dissection.Binders.Window;

namespace BelveNex.Plugins.Dissection.UI.Activities.Window
{
    [ComVisible(false)]
	public class BamWindowEditor : BelveNex.Plugins.UI.WPF.ActivityPropertyPane
	{
        /// <summary>
        /// Casts DataContext on every get, so it is null before a binder is set and throws
        /// InvalidCastException if DataContext holds another type.
        /// </summary>
        public BamWindowBinder Binder
        {
            get
            {
                return (BamWindowBinder)DataContext;
            }
            set
            {
                DataContext = value;
            }
        }

        protected virtual void LoadObject(AAObject aaObj)
        {
            Binder.WindowTitle = (aaObj.GetWindowTitle() ?? string.Empty).Replace("%", "%%");
            Binder.WindowClass = (aaObj.GetWindowClass() ?? string.Empty).Replace("%", "%%");
            Binder.WindowHandle = aaObj.WindowHandle.ToString() ?? "";

            Binder.IsFilteredByWindowTitle = false;
            Binder.IsFilteredByWindowClass = false;
            Binder.IsFilteredByWindowHandle = false;

            // Chooses one filter by priority: title, then class, then handle. For example, an
            // empty title with class "Edit" selects the class filter. A null title or class was
            // turned into an empty string above, so it falls through in the same way.
            if (!string.IsNullOrEmpty(Binder.WindowTitle))
                Binder.IsFilteredByWindowTitle = true;
            else if (!string.IsNullOrEmpty(Binder.WindowClass))
                Binder.IsFilteredByWindowClass = true;
            else
                Binder.IsFilteredByWindowHandle = true;
        }
    }
}
