// Stand-in for the designer's plug-in framework: the base of every property pane, with the events
// the host raises and the methods by which it raises them.
using System.Windows.Controls;

namespace BelveNex.Plugins.UI.WPF
{
    /// <summary>Tells the host to show the plug-in with its WPF UI.</summary>
    public class WpfUi
    {
    }

    public class ActivityPropertyPane : UserControl
    {
        public event EditorInitializedEventHandler EditorInitialized;
        public event ActivityChangedEventHandler ActivityChanged;
        public event ActivityValidateEventHandler ActivityValidating;
        public event ActivityChangingEventHandler ActivityChanging;
        public event EditorDestroyingEventHandler EditorDestroying;

        public void RaiseEditorInitialized()
        {
            EditorInitialized?.Invoke(this, new EditorInitializedEventArgs());
        }

        public void RaiseActivityChanged(object binder)
        {
            ActivityChanged?.Invoke(this, new ActivityChangedEventArgs(binder));
        }

        /// <summary>Returns false when a handler rejects the pane's values.</summary>
        public bool RaiseActivityValidating()
        {
            var args = new ActivityValidateEventArgs();
            ActivityValidating?.Invoke(this, args);
            return args.IsValid;
        }

        public void RaiseActivityChanging(ActivityParameters parameters)
        {
            ActivityChanging?.Invoke(this, new ActivityChangingEventArgs(parameters));
        }

        public void RaiseEditorDestroying()
        {
            EditorDestroying?.Invoke(this, new EditorDestroyingEventArgs());
        }
    }
}
