namespace BelveNex.Plugins.Dissection.Activities.Browser
{
    public class AttachActivity { }
    public class CloseActivity { }
    public class ExtractSourceActivity { }
    public class ExtractTableActivity { }
    public class GetActivity { }
    public class GetUrlActivity { }
    public class NavigateActivity { }
    public class OpenActivity { }
    public class SetActivity { }
    public class StateActivity { }
    public class TriggerActivity { }
}
