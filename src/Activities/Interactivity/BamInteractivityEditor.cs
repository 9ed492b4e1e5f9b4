/*
 * Property pane for interactivity activities that lets the user pick a window and an accessibility
 * object, either through a browse dialog or an on-screen object selector, and writes the choice
 * into the bound BamInteractivityBinder. Browsing turns the binder's enabled title, class or
 * handle filter into wildcard regexes, enumerates windows, and opens a NodeBrowser on the first
 * match. The browser and the selector both end in LoadObject, which copies the chosen node's
 * window details and properties into the binder and enables one filter. GetAccessibilityEngine
 * translates the binder's engine setting for both paths.
 */
namespace BelveNex.Plugins.Dissection.UI.Activities.Interactivity;

using Accessibility;
using Accessibility.UI;
using Accessibility.UI.Controls;
using Accessibility.UI.Dialogs;
using Dissection.Binders;
using Dissection.Binders.Interactivity;
using Resources.Plugins.Dissection;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Utilities.WinApi;
using Plugins.UI.WPF;

[ComVisible(false)]
public class BamInteractivityEditor : ActivityPropertyPane
{
    /// <summary>
    /// Engine.Initialize runs on every construction, before any handler on this pane can reach
    /// Engine.FromWindowHandle.
    /// </summary>
    public BamInteractivityEditor() =>
        // Ensure that the library is properly initialized before use.
        Engine.Initialize();

    /// <summary>
    /// Typed view of DataContext: the getter casts, so a DataContext of another type throws
    /// InvalidCastException and a null one yields null.
    /// </summary>
    public BamInteractivityBinder Binder
    {
        get => (BamInteractivityBinder) this.DataContext;
        set => this.DataContext = value;
    }
    
