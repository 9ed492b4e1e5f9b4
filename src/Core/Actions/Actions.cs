namespace BelveNex.Plugins.Dissection.Actions
{
    /// <summary>The browser action (Selenium).</summary>
    public class BrowserAction
    {
    }

    /// <summary>The legacy browser action.</summary>
    public class BrowserLegacyAction
    {
    }

    public class InputAction
    {
    }

    public class InteractivityAction
    {
    }

    public class WindowAction
    {
    }
}
