using BelveNex.Plugins.Dissection.Activities.BrowserSelenium;
using BelveNex.Plugins.Dissection.Shelob;

namespace BelveNex.Plugins.Dissection.Binders.BrowserSelenium
{
    /// <summary>A step on a browser session, named by the step that opened or attached to it.</summary>
    public class SessionBinder : BinderBase
    {
        private string sessionName;

        public string SessionName { get => sessionName; set => Set(ref sessionName, value); }
    }

    public class BackBinder : SessionBinder { }
    public class CloseBinder : SessionBinder { }
    public class CloseOtherTabsBinder : SessionBinder { }
    public class CloseTabBinder : SessionBinder { }
    public class DuplicateTabBinder : SessionBinder { }
    public class ForwardBinder : SessionBinder { }
    public class RefreshBinder : SessionBinder { }

    /// <summary>A step that writes something of the session's page to a variable.</summary>
    public class ExtractSourceBinder : SessionBinder
    {
        private string resultVariable;

        public string ResultVariable { get => resultVariable; set => Set(ref resultVariable, value); }
    }

    public class GetUrlBinder : ExtractSourceBinder { }

    public class NavigateBinder : SessionBinder
    {
        private string url;

        public string Url { get => url; set => Set(ref url, value); }
    }

    public class NewTabBinder : NavigateBinder { }

    public class StateBinder : SessionBinder
    {
        private bool delay;
        private string waitTime;

        /// <summary>Whether the step waits longer than the page takes to load.</summary>
        public bool Delay { get => delay; set => Set(ref delay, value); }
        public string WaitTime { get => waitTime; set => Set(ref waitTime, value); }
    }

    public class SwitchTabBinder : SessionBinder
    {
        private SwitchTabBy by;
        private string value;

        public SwitchTabBy By { get => by; set => Set(ref by, value); }
        public string Value { get => value; set => Set(ref this.value, value); }
    }

    public class TabDetailsBinder : SessionBinder
    {
        private string dsName;

        public string DsName { get => dsName; set => Set(ref dsName, value); }
    }

    /// <summary>Whether the script is written in the step or read from a file.</summary>
    public enum ScriptType
    {
        Embedded,
        External
    }

    public class InjectJavaScriptBinder : SessionBinder
    {
        private ScriptType scriptType;
        private string script, filename, resultDataset;

        public ScriptType ScriptType { get => scriptType; set => Set(ref scriptType, value); }
        public string Script { get => script; set => Set(ref script, value); }

        /// <summary>The script file; blank when the script is embedded.</summary>
        public string Filename { get => filename; set => Set(ref filename, value); }
        public string ResultDataset { get => resultDataset; set => Set(ref resultDataset, value); }
    }

    /// <summary>Attaching to an open browser: the session it is known by and the criteria that find its window.</summary>
    public class AttachBinder : SessionBinder
    {
        private BrowserType browserType;
        private string windowHandle, windowTitle, url;
        private bool matchByWindowHandle, matchByWindowTitle, matchByUrl, closeAfterCompletion;

        public BrowserType BrowserType { get => browserType; set => Set(ref browserType, value); }
        public bool CloseAfterCompletion { get => closeAfterCompletion; set => Set(ref closeAfterCompletion, value); }
        public bool MatchByWindowHandle { get => matchByWindowHandle; set => Set(ref matchByWindowHandle, value); }

        /// <summary>The window's handle as decimal text.</summary>
        public string WindowHandle { get => windowHandle; set => Set(ref windowHandle, value); }
        public bool MatchByWindowTitle { get => matchByWindowTitle; set => Set(ref matchByWindowTitle, value); }
        public string WindowTitle { get => windowTitle; set => Set(ref windowTitle, value); }
        public bool MatchByUrl { get => matchByUrl; set => Set(ref matchByUrl, value); }
        public string Url { get => url; set => Set(ref url, value); }
    }

    /// <summary>Opening a browser on a URL, as a session, with the window details written to variables.</summary>
    public class OpenBinder : SessionBinder
    {
        private BrowserType browserType;
        private string url, windowHandle, userProfile, extensions, varWinClass, varWinHndl, dsStats, varWinTitle;
        private bool ieMode, closeAfterCompletion, useUserProfile, populateWinClass, populateWinHndl, populateDs, populateWinTitle;

        public BrowserType BrowserType { get => browserType; set => Set(ref browserType, value); }
        public string Url { get => url; set => Set(ref url, value); }
        public bool IEMode { get => ieMode; set => Set(ref ieMode, value); }
        public bool CloseAfterCompletion { get => closeAfterCompletion; set => Set(ref closeAfterCompletion, value); }

        /// <summary>The handle of the opened browser's window as decimal text; empty when none is known.</summary>
        public string WindowHandle { get => windowHandle; set => Set(ref windowHandle, value); }
        public bool PopulateWinClass { get => populateWinClass; set => Set(ref populateWinClass, value); }
        public string VarWinClass { get => varWinClass; set => Set(ref varWinClass, value); }
        public bool PopulateWinHndl { get => populateWinHndl; set => Set(ref populateWinHndl, value); }
        public string VarWinHndl { get => varWinHndl; set => Set(ref varWinHndl, value); }
        public bool PopulateDs { get => populateDs; set => Set(ref populateDs, value); }
        public string DsStats { get => dsStats; set => Set(ref dsStats, value); }
        public bool PopulateWinTitle { get => populateWinTitle; set => Set(ref populateWinTitle, value); }
        public string VarWinTitle { get => varWinTitle; set => Set(ref varWinTitle, value); }
        public bool UseUserProfile { get => useUserProfile; set => Set(ref useUserProfile, value); }

        /// <summary>The profile's folder when stored; its display name while the pane edits it.</summary>
        public string UserProfile { get => userProfile; set => Set(ref userProfile, value); }

        /// <summary>The extensions to load, separated by '|'.</summary>
        public string Extensions { get => extensions; set => Set(ref extensions, value); }
    }
}
