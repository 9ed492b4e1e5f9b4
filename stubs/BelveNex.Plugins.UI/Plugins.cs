// Stand-in for the designer's plug-in framework: the plug-in attribute, the parameters in which
// a step's settings are stored, and the binder contract by which the host saves and loads them.
using System;
using System.Collections.Generic;

namespace BelveNex.Plugins
{
    /// <summary>Marks a plug-in presentation and names the class that defines the plug-in.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
        public Type DefinedBy { get; set; }
    }

    /// <summary>A step that cannot be carried out; its message is shown to the user.</summary>
    public class ActivityException : Exception
    {
    }

    /// <summary>The stored settings of one step, by name.</summary>
    public class ActivityParameters : Dictionary<string, object>
    {
        public string ActivityId { get; set; }
    }

    /// <summary>
    /// A step's binder: the host saves it into the step's parameters. The pane is the editor that
    /// shows the step, or null.
    /// </summary>
    public interface IActivityBinder
    {
        void Save(ActivityParameters parameters, object pane);
    }
}
