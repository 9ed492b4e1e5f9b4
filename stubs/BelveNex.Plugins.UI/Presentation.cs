// Stand-in for the designer's plug-in framework: presentation attributes and bases the host finds
// by reflection, and the icon sizing helper.
using System;
using System.Drawing;

namespace BelveNex.Plugins.UI
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginPresentationAttribute : Attribute
    {
        public Type Ui { get; set; }
    }

    /// <summary>Base of a plug-in's presentation; the host creates it when it loads the plug-in.</summary>
    public class AmPresentation
    {
        /// <summary>The designer's main window, which the host sets.</summary>
        public IntPtr MainWindowHandle { get; set; }
    }

    /// <summary>The action a pane's step belongs to, as the host hands it to the pane.</summary>
    public class ActionContext
    {
        public ActionContext(AmPresentation presentation)
        {
            Presentation = presentation;
        }

        public AmPresentation Presentation { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActionPresentationAttribute : Attribute
    {
        public Type Presents { get; set; }
    }

    /// <summary>The icons the designer shows for one action.</summary>
    public abstract class ActionPresentation
    {
        public abstract Icon ActionIcon16 { get; }
        public abstract Icon ActionIcon32 { get; }
        public abstract Icon ActionIcon48 { get; }
        public abstract Icon ActionIcon64 { get; }
        public abstract Icon ActionIconCombo { get; }
        public abstract string VectorDrawingBrush { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityPresentationAttribute : Attribute
    {
        public Type Presents { get; set; }
        public bool AutowireBinder { get; set; }
    }

    public static class IconHelper
    {
        public static Icon GetSize16(Icon icon) { return new Icon(icon, 16, 16); }
        public static Icon GetSize32(Icon icon) { return new Icon(icon, 32, 32); }
        public static Icon GetSize48(Icon icon) { return new Icon(icon, 48, 48); }
        public static Icon GetSize64(Icon icon) { return new Icon(icon, 64, 64); }
    }
}
