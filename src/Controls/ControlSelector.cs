/*
 * Declares the callback signature for reporting a picked LocatedElement.
 */
using BelveNex.Plugins.Dissection.Shelob;

namespace BelveNex.Plugins.Dissection.UI.Controls
{
    public delegate void HtmlControlPickedHandler(object sender, LocatedElement control);
}
