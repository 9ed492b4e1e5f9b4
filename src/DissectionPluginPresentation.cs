/*
 * Empty class whose attributes give the Dissection plugin presentation a fixed COM GUID, a dual
 * class interface and the WPF UI.
 */
using System;
using System.Runtime.InteropServices;
namespace BelveNex.Plugins.Dissection.UI
{
    [Guid("9DE706B7-32DF-4DF5-B26C-D49A1FB441D3"), ClassInterface(ClassInterfaceType.AutoDual), Plugin(DefinedBy = typeof(DissectionInfo)), BelveNex.Plugins.UI.PluginPresentation(Ui = typeof(BelveNex.Plugins.UI.WPF.WpfUi))]
    public class DissectionPluginPresentation : BelveNex.Plugins.UI.AmPresentation
    {
    }
}
