using BelveNex.Plugins.Dissection.Activities.BrowserSelenium;

namespace BelveNex.Plugins.Dissection.Binders.BrowserSelenium
{
    public class BackBinder : SessionBinder { }
    public class CloseBinder : SessionBinder { }
    public class CloseOtherTabsBinder : SessionBinder { }
    public class CloseTabBinder : SessionBinder { }
    public class DuplicateTabBinder : SessionBinder { }
    public class ForwardBinder : SessionBinder { }
    public class RefreshBinder : SessionBinder { }

    public class ExtractSourceBinder : Browser.ExtractSourceBinder { }
    public class GetUrlBinder : Browser.ExtractSourceBinder { }
    public class NavigateBinder : Browser.NavigateBinder { }
    public class NewTabBinder : Browser.NavigateBinder { }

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

    /// <summary>Attaching to an open browser, which may be closed when the script ends.</summary>
    public class AttachBinder : Browser.AttachBinder
    {
        private bool closeAfterCompletion;

        public bool CloseAfterCompletion { get => closeAfterCompletion; set => Set(ref closeAfterCompletion, value); }
    }

    /// <summary>Opening a browser through WebDriver, with its mode, profile and extensions.</summary>
    public class OpenBinder : Browser.OpenBinder
    {
        private string windowHandle, userProfile, extensions;
        private bool ieMode, closeAfterCompletion, useUserProfile;

        public bool IEMode { get => ieMode; set => Set(ref ieMode, value); }
        public bool CloseAfterCompletion { get => closeAfterCompletion; set => Set(ref closeAfterCompletion, value); }

        /// <summary>The handle of the opened browser's window as decimal text; empty when none is known.</summary>
        public string WindowHandle { get => windowHandle; set => Set(ref windowHandle, value); }
        public bool UseUserProfile { get => useUserProfile; set => Set(ref useUserProfile, value); }

        /// <summary>The profile's folder when stored; its display name while the pane edits it.</summary>
        public string UserProfile { get => userProfile; set => Set(ref userProfile, value); }

        /// <summary>The extensions to load, separated by '|'.</summary>
        public string Extensions { get => extensions; set => Set(ref extensions, value); }
    }
}
