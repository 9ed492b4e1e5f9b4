namespace BelveNex.Plugins.Dissection.Activities.BrowserSelenium
{
    public class AttachActivity { }
    public class BackActivity { }
    public class CloseActivity { }
    public class CloseOtherTabsActivity { }
    public class CloseTabActivity { }
    public class DuplicateTabActivity { }
    public class ExtractSourceActivity { }
    public class ForwardActivity { }
    public class GetUrlActivity { }
    public class InjectJavaScriptActivity { }
    public class NavigateActivity { }
    public class NewTabActivity { }
    public class OpenActivity { }
    public class RefreshActivity { }
    public class StateActivity { }
    public class SwitchTabActivity { }
    public class TabDetailsActivity { }

    /// <summary>What identifies the tab to switch to.</summary>
    public enum SwitchTabBy
    {
        Index,
        Title,
        Url
    }
}
