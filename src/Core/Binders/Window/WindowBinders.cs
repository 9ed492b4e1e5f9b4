/*
 * Holds the settings of the window steps. BamWindowBinder builds on DissectionBinder's title,
 * class and handle filters. It adds the objects a window must contain, whether hidden windows
 * count, and which variables and dataset receive the found window's title, class and handle. The
 * move, resize, focus, wait and exists binders add their own fields on top, while the window list
 * and loop binders stand apart on BinderBase, without the inherited filters.
 */
using System.Collections.ObjectModel;
using BelveNex.Plugins.Dissection.Activities.Window;
using BelveNex.Plugins.Dissection.Fabric.Windows;

namespace BelveNex.Plugins.Dissection.Binders.Window
{
    /// <summary>
    /// A window step: the window filters, the objects the window must contain, and the variables
    /// and dataset its title, class and handle are written to.
    /// </summary>
    public class BamWindowBinder : DissectionBinder, IWindowBinder
    {
        private bool mustContainObjects, includeHiddenWindows;
        private bool populateWindowTitle, populateWindowClass, populateWindowHandle, populateDataset;
        /// <summary>
        /// These hold variable names, unlike the inherited WindowTitle, WindowClass and
        /// WindowHandle, which hold the values searched for; each is paired with its Populate flag
        /// above.
        /// </summary>
        private string winTitle, winClass, winHandle, dataset;
        /// <summary>
        /// Starts on All, and through this property the binder meets IWindowBinder's
        /// AccessibilityEngine, so the object browser can search with it.
        /// </summary>
        private AccessibilityEngine accessibilityEngine = AccessibilityEngine.All;

        public bool MustContainObjects { get => mustContainObjects; set => Set(ref mustContainObjects, value); }
        /// <summary>
        /// Paired with MustContainObjects, which this binder doesn't enforce; the list is get-only
        /// and created once, so entries are added or removed in place.
        /// </summary>
        public ObservableCollection<ObjectPropertySetBinding> ObjectPropertySets { get; } = new ObservableCollection<ObjectPropertySetBinding>();
        public bool IncludeHiddenWindows { get => includeHiddenWindows; set => Set(ref includeHiddenWindows, value); }
        public bool PopulateWindowTitle { get => populateWindowTitle; set => Set(ref populateWindowTitle, value); }
        public bool PopulateWindowClass { get => populateWindowClass; set => Set(ref populateWindowClass, value); }
        public bool PopulateWindowHandle { get => populateWindowHandle; set => Set(ref populateWindowHandle, value); }
        public bool PopulateDataset { get => populateDataset; set => Set(ref populateDataset, value); }

        /// <summary>The variable that receives the window title.</summary>
        public string WinTitle { get => winTitle; set => Set(ref winTitle, value); }
        public string WinClass { get => winClass; set => Set(ref winClass, value); }
        public string WinHandle { get => winHandle; set => Set(ref winHandle, value); }
        public string Dataset { get => dataset; set => Set(ref dataset, value); }
        public AccessibilityEngine AccessibilityEngine { get => accessibilityEngine; set => Set(ref accessibilityEngine, value); }
    }

    public class BamMoveBinder : BamWindowBinder
    {
        private WindowPlacement placement;
        /// <summary>
        /// X and Y are text beside the WindowPlacement choice and stay stored whichever placement
        /// is picked.
        /// </summary>
        private string x, y;

        public WindowPlacement Placement { get => placement; set => Set(ref placement, value); }
        public string X { get => x; set => Set(ref x, value); }
        public string Y { get => y; set => Set(ref y, value); }
    }

    public class BamResizeBinder : BamWindowBinder
    {
        private string newWidth, newHeight;

        public string NewWidth { get => newWidth; set => Set(ref newWidth, value); }
        public string NewHeight { get => newHeight; set => Set(ref newHeight, value); }
    }

    public class BamFocusBinder : BamWindowBinder
    {
        private bool populateAppletDataset;
        private string appletDataset;

        public bool PopulateAppletDataset { get => populateAppletDataset; set => Set(ref populateAppletDataset, value); }
        public string AppletDataset { get => appletDataset; set => Set(ref appletDataset, value); }
    }

    public class BamWaitBinder : BamWindowBinder
    {
        private WindowCondition waitType;

        public WindowCondition WaitType { get => waitType; set => Set(ref waitType, value); }
    }

    public class BamWindowExistsBinder : BamWindowBinder
    {
        /// <summary>
        /// The property is named If while its field is condition; bindings and callers use If.
        /// </summary>
        private WindowCondition condition;

        /// <summary>The condition the step tests: the window exists, or does not.</summary>
        public WindowCondition If { get => condition; set => Set(ref condition, value); }
    }

    public class WindowListBinder : BinderBase
    {
        /// <summary>
        /// Derives from BinderBase rather than BamWindowBinder, so it carries no window filters;
        /// Dataset is its one setting.
        /// </summary>
        private string dataset;

        public string Dataset { get => dataset; set => Set(ref dataset, value); }
    }

    /// <summary>A loop over the matching windows, writing each handle to a variable.</summary>
    public class LoopWindowsBinder : BinderBase
    {
        private string resultVar, include, exclude, hwndVar, dataset;
        /// <summary>
        /// Each flag pairs with text: IsIncludeWindowsSet with Include, IsExcludeWindowsSet with
        /// Exclude, IsWindowHandleVariableSet with HwndVar and PopulateDataset with Dataset;
        /// clearing a flag keeps its text.
        /// </summary>
        private bool isIncludeWindowsSet, isExcludeWindowsSet, isWindowHandleVariableSet, populateDataset;
        /// <summary>
        /// A new binder sorts Unordered, the first member of LoopWindowsSortMode.
        /// </summary>
        private LoopWindowsSortMode sorting;

        public string ResultVar { get => resultVar; set => Set(ref resultVar, value); }
        public bool IsIncludeWindowsSet { get => isIncludeWindowsSet; set => Set(ref isIncludeWindowsSet, value); }
        public string Include { get => include; set => Set(ref include, value); }
        public bool IsExcludeWindowsSet { get => isExcludeWindowsSet; set => Set(ref isExcludeWindowsSet, value); }
        public string Exclude { get => exclude; set => Set(ref exclude, value); }
        public bool IsWindowHandleVariableSet { get => isWindowHandleVariableSet; set => Set(ref isWindowHandleVariableSet, value); }
        public string HwndVar { get => hwndVar; set => Set(ref hwndVar, value); }
        public bool PopulateDataset { get => populateDataset; set => Set(ref populateDataset, value); }
        public string Dataset { get => dataset; set => Set(ref dataset, value); }
        public LoopWindowsSortMode Sorting { get => sorting; set => Set(ref sorting, value); }
    }
}
