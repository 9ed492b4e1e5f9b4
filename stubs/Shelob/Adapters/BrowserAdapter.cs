// Stand-in for the browser-automation engine's browser adapter: it drives no browser and
// answers plainly, so the panes can run.
namespace BelveNex.Plugins.Dissection.Shelob.Adapters
{
    public abstract class BrowserAdapter
    {
        /// <summary>Every browser the engine knows can be automated; None cannot.</summary>
        public static bool SupportsAutomation(BrowserType type)
        {
            return type != BrowserType.None;
        }
    }
}
