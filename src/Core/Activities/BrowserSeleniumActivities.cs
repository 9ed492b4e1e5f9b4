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

namespace BelveNex.Plugins.Dissection.Activities.BrowserSelenium
{
    public class CheckActivity { }
    public class ExtractTableActivity { }
    public class GetActivity { }
    public class SelectListItemActivity { }
    public class SelectMenuItemActivity { }
    public class SetActivity { }
    public class TriggerActivity { }

    /// <summary>What a check step does to the box: check or uncheck it, or check or uncheck it when an expression holds.</summary>
    public enum CheckAction
    {
        Check,
        Uncheck,
        CheckIf,
        UncheckIf
    }

    /// <summary>How the item is selected in the list: alone, added to or removed from the selection, or every item cleared.</summary>
    public enum ListItemSelectionMode
    {
        Select,
        Add,
        Remove,
        ClearAll
    }
}
