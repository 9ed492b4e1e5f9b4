namespace BelveNex.Plugins.Dissection.Binders
{
    /// <summary>The window a step works in: its title, class and handle, each used as a filter when ticked.</summary>
    public class DissectionBinder : BinderBase, IMultiObjectBinder
    {
        private string windowTitle = string.Empty;
        private string windowClass = string.Empty;
        private string windowHandle = string.Empty;
        private bool isFilteredByWindowTitle;
        private bool isFilteredByWindowClass;
        private bool isFilteredByWindowHandle;

        public string WindowTitle { get => windowTitle; set => Set(ref windowTitle, value); }
        public string WindowClass { get => windowClass; set => Set(ref windowClass, value); }

        /// <summary>The window's handle as decimal text.</summary>
        public string WindowHandle { get => windowHandle; set => Set(ref windowHandle, value); }

        public bool IsFilteredByWindowTitle { get => isFilteredByWindowTitle; set => SetFilter(ref isFilteredByWindowTitle, value); }
        public bool IsFilteredByWindowClass { get => isFilteredByWindowClass; set => SetFilter(ref isFilteredByWindowClass, value); }
        public bool IsFilteredByWindowHandle { get => isFilteredByWindowHandle; set => SetFilter(ref isFilteredByWindowHandle, value); }

        /// <summary>True while at least one window filter is ticked.</summary>
        public bool IsFilteringEnabled => IsFilteredByWindowTitle || IsFilteredByWindowClass || IsFilteredByWindowHandle;

        private void SetFilter(ref bool field, bool value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            Set(ref field, value, name);
            OnPropertyChanged(nameof(IsFilteringEnabled));
        }
    }

    /// <summary>The window filters and engine the object browser searches with.</summary>
    public interface IWindowBinder : IMultiObjectBinder
    {
        AccessibilityEngine AccessibilityEngine { get; }
    }

    /// <summary>The window filters the object specification dialog searches with.</summary>
    public interface IMultiObjectBinder
    {
        bool IsFilteredByWindowTitle { get; }
        bool IsFilteredByWindowClass { get; }
        bool IsFilteredByWindowHandle { get; }
        string WindowTitle { get; }
        string WindowClass { get; }
        string WindowHandle { get; }
    }
}
