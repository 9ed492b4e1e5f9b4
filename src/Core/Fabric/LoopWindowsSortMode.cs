namespace BelveNex.Plugins.Dissection.Fabric.Windows
{
    /// <summary>The order in which a loop visits the matching windows.</summary>
    public enum LoopWindowsSortMode
    {
        Unordered,
        Title,
        Class,
        Handle
    }
}
