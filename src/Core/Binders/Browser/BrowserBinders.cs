using BelveNex.Plugins.Dissection.Shelob;

namespace BelveNex.Plugins.Dissection.Binders.Browser
{
    /// <summary>Attaching to an open browser: the session it is known by and the criteria that find its window.</summary>
    public class AttachBinder : SessionBinder
    {
        // A new step starts on Chrome, as a new Open step does.
        private BrowserType browserType = BrowserType.Chrome;
        private string windowHandle, windowTitle, url;
        private bool matchByWindowHandle, matchByWindowTitle, matchByUrl;

        public BrowserType BrowserType { get => browserType; set => Set(ref browserType, value); }
        public bool MatchByWindowHandle { get => matchByWindowHandle; set => Set(ref matchByWindowHandle, value); }

        /// <summary>The window's handle as decimal text.</summary>
        public string WindowHandle { get => windowHandle; set => Set(ref windowHandle, value); }
        public bool MatchByWindowTitle { get => matchByWindowTitle; set => Set(ref matchByWindowTitle, value); }
        public string WindowTitle { get => windowTitle; set => Set(ref windowTitle, value); }
        public bool MatchByUrl { get => matchByUrl; set => Set(ref matchByUrl, value); }
        public string Url { get => url; set => Set(ref url, value); }
    }

    /// <summary>A step on one element of a page, with the browser and the URL the element locator opens.</summary>
    public class BrowserBinder : ElementBinder
    {
        private string url;
        private BrowserType browserType;

        public BrowserType BrowserType { get => browserType; set => Set(ref browserType, value); }
        public string Url { get => url; set => Set(ref url, value); }
    }

    public class GetBinder : BrowserBinder
    {
        private bool copyInnerText, copyInnerHtml, copyTag, copyAttr, getSingle, getMulti;
        private string attrName, getVarName, getDsName;

        public bool CopyInnerText { get => copyInnerText; set => Set(ref copyInnerText, value); }
        public bool CopyInnerHtml { get => copyInnerHtml; set => Set(ref copyInnerHtml, value); }
        public bool CopyTag { get => copyTag; set => Set(ref copyTag, value); }
        public bool CopyAttr { get => copyAttr; set => Set(ref copyAttr, value); }
        public string AttrName { get => attrName; set => Set(ref attrName, value); }
        public bool GetSingle { get => getSingle; set => Set(ref getSingle, value); }
        public string GetVarName { get => getVarName; set => Set(ref getVarName, value); }
        public bool GetMulti { get => getMulti; set => Set(ref getMulti, value); }
        public string GetDsName { get => getDsName; set => Set(ref getDsName, value); }
    }

    public class SetBinder : BrowserBinder
    {
        private bool copyInnerText, copyInnerHtml, copyAttr, disguise, setMulti;
        private string attrName, setVarName;

        public bool CopyInnerText { get => copyInnerText; set => Set(ref copyInnerText, value); }
        public bool CopyInnerHtml { get => copyInnerHtml; set => Set(ref copyInnerHtml, value); }
        public bool CopyAttr { get => copyAttr; set => Set(ref copyAttr, value); }
        public string AttrName { get => attrName; set => Set(ref attrName, value); }

        /// <summary>The variable whose value is written into the element.</summary>
        public string SetVarName { get => setVarName; set => Set(ref setVarName, value); }
        public bool Disguise { get => disguise; set => Set(ref disguise, value); }
        public bool SetMulti { get => setMulti; set => Set(ref setMulti, value); }
    }

    public class TriggerBinder : BrowserBinder
    {
        private bool doubleClick, waitPostTrigger;

        public bool DoubleClick { get => doubleClick; set => Set(ref doubleClick, value); }
        public bool WaitPostTrigger { get => waitPostTrigger; set => Set(ref waitPostTrigger, value); }
    }

    public class ExtractTableBinder : BrowserBinder
    {
        private string dsName;

        public string DsName { get => dsName; set => Set(ref dsName, value); }
    }

    public class CloseBinder : SessionBinder
    {
    }

    /// <summary>A step that writes something of the session's page to a variable.</summary>
    public class ExtractSourceBinder : CloseBinder
    {
        private string resultVariable;

        public string ResultVariable { get => resultVariable; set => Set(ref resultVariable, value); }
    }

    public class GetUrlBinder : ExtractSourceBinder
    {
    }

    public class NavigateBinder : CloseBinder
    {
        private string url;

        public string Url { get => url; set => Set(ref url, value); }
    }

    public class StateBinder : CloseBinder
    {
        private bool waitAdditional;
        private string waitTime;

        public bool WaitAdditional { get => waitAdditional; set => Set(ref waitAdditional, value); }
        public string WaitTime { get => waitTime; set => Set(ref waitTime, value); }
    }

    /// <summary>Opening a browser on a URL, as a session, with the window details written to variables.</summary>
    public class OpenBinder : SessionBinder
    {
        private BrowserType browserType;
        private string url, varWinClass, dsStats, varWinHndl, varWinTitle;
        private bool populateWinClass, populateDs, populateWinHndl, populateWinTitle;

        public BrowserType BrowserType { get => browserType; set => Set(ref browserType, value); }
        public string Url { get => url; set => Set(ref url, value); }
        public bool PopulateWinClass { get => populateWinClass; set => Set(ref populateWinClass, value); }
        public string VarWinClass { get => varWinClass; set => Set(ref varWinClass, value); }
        public bool PopulateDs { get => populateDs; set => Set(ref populateDs, value); }
        public string DsStats { get => dsStats; set => Set(ref dsStats, value); }
        public bool PopulateWinHndl { get => populateWinHndl; set => Set(ref populateWinHndl, value); }
        public string VarWinHndl { get => varWinHndl; set => Set(ref varWinHndl, value); }
        public bool PopulateWinTitle { get => populateWinTitle; set => Set(ref populateWinTitle, value); }
        public string VarWinTitle { get => varWinTitle; set => Set(ref varWinTitle, value); }
    }
}
