/*
 * Editor for the loop-windows activity, with the platform-compatibility analyzer warning turned
 * off for the file. Before the activity changes, the current binder saves its state. After the
 * change, the editor takes the new binder, opens the general section, and opens the advanced
 * section if any advanced option is set. Validation requires a result variable and non-empty text
 * for each optional setting that is switched on.
 */
#pragma warning disable CA1416

namespace BelveNex.Plugins.Dissection.UI.Activities.Window;

using System;
using Dissection.Activities.Window;
using Dissection.Binders.Window;
using Plugins.UI;
using Plugins.UI.WPF;
using Resources.Plugins.Dissection;

[ActivityPresentation(Presents = typeof(LoopWindowsActivity))]
public partial class LoopWindowsEditor
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public LoopWindowsEditor()
    {
        this.InitializeComponent();

        this.ActivityChanged += this.Editor_ActivityChanged;
        this.ActivityChanging += this.Editor_ActivityChanging;
        this.ActivityValidating += this.Editor_ActivityValidating;
    }

    public LoopWindowsBinder Binder
    {
        get => (LoopWindowsBinder) this.DataContext;
        set => this.DataContext = value;
    }

    /// <summary>
    /// The outgoing binder writes itself into the activity's parameters before the editor moves to
    /// another activity.
    /// </summary>
    private void Editor_ActivityChanging(object sender, ActivityChangingEventArgs args) => this.Binder.Save(args.Parameters, this);
    private void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
    {
        // The binder comes from the event; the as cast leaves it null if it is not a
        // LoopWindowsBinder.
        this.Binder = args.Binder as LoopWindowsBinder;

        this.expGeneral.IsExpanded = true;
        // Advanced opens when any include, exclude, handle-variable or dataset option is on, or
        // when sorting is anything other than Unordered.
        this.expAdvanced.IsExpanded = this.Binder.IsIncludeWindowsSet || this.Binder.IsExcludeWindowsSet ||
                                      this.Binder.IsWindowHandleVariableSet || this.Binder.PopulateDataset ||
                                      this.Binder.Sorting != Dissection.Fabric.Windows.LoopWindowsSortMode.Unordered;
    }

    private void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
    {
        args.IsValid = false;

        if (!this.Validate(this.cmbResultVar, !String.IsNullOrEmpty(this.cmbResultVar.Text), R.SpecifyValidVariable)) return;
        // Each optional field is checked only while its switch is on, so with inclusions off an
        // empty include box still passes.
        if (!this.Validate(this.txtInclude, !this.Binder.IsIncludeWindowsSet || !String.IsNullOrEmpty(this.txtInclude.Text), R.SpecifyValidInclusions)) return;
        if (!this.Validate(this.txtExclude, !this.Binder.IsExcludeWindowsSet || !String.IsNullOrEmpty(this.txtExclude.Text), R.SpecifyValidExclusions)) return;
        if (!this.Validate(this.cmbHwndVar, !this.Binder.IsWindowHandleVariableSet || !String.IsNullOrEmpty(this.cmbHwndVar.Text), R.SpecifyValidVariable)) return;
        if (this.Binder.PopulateDataset && !this.Validate(this.txtDataset, !String.IsNullOrEmpty(this.txtDataset.Text), R.SpecifyValidDataset)) return;

        args.IsValid = true;
    }
}
