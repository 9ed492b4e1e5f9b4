// Stand-in for the browser-automation engine: the browsers it knows.
using BelveNex.Plugins.EnumAttributes;

namespace BelveNex.Plugins.Dissection.Shelob
{
    public enum BrowserType
    {
        None,
        [Label("Internet Explorer")] InternetExplorer,
        [Label("Google Chrome")] Chrome,
        [Label("Microsoft Edge")] Edge,
        [Label("Mozilla Firefox")] Firefox
    }
}
