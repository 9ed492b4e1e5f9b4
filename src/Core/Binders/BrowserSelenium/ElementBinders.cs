using BelveNex.Plugins.Dissection.Activities.BrowserSelenium;

namespace BelveNex.Plugins.Dissection.Binders.BrowserSelenium
{
    /// <summary>A step on one element of a session's page, found by the element locator's criteria.</summary>
    public class BrowserBinder : ElementBinder
    {
    }

    public class CheckBinder : BrowserBinder
    {
        private CheckAction checkActionMode;
        private string checkIf, uncheckIf;

        public CheckAction CheckActionMode { get => checkActionMode; set => Set(ref checkActionMode, value); }
        public string CheckIf { get => checkIf; set => Set(ref checkIf, value); }
        public string UncheckIf { get => uncheckIf; set => Set(ref uncheckIf, value); }
    }

    public class ExtractTableBinder : BrowserBinder
    {
        private string dsName;

        public string DsName { get => dsName; set => Set(ref dsName, value); }
    }

    public class GetBinder : BrowserBinder
    {
        private bool copyInnerText, copyInnerHtml, copyTag, copyAttr, getSingle = true, getMulti;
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

    /// <summary>Choosing an item of a menu: its text, and how long to wait for it.</summary>
    public class SelectMenuItemBinder : BrowserBinder
    {
        private string textOfItem, waitUnits;
        private bool waitFor;

        public string TextOfItem { get => textOfItem; set => Set(ref textOfItem, value); }
        public bool WaitFor { get => waitFor; set => Set(ref waitFor, value); }

        /// <summary>How long to wait for the item.</summary>
        public string WaitUnits { get => waitUnits; set => Set(ref waitUnits, value); }
    }

    public class SelectListItemBinder : SelectMenuItemBinder
    {
        private ListItemSelectionMode selectionMode;

        public ListItemSelectionMode SelectionMode { get => selectionMode; set => Set(ref selectionMode, value); }
    }

    public class SetBinder : BrowserBinder
    {
        private bool copyInnerText, copyInnerHtml, copyAttr, disguiseValue, setMulti;
        private string attrName, newValue;

        public bool CopyInnerText { get => copyInnerText; set => Set(ref copyInnerText, value); }
        public bool CopyInnerHtml { get => copyInnerHtml; set => Set(ref copyInnerHtml, value); }
        public bool CopyAttr { get => copyAttr; set => Set(ref copyAttr, value); }
        public string AttrName { get => attrName; set => Set(ref attrName, value); }

        /// <summary>The value written into the element.</summary>
        public string NewValue { get => newValue; set => Set(ref newValue, value); }

        /// <summary>Whether the value is shown masked.</summary>
        public bool DisguiseValue { get => disguiseValue; set => Set(ref disguiseValue, value); }
        public bool SetMulti { get => setMulti; set => Set(ref setMulti, value); }
    }

    /// <summary>Clicking the element: which button, how, and what happens after.</summary>
    public class TriggerBinder : BrowserBinder
    {
        private bool leftClick = true, rightClick, singleClick = true, doubleClick, holdClick, releaseClick, waitPostTrigger, throwError;

        public bool LeftClick { get => leftClick; set => Set(ref leftClick, value); }
        public bool RightClick { get => rightClick; set => Set(ref rightClick, value); }
        public bool SingleClick { get => singleClick; set => Set(ref singleClick, value); }
        public bool DoubleClick { get => doubleClick; set => Set(ref doubleClick, value); }
        public bool HoldClick { get => holdClick; set => Set(ref holdClick, value); }
        public bool ReleaseClick { get => releaseClick; set => Set(ref releaseClick, value); }
        public bool WaitPostTrigger { get => waitPostTrigger; set => Set(ref waitPostTrigger, value); }

        /// <summary>Whether the step fails when the element cannot be clicked.</summary>
        public bool ThrowError { get => throwError; set => Set(ref throwError, value); }
    }
}
