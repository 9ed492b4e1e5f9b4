// Stand-in for the designer's plug-in framework: presentation attributes and bases the host finds
// by reflection, and the icon sizing helper.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelveNex.ActionPlugin;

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

        /// <summary>What the plug-in asks of the designer.</summary>
        public ActionCallback Callback { get; } = new ActionCallback();
    }

    /// <summary>The designer's answers about the script being edited.</summary>
    public class ActionCallback
    {
        /// <summary>The definitions of the steps of the action that create the session, in script order;
        /// the stand-in holds no script, so it has none.</summary>
        public IEnumerable<string> GetActionSessionDefinitions(object tag, string sessionName)
        {
            return Enumerable.Empty<string>();
        }
    }

    /// <summary>The action and step a pane edits, as the host hands them to the pane.</summary>
    public class ActionContext
    {
        public ActionContext(AmPresentation presentation, ActivityInfo info)
        {
            Presentation = presentation;
            Info = info;
        }

        public AmPresentation Presentation { get; }
        public ActivityInfo Info { get; }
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

namespace BelveNex.ActionPlugin
{
    /// <summary>The step being edited: its activity and the tag of its action.</summary>
    public class ActivityInfo
    {
        private readonly Type activity;

        public ActivityInfo(Type activity, object tag)
        {
            this.activity = activity;
            Tag = tag;
        }

        public object Tag { get; }

        public ActivityMetadata GetMetadata()
        {
            return new ActivityMetadata(activity.Name);
        }
    }

    public class ActivityMetadata
    {
        public ActivityMetadata(string helpId)
        {
            HelpId = helpId;
        }

        /// <summary>The help topic of the activity.</summary>
        public string HelpId { get; }
    }
}
