using System.Drawing;

namespace BelveNex.Resources.Plugins.Dissection
{
    /// <summary>The Dissection plug-in's strings and icons.</summary>
    public static class R
    {
        public static Icon ActionInput { get { return LoadIcon("ActionInput"); } }
        public static Icon ActionInteractivity { get { return LoadIcon("ActionInteractivity"); } }
        public static Icon ActionWebBrowser { get { return LoadIcon("ActionWebBrowser"); } }
        public static Icon ActionWebBrowserSelenium { get { return LoadIcon("ActionWebBrowserSelenium"); } }
        public static Icon ActionWindow { get { return LoadIcon("ActionWindow"); } }

        private static Icon LoadIcon(string name)
        {
            using (var stream = typeof(R).Assembly.GetManifestResourceStream("Icons." + name + ".ico"))
                return new Icon(stream);
        }
    }
}
