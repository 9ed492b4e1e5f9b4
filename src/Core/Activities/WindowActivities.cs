namespace BelveNex.Plugins.Dissection.Activities.Window
{
    public class BamCloseActivity { }
    public class BamFocusActivity { }
    public class BamHideActivity { }
    public class BamMaximizeActivity { }
    public class BamMinimizeActivity { }
    public class BamMoveActivity { }
    public class BamResizeActivity { }
    public class BamRestoreActivity { }
    public class BamUnhideActivity { }
    public class BamWaitActivity { }
    public class BamWindowExistsActivity { }
    public class LoopWindowsActivity { }
    public class WindowListActivity { }

    /// <summary>Where a moved window goes: to the given screen position, or to a place on the screen.</summary>
    public enum WindowPlacement
    {
        ScreenPosition,
        Center,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    /// <summary>Whether the matching window is to exist or not (waited for, or tested).</summary>
    public enum WindowCondition
    {
        Exists,
        DoesNotExist
    }
}
