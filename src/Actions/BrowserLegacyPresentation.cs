/*
 * Supplies the icons for the legacy browser action. Each fixed size is cut from the single
 * combined ActionWebBrowser icon through IconHelper, and the combined icon itself is returned as
 * the combo icon.
 */
using System.Drawing;
using BelveNex.Plugins.UI;

namespace BelveNex.Plugins.Dissection.UI.Actions
{
    [ActionPresentation(Presents = typeof(Plugins.Dissection.Actions.BrowserLegacyAction))]
    public class BrowserLegacyPresentation : ActionPresentation
    {
        /// <summary>
        /// Every read calls IconHelper again and nothing is cached here, so each access goes back
        /// to the resource.
        /// </summary>
        public override Icon ActionIcon16
        {
            get { return IconHelper.GetSize16(Resources.Plugins.Dissection.R.ActionWebBrowser); } 

        }

        public override Icon ActionIcon32
        {
            get { return IconHelper.GetSize32(Resources.Plugins.Dissection.R.ActionWebBrowser); }
        }

        public override Icon ActionIcon48
        {
            get { return IconHelper.GetSize48(Resources.Plugins.Dissection.R.ActionWebBrowser); }
        }

        public override Icon ActionIcon64
        {
            get { return IconHelper.GetSize64(Resources.Plugins.Dissection.R.ActionWebBrowser); }
        }

        public override Icon ActionIconCombo
        {
            get { return Resources.Plugins.Dissection.R.ActionWebBrowser; }
        }

        /// <summary>
        /// An empty string is returned, so this action gets no vector brush from this class.
        /// </summary>
        public override string VectorDrawingBrush
        {
            get { return string.Empty; }
        }
    }
}
