/*
 * Holds the Dissection plug-in's user-facing validation and error texts as compile-time constants,
 * and loads its action icons from resources embedded in the same assembly. Each icon property
 * calls LoadIcon on every read, so each read opens the resource stream again and returns a new
 * Icon instance. One text, SpecifyValidPropertyValue_f, is a composite format string with one
 * placeholder.
 */
using System.Drawing;

namespace BelveNex.Resources.Plugins.Dissection
{
    /// <summary>The Dissection plug-in's strings and icons.</summary>
    public static class R
    {
        /// <summary>
        /// Const values are copied into every assembly that uses them when it is compiled, so a
        /// changed text shows in another assembly only after that assembly is rebuilt.
        /// </summary>
        public const string ErrorCreatingIWindow = "Could not read the objects of the matching window.";
        public const string JABWarning = "The Java Access Bridge is not enabled, so Java applications cannot be inspected. Enable it in the Windows accessibility settings.";
        public const string NoMatches = "No matches";
        public const string ObjectBrowserNoMatchingWindows = "No open window matches the window filters.";
        public const string SelectAtLeastOneObject = "Add at least one object, or clear 'Must contain objects'.";
        public const string SpecifyDataset = "Please specify a dataset name.";
        public const string SpecifyEnableAtLeastOneProperty = "Please enable at least one property.";
        public const string SpecifyIndentLevel = "Please specify the indent level.";
        public const string SpecifyKeystrokes = "Please specify the keystrokes to send.";
        public const string SpecifyObjectClass = "Please specify the object class.";
        public const string SpecifyObjectFilter = "Please tick at least one object criterion.";
        public const string SpecifyObjectName = "Please specify the object name.";
        public const string SpecifyObjectPosition = "Please specify both the X and the Y position.";
        public const string SpecifyObjectType = "Please specify the object type.";
        public const string SpecifyObjectValue = "Please specify the object value.";
        public const string SpecifyPeriodInMs = "Please specify a period in milliseconds.";
        public const string SpecifyTextToSelect = "Please specify the text of the item to select.";
        public const string SpecifyValidCoordinate = "Please specify a valid coordinate.";
        public const string SpecifyValidDataset = "Please specify a valid dataset name.";
        public const string SpecifyValidExclusions = "Please specify what to exclude.";
        public const string SpecifyValidExpression = "Please specify a valid expression.";
        public const string SpecifyValidInclusions = "Please specify what to include.";
        public const string SpecifyValidKey = "Please tick at least one key (Alt, AltGr, Ctrl, Shift or Win).";
        public const string SpecifyValidLevel = "Please specify a valid item level.";
        public const string SpecifyValidParameter = "Please specify the text of the item.";
        /// <summary>
        /// Composite format string with one placeholder: string.Format(SpecifyValidPropertyValue_f,
        /// "Name") gives "Please specify a value for the property 'Name'."
        /// </summary>
        public const string SpecifyValidPropertyValue_f = "Please specify a value for the property '{0}'.";
        public const string SpecifyValidSize = "Please specify a valid size.";
        public const string SpecifyValidVariable = "Please specify a valid variable.";
        public const string SpecifyVariable = "Please specify a variable name.";
        public const string SpecifyWindowFilter = "Please tick at least one window filter.";
        public const string SpecifyWindowFilterValue = "Please specify a value for the ticked window filter.";

        /// <summary>
        /// These getters hold no cached value, so reading ActionInput twice gives two distinct Icon
        /// objects built from the same embedded resource.
        /// </summary>
        public static Icon ActionInput { get { return LoadIcon("ActionInput"); } }
        public static Icon ActionInteractivity { get { return LoadIcon("ActionInteractivity"); } }
        public static Icon ActionWebBrowser { get { return LoadIcon("ActionWebBrowser"); } }
        public static Icon ActionWebBrowserSelenium { get { return LoadIcon("ActionWebBrowserSelenium"); } }
        public static Icon ActionWindow { get { return LoadIcon("ActionWindow"); } }

        /// <summary>
        /// The resource name is built as "Icons." + name + ".ico", so "ActionWindow" looks up
        /// "Icons.ActionWindow.ico". If no embedded resource has that name,
        /// GetManifestResourceStream returns null and the Icon constructor throws instead of
        /// returning an icon.
        /// </summary>
        private static Icon LoadIcon(string name)
        {
            // The using block disposes the stream as soon as the constructor returns, so the Icon
            // must have read its data from the stream during construction.
            using (var stream = typeof(R).Assembly.GetManifestResourceStream("Icons." + name + ".ico"))
                return new Icon(stream);
        }
    }
}
