/*
 * Holds the web browser steps' validation and error texts as compile-time constants, with no icons
 * beside them. Two texts, ElementsCurrentlyMatching and ErrorInvalidAttrName, are composite format
 * strings with one {0} placeholder each. The rest are used as they stand.
 */
namespace BelveNex.Resources.Plugins.Web
{
    /// <summary>The strings of the web (browser) steps.</summary>
    public static class R
    {
        /// <summary>
        /// This class and the Dissection plug-in's resource class are both named R in different
        /// namespaces, so a file that imports both namespaces must qualify which R it means.
        /// </summary>
        public const string BrowserErrorDialogTitle = "Browser error";
        public const string BrowserInvalidAttachActivity = "The stored browser cannot be automated; please choose another.";
        /// <summary>
        /// Format string whose placeholder takes the number of matches:
        /// string.Format(ElementsCurrentlyMatching, 3) gives "3 element(s) currently match."
        /// </summary>
        public const string ElementsCurrentlyMatching = "{0} element(s) currently match.";
        public const string ErrorAdapterCreateFailed = "Could not connect to the browser.";
        public const string ErrorAtLeastOneAttachCriterium = "Please tick and fill at least one criterion: window title, window handle or URL.";
        public const string ErrorBrowserAutoObjectCreateFailed = "Could not attach to the browser.";
        public const string ErrorBrowserNotFound = "The selected browser is not installed.";
        public const string ErrorBrowserUnsupported = "This window is not a supported browser.";
        /// <summary>
        /// Format string for a name that was given but is not valid:
        /// string.Format(ErrorInvalidAttrName, "data-x") gives "The attribute name 'data-x' is not
        /// valid." ErrorInvalidAttributeName, below, has no placeholder and is for a name that is
        /// missing.
        /// </summary>
        public const string ErrorInvalidAttrName = "The attribute name '{0}' is not valid.";
        public const string ErrorInvalidAttributeName = "Please specify an attribute name.";
        public const string ErrorInvalidContents = "Please specify the contents to match.";
        public const string ErrorInvalidIdentifier = "Please specify the element's ID.";
        public const string ErrorInvalidMatchCondition = "A ticked criterion needs a value.";
        public const string ErrorInvalidMatchNumber = "Please specify a valid occurrence number.";
        public const string ErrorInvalidTag = "Please specify the element's tag.";
        public const string ErrorInvalidUrl = "Please specify a valid URL.";
        public const string ErrorJSshNotRunning = "The browser's script host is not running.";
        public const string ErrorMissingAttributes = "Please add at least one attribute.";
        public const string ErrorMissingCriteria = "Please tick at least one search criterion.";
        /// <summary>
        /// This has the same wording as the Dissection plug-in's SpecifyDataset, and
        /// SpecifyValidExpression here matches its namesake there. They are separate constants, so
        /// editing the text in one class leaves the other unchanged.
        /// </summary>
        public const string ErrorMissingDataSet = "Please specify a dataset name.";
        public const string ErrorMissingNameAttribute = "Please specify the element's name.";
        public const string ErrorMissingSessionName = "Please specify a session name.";
        public const string ErrorMissingTab = "Please specify the tab to switch to.";
        public const string ErrorMissingValue = "Please specify a value.";
        public const string ErrorMissingVariable = "Please specify a variable name.";
        public const string ErrorMissingWaitTime = "Please specify the wait time.";
        public const string ErrorMissingWinClassVar = "Please specify a variable for the window class.";
        public const string ErrorMissingWinHandleVar = "Please specify a variable for the window handle.";
        public const string ErrorMissingWinTitleVar = "Please specify a variable for the window title.";
        public const string SpecifyValidDelay = "Please specify a valid delay.";
        public const string SpecifyValidExpression = "Please specify a valid expression.";
        public const string UserProfileMissingErrorMessage = "Please select a user profile.";
    }
}
