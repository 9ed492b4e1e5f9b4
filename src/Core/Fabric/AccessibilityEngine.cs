namespace BelveNex.Plugins.Dissection.Fabric
{
    /// <summary>The accessibility engine an interactivity step inspects its object with.</summary>
    public enum AccessibilityEngine
    {
        Any,
        Java,
        MSAA,
        Office,
        Uia
    }
}
