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

[ActivityPresentation(Presents = typeof(BamPressActivity), AutowireBinder = true)]
public partial class BamPressEditor
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public BamPressEditor()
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
        // Filters only pressable objects
        args.IsSelectable = args.Selected is IPressable;
    }

    /// <summary>
    /// Window tracking is checked before object properties. The first failing editor ends
    /// validation and leaves the step invalid.
    /// </summary>
    protected void Editor_ActivityValidating(Object sender, ActivityValidateEventArgs args)
    {
        // Any early return leaves this false.
        args.IsValid = false;

        // Only validates window and object editors - nothing else in UI.
        if (!this.ctlWindowEditor.Validate(this))
        {
            return;
        }

        if (!this.ctlObjectEditor.Validate())
        {
            return;
        }

        args.IsValid = true;
    }

    protected void Editor_ActivityChanged(Object sender, ActivityChangedEventArgs args)
    {
        this.expGeneral.IsExpanded = true;
        // Tracking opens only when filtering is enabled. General is always open.
        this.expTracking.IsExpanded = this.Binder.IsFilteringEnabled;
    }
}
