namespace BelveNex.Plugins.Dissection.UI.Activities.Interactivity;

using Accessibility;
using Accessibility.UI;
using Controls;
using Dissection.Activities.Interactivity;
using Dissection.Binders;
using Dissection.Binders.Interactivity;
using System;
using Plugins.UI;
using Plugins.UI.WPF;

[ActivityPresentation(Presents = typeof(BamMoveMouseToObjectActivity), AutowireBinder = true)]
public partial class BamMoveMouseToObjectEditor
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public BamMoveMouseToObjectEditor()
    {
        this.InitializeComponent();

        this.ActivityChanged += this.Editor_ActivityChanged;
        this.ActivityValidating += this.Editor_ActivityValidating;
    }

    /// <summary>
    /// Event handler for selection changed event.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="args">The event arguments.</param>
    protected void ObjectSelector_SelectionChanged(Object sender, ObjectSelectionChangedEventArgs args)
    {
        // Movement doesn't need to change anything about the node, so no additional filtering needs to be done.
        args.IsSelectable = true;
    }

    protected void Editor_ActivityValidating(Object sender, ActivityValidateEventArgs args)
    {
        // Start invalid so that any early return leaves the step rejected. Only passing both
        // editors reaches the final assignment.
        args.IsValid = false;

        // Only validates window and object editors - nothing else in UI.
        if (!this.ctlWindowEditor.Validate(this))
        {
            return;
        }

        // Object properties are checked only after the window tracking settings pass.
        if (!this.ctlObjectEditor.Validate())
        {
            return;
        }

        args.IsValid = true;
    }

    protected void Editor_ActivityChanged(Object sender, ActivityChangedEventArgs args)
    {
        this.expGeneral.IsExpanded = true;
        // General always opens. Tracking opens only when the binder has filtering enabled.
        this.expTracking.IsExpanded = this.Binder.IsFilteringEnabled;
    }
}
