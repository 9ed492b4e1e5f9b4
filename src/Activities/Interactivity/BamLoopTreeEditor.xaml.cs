/*
 * Property pane for the BAM loop-tree activity. Object selection is narrowed to tree views by
 * walking up from the picked node. Validation checks the result variable, the window and object
 * sub-editors, and then each optional advanced field only when its flag on the binder is set.
 * Showing an activity expands the sections whose settings are in use.
 */
using System;
using BelveNex.Accessibility;
using BelveNex.Accessibility.UI;
using BelveNex.Plugins.UI;
using RUI = BelveNex.Resources.Plugins.Dissection.R;
using BelveNex.Plugins.Dissection.Binders.Interactivity;
using BelveNex.Plugins.Dissection.Activities.Interactivity;
using BelveNex.Plugins.UI.WPF.Controls;

namespace BelveNex.Plugins.Dissection.UI.Activities.Interactivity
{
    #region Editors
    #region BamLoopTreeEditor
    [ActivityPresentation(AutowireBinder = true, Presents = typeof(BamLoopTreeActivity))]
    public partial class BamLoopTreeEditor : BamInteractivityEditor
    {
        public BamLoopTreeEditor()
        {
            InitializeComponent();
            ActivityChanged += new ActivityChangedEventHandler(Editor_ActivityChanged);
            ActivityValidating += new ActivityValidateEventHandler(Editor_ActivityValidating);
        }

        /// <summary>
        /// Climbs Parent links from the picked node and replaces the selection with the nearest
        /// ITreeView ancestor, or the node itself if it is one. If no ancestor qualifies, the pick
        /// is rejected.
        /// </summary>
        protected void ObjectSelector_SelectionChanged(object sender, ObjectSelectionChangedEventArgs args)
        {
            args.IsSelectable = false;
            for (var node = args.Selected; node != null; node = node.Parent)
            {
                if (node is ITreeView)
                {
                    args.IsSelectable = true;
                    args.Selected = node;
                    return;
                }
            }
        }

        protected void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Checks stop at the first failure, so their order decides which message the user sees
            // first.
            args.IsValid = false;
            if (!Validate(cmbResultVar, !String.IsNullOrEmpty(cmbResultVar.Text), RUI.SpecifyValidVariable)) return;
            if (!ctlWindowEditor.Validate(this)) return;
            if (!ctlObjectEditor.Validate()) return;
            var binder = Binder as BamLoopTreeBinder;

            // Each advanced text field follows the rule "flag clear or text present." For example,
            // with IsIncludeItemsSet false, an empty include box passes.
            if (!Validate(txtInclude,
                (!binder.IsIncludeItemsSet || !String.IsNullOrEmpty(txtInclude.Text)),
                RUI.SpecifyValidInclusions)) return;
            if (!Validate(txtExclude,
                (!binder.IsExcludeItemsSet || !String.IsNullOrEmpty(txtExclude.Text)),
                RUI.SpecifyValidExclusions)) return;
            if (!Validate(txtLoopLevel, (!binder.IsItemLevelSet || !String.IsNullOrEmpty(txtLoopLevel.Text)), RUI.SpecifyValidLevel)) return;
            if (!Validate(cmbItemLevelVar, (!binder.IsItemLevelVariableSet || !String.IsNullOrEmpty(cmbItemLevelVar.Text)), RUI.SpecifyValidVariable)) return;

            // A dataset name is required only when PopulateDataset is on.
            if (binder.PopulateDataset && !Validate(txtDataset, !String.IsNullOrEmpty(txtDataset.Text), RUI.SpecifyValidDataset)) return;
            
            args.IsValid = true;
        }

        protected void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            var binder = Binder as BamLoopTreeBinder;
            expGeneral.IsExpanded = true;
            // Tracking opens only when filtering is enabled. Advanced opens when any advanced
            // option differs from its default, so a configured option is never hidden in a
            // collapsed section.
            expTracking.IsExpanded = Binder.IsFilteringEnabled;
            expAdvanced.IsExpanded =
                binder.PopulateDataset ||
                binder.IsIncludeItemsSet ||
                binder.IsExcludeItemsSet ||
                binder.IsItemLevelSet ||
                binder.IsItemLevelVariableSet ||
                binder.Sorting != SortMode.None;
        }
    }
    #endregion
    #endregion
}
