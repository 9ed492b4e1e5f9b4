// Stand-in for the designer maker's Win32 helpers: the constants of user32 they take.
namespace BelveNex.Utilities.WinApi.Enum
{
    public enum GWL
    {
        GWL_STYLE = -16
    }

    public enum WindowsWindowStyles : uint
    {
        WS_MAXIMIZEBOX = 0x00010000,
        WS_MINIMIZEBOX = 0x00020000
    }

    /// <summary>ShowWindow commands, under both of the names callers use.</summary>
    public enum SW
    {
        SW_HIDE = 0,
        SW_SHOW = 5,
        SW_MINIMIZE = 6,
        SW_RESTORE = 9,
        HIDE = SW_HIDE,
        SHOW = SW_SHOW,
        MINIMIZE = SW_MINIMIZE,
        RESTORE = SW_RESTORE
    }

    [System.Flags]
    public enum SWP : uint
    {
        SWP_NOSIZE = 0x0001,
        SWP_NOMOVE = 0x0002,
        SWP_NOACTIVATE = 0x0010
    }

    public enum GA
    {
        PARENT = 1,
        ROOT = 2
    }
}
