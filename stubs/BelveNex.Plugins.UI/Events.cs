// Stand-in for the designer's plug-in framework: the events the host raises on a property pane.
using System;

namespace BelveNex.Plugins.UI
{
    public class ActivityChangedEventArgs : EventArgs
    {
        public ActivityChangedEventArgs(object binder) { Binder = binder; }
        public object Binder { get; private set; }
    }

    public class ActivityChangingEventArgs : EventArgs
    {
        public ActivityChangingEventArgs(ActivityParameters parameters) { Parameters = parameters; }
        public ActivityParameters Parameters { get; private set; }
    }

    public class ActivityValidateEventArgs : EventArgs
    {
        public bool IsValid { get; set; } = true;
    }

    public class EditorInitializedEventArgs : EventArgs
    {
    }

    public class EditorDestroyingEventArgs : EventArgs
    {
    }

    public delegate void ActivityChangedEventHandler(object sender, ActivityChangedEventArgs args);
    public delegate void ActivityChangingEventHandler(object sender, ActivityChangingEventArgs args);
    public delegate void ActivityValidateEventHandler(object sender, ActivityValidateEventArgs args);
    public delegate void EditorInitializedEventHandler(object sender, EditorInitializedEventArgs args);
    public delegate void EditorDestroyingEventHandler(object sender, EditorDestroyingEventArgs args);
}
