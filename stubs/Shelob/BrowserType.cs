// Stand-in for the browser-automation engine: the browsers it knows.
namespace BelveNex.Plugins.Dissection.Shelob
{
    public enum BrowserType
    {
        None,
        InternetExplorer,
        Chrome,
        Edge,
        Firefox
    }
}