    /// <summary>
    /// Builds an anchored, case-insensitive regex where * matches any run of characters and ?
    /// exactly one; everything else matches literally. A null expression yields null, which
    /// GetWindowList treats as no filter.
    /// </summary>
    private static Regex? GetRegexFromExpression(string? expr)
    {
        if (expr is null)
            return null;


        String pattern = Regex.Escape(expr);
        // Regex.Escape has turned * and ? into \* and \?, so only the user's wildcards are
        // replaced: "Note*" becomes "Note\*", then "^Note.*$", which matches "notepad".
        pattern = pattern.Replace(@"\*", ".*").Replace(@"\?", ".");

        return new Regex("^" + pattern + "$", RegexOptions.IgnoreCase);

    }
    /// <summary>
    /// Rejects windows whose class name cannot be read and those whose class equals a listed name,
    /// ignoring case.
    /// </summary>
    private static Boolean IsWindowValid(IntPtr hwnd)
    {
        String? className = Windows.GetWindowClassW(hwnd);
        if (className is null)
            return false;

        String[] excludedClasses = ["MS-SDIa", "MS-SDIb", "TApplication"];

        foreach (String cls in excludedClasses)
        {
            if (String.Equals(cls, className, StringComparison.InvariantCultureIgnoreCase))
                return false;
        }

        return true;
    }
    /// <summary>
    /// Finds each top-level window's direct MDIClient child, then enumerates that area's children,
    /// keeping those IsWindowValid accepts that are visible or allowed by hiddenWindows.
    /// </summary>
    private static void EnumerateMDIChildWindows(List<IntPtr> windows, Boolean hiddenWindows)
    {
        var mdiClientAreas = new List<IntPtr>();
        Windows.EnumWindows((hwnd, lP) =>
        {
            var mdiClientArea = Windows.FindWindowEx(hwnd, IntPtr.Zero, "MDIClient", null);

            if (mdiClientArea != IntPtr.Zero)
                mdiClientAreas.Insert(0, mdiClientArea);

            return true;
        }, IntPtr.Zero);

        foreach (var mdiWindow in mdiClientAreas)
            Windows.EnumChildWindows(mdiWindow, (hwnd, lP) =>
            {
                // Insert at 0 puts each accepted child ahead of earlier ones, so the list ends up
                // in reverse enumeration order.
                if (IsWindowValid(hwnd) && (hiddenWindows || Windows.IsWindowVisible(hwnd)))
                    windows.Insert(0, hwnd);

                return true;
            }, IntPtr.Zero);
    }
    private static List<IntPtr> GetWindowList(String? titleExpr, String? classExpr, String? handleExpr) 
        => GetWindowList(titleExpr, classExpr, handleExpr, false);
    /// <summary>
    /// MDI children are gathered first and top-level windows are then inserted at the front, so
    /// top-level windows come before MDI children. A window is kept only if it passes every
    /// non-null filter; failing any one skips it through continue.
    /// </summary>
    private static List<IntPtr> GetWindowList(String? titleExpr, String? classExpr, String? handleExpr, Boolean hiddenWindows)
    {
        var allWindows = new List<IntPtr>();
        var selectedWindows = new List<IntPtr>();

        // Check internal windows
        EnumerateMDIChildWindows(allWindows, hiddenWindows);

        // Check all external windows
        Windows.EnumWindows((hwnd, lP) =>
        {
            if (IsWindowValid(hwnd) && (hiddenWindows || Windows.IsWindowVisible(hwnd)))
                allWindows.Insert(0, hwnd);

            return true;
        }, IntPtr.Zero);

        // Create the regular expression filters.
        Regex? titleFilter = GetRegexFromExpression(titleExpr);
        Regex? classFilter = GetRegexFromExpression(classExpr);
        Regex? handleFilter = GetRegexFromExpression(handleExpr);

        // Populate the list
        if (titleFilter != null || classFilter != null || handleFilter != null)
        {
            foreach (nint window in allWindows)
            {
                if (titleFilter is not null)
                {
                    // A window without readable text is tested as an empty string, so the filter
                    // "*" (regex "^.*$") still matches it.
                    String title = Windows.GetWindowTextW(window) ?? String.Empty;
                    if (!titleFilter.IsMatch(title))
                    {
                        continue;
                    }
                }

                if (classFilter is not null)
                {
                    String cname = Windows.GetWindowClassW(window) ?? String.Empty;
                    if (!classFilter.IsMatch(cname))
                    {
                        continue;
                    }
                }

                if (handleFilter is not null)
                {
                    // The handle is compared in its decimal ToString form, so a handle filter such
                    // as "12*" is written in decimal.
                    String hwnd = window.ToString();
                    if (!handleFilter.IsMatch(hwnd))
                    {
                        continue;
                    }
                }

                selectedWindows.Add(window);
            }
        }

        return selectedWindows;
    }
    /// <summary>
    /// A null node leaves the binder unchanged.
    /// </summary>
    protected virtual void LoadObject(INode? node)
    {
        if (node is null)
            return;

        // Set the window properties.
        this.Binder.WindowTitle = (node.Window.Title ?? String.Empty).Replace("%", "%%");
        this.Binder.WindowClass = (node.Window.Class ?? String.Empty).Replace("%", "%%");
        this.Binder.WindowHandle = node.Window.Handle.ToString() ?? "";

        // Set whether or not the filters are enabled.
        this.Binder.IsFilteredByWindowTitle = false;
        this.Binder.IsFilteredByWindowClass = false;
        this.Binder.IsFilteredByWindowHandle = false;
        // Exactly one filter ends up enabled, tried in the order title, class, handle. For
        // example, an empty title with class "Edit" enables only the class filter, and if both are
        // empty the handle filter is enabled.
        if (!String.IsNullOrEmpty(this.Binder.WindowTitle))
            this.Binder.IsFilteredByWindowTitle = true;
        else if (!String.IsNullOrEmpty(this.Binder.WindowClass))
            this.Binder.IsFilteredByWindowClass = true;
        else
            this.Binder.IsFilteredByWindowHandle = true;

        // Get the object properties.
        this.Binder.ObjectProperties.Clear();

        // The property list is rebuilt from scratch; each value has null turned into empty and %
        // doubled.
        foreach (var p in node.Properties)
        {
            this.Binder.ObjectProperties.Add(new ObjectPropertyBinding(p.Name, (p.Value ?? String.Empty).Replace("%", "%%"), p.IsEnabled));
        }
    }

