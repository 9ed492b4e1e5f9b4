namespace BelveNex.Plugins.Dissection
{
    /// <summary>The accessibility engines a window step may inspect its objects with.</summary>
    public enum AccessibilityEngine
    {
        All,
        MSAA,
        IA2,
        JAB,
        UIA
    }
}
