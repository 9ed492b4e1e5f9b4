namespace BelveNex.Plugins.Dissection
{
    /// <summary>The definition of the Dissection plug-in, named by its presentation.</summary>
    public class DissectionInfo
    {
    }
}
