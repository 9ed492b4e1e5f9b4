/*
 * Editor for the get-text activity. It lets the object selector accept only readable-text objects
 * and accepts the activity only when a variable is named and the window and object editors
 * validate. It also sets which sections are open when an activity is loaded.
 */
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
using Resources.Plugins.Dissection;

[ActivityPresentation(Presents = typeof(BamGetTextActivity), AutowireBinder = true)]
public partial class BamGetTextEditor
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public BamGetTextEditor()
    {
        this.InitializeComponent();

        // The handlers are attached after InitializeComponent, so the named controls they use
        // already exist.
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
        // Filters only text objects
        args.IsSelectable = args.Selected is IReadOnlyText;
    }

    protected void Editor_ActivityValidating(Object sender, ActivityValidateEventArgs args)
    {
        // Validity starts false, so every early return rejects the activity; only passing all
        // three checks reaches the final true.
        args.IsValid = false;

        if (!this.Validate(this.cmbVarName, !String.IsNullOrEmpty(this.cmbVarName.Text), R.SpecifyVariable))
        {
            return;
        }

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
        // The tracking section opens only when the binder reports that filtering is enabled.
        this.expTracking.IsExpanded = this.Binder.IsFilteringEnabled;
    }
}