    /// <summary>
    /// Opens the object browser using the current editor filters.
    /// </summary>
    protected virtual void OpenObjectBrowser()
    {
        // Get the matching windows
        var selectedWindows = GetWindowList((this.Binder.IsFilteredByWindowTitle ? this.Binder.WindowTitle : null), (this.Binder.IsFilteredByWindowClass ? this.Binder.WindowClass : null),
                                               (this.Binder.IsFilteredByWindowHandle ? this.Binder.WindowHandle : null));

        // Make sure there were windows found which match the filter
        if (selectedWindows.Count < 1)
        {
            // If no window matches, the user is told and no browser opens.
            System.Windows.MessageBox.Show(R.ObjectBrowserNoMatchingWindows, R.NoMatches);
            return;
        }

        // Create the window object.
        IWindow? window;
        try
        {
            // Only the first listed window is used, opened with the engine chosen in the binder.
            window = Engine.FromWindowHandle(this.GetAccessibilityEngine(this.Binder.AccessibilityEngine), selectedWindows[0]);
        }
        catch (Exception ex)
        {
            System.Windows.MessageBox.Show(R.ErrorCreatingIWindow, R.NoMatches);
            // The user sees an error, the exception message goes to the Windows log, and browsing
            // stops.
            AmPluginComponent.WriteToWindowsLog(1, ex.Message);
            return;
        }

        // Open the browser against the created window object.
        var dlg = new NodeBrowser()
                           { Owner = System.Windows.Window.GetWindow(this), SelectedWindow = window };

        // Load the selected object.
        if (dlg.ShowDialog() == true)
        {
            var selected = dlg.SelectedNode;

            if (!(selected is null))
                this.LoadObject(selected);
        }
    }

    /// <summary>
    /// Gets the accessibility engine based on the specified automation engine.
    /// </summary>
    /// <param name="engine">The engine.</param>
    /// <returns>The accessibility engine.</returns>
    protected AccessibilityEngine GetAccessibilityEngine(Dissection.Fabric.AccessibilityEngine engine)
    {
        // Maps the binder's engine setting one to one onto the library's enum, with Any becoming
        // All.
        if (engine == Dissection.Fabric.AccessibilityEngine.Any)
        {
            return AccessibilityEngine.All;
        }

        if (engine == Dissection.Fabric.AccessibilityEngine.Java)
        {
            return AccessibilityEngine.Java;
        }

        if (engine == Dissection.Fabric.AccessibilityEngine.MSAA)
        {
            return AccessibilityEngine.MSAA;
        }

        if (engine == Dissection.Fabric.AccessibilityEngine.Office)
        {
            return AccessibilityEngine.Office;
        }

        if (engine == Dissection.Fabric.AccessibilityEngine.Uia)
        {
            return AccessibilityEngine.UIA;
        }

        // Any value not listed above maps to None.
        return AccessibilityEngine.None;
    }

    /// <summary>
    /// Handles a browse  button click.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">The event arguments.</param>
    protected virtual void BrowseButton_Click(Object sender, System.Windows.RoutedEventArgs e) => this.OpenObjectBrowser();

    /// <summary>
    /// Event handler for selection startedevent.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="args">The event arguments.</param>
    protected void ObjectSelector_SelectionStarted(Object sender, ObjectSelectionStartedEventArgs args)
    {
        // The pane's window is hidden while the user picks on screen and is shown again in
        // SelectionEnded.
        base.SetWindowVisibility(false);

        var selector = sender as ObjectSelector;

        // Match supported engine to the spy engine.
        selector.SupportedEngines = this.GetAccessibilityEngine(this.Binder.AccessibilityEngine);
    }

    /// <summary>
    /// Event handler for selection ended event.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="args">The event arguments.</param>
    protected void ObjectSelector_SelectionEnded(Object sender, ObjectSelectionEndedEventArgs args)
    {
        base.SetWindowVisibility(true);

        // The tracking expander is looked up by name and opened if it exists, so the newly loaded
        // filters are visible.
        var panel = this.FindName("expTracking") as System.Windows.Controls.Expander;
        if (!(panel is null))
            panel.IsExpanded = true;

        this.LoadObject(args.Selected);
    }
}
