/*
 * Edits a list-looping activity. The selector callback resolves a picked node to its nearest list
 * view or non-table grid, and validation runs one chain of checks. ActivityChanged opens the
 * advanced section whenever any advanced option is in use.
 */
using BelveNex.Accessibility;
using BelveNex.Accessibility.UI;
using BelveNex.Plugins.Dissection.Activities.Interactivity;
using BelveNex.Plugins.Dissection.Binders.Interactivity;
using BelveNex.Plugins.UI;
using System.Windows;
using System.Windows.Controls;
using RUI = BelveNex.Resources.Plugins.Dissection.R;

namespace BelveNex.Plugins.Dissection.UI.Activities.Interactivity
{
    [ActivityPresentation(Presents = typeof(BamLoopListActivity), AutowireBinder = true)]
    public partial class BamLoopListEditor : BamInteractivityEditor
    {
        public BamLoopListEditor()
        {
            InitializeComponent();
            ActivityChanged += Editor_ActivityChanged;
            ActivityValidating += Editor_ActivityValidating;
        }

        protected void ObjectSelector_SelectionChanged(object sender, ObjectSelectionChangedEventArgs args)
        {
            args.IsSelectable = false;
            // Resolves the pick to its nearest list view or non-table grid by walking up through
            // the parents; if there is none, the pick is refused.
            for(INode node = args.Selected; node != null; node = node.Parent)
            {
                if(node is IListView || (node is IGrid && !(node is ITable)))
                {
                    args.IsSelectable = true;
                    args.Selected = node;
                    return;
                }
            }
        }
        protected void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;
            BamLoopListBinder binder = (BamLoopListBinder)Binder;
            // Checks run in order: result variable, window, object, then the inclusion, exclusion
            // and dataset boxes, and the first failure stops the chain. Each of the last three is
            // checked only when its binder option is on, because the || short-circuits before
            // Validate is called.
            if(Validate(cmbResultVar, !string.IsNullOrEmpty(cmbResultVar.Text), RUI.SpecifyValidVariable))
                if(ctlWindowEditor.Validate(this))
                    if(ctlObjectEditor.Validate())
                        if(!binder.IsIncludeItemsSet || Validate(txtInclude, !string.IsNullOrEmpty(txtInclude.Text), RUI.SpecifyValidInclusions))
                            if(!binder.IsExcludeItemsSet || Validate(txtExclude, !string.IsNullOrEmpty(txtExclude.Text), RUI.SpecifyValidExclusions))
                                if(!binder.PopulateDataset || Validate(txtDataset, !string.IsNullOrEmpty(txtDataset.Text), RUI.SpecifyValidDataset))
                                    args.IsValid = true;
        }
        protected void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            BamLoopListBinder binder = (BamLoopListBinder)Binder;
            expGeneral.IsExpanded = true;
            expTracking.IsExpanded = Binder.IsFilteringEnabled;
            // Opens the advanced section if dataset population, inclusions, exclusions or a sort
            // other than None is set, so these settings show when the activity loads.
            expAdvanced.IsExpanded = binder.PopulateDataset || binder.IsIncludeItemsSet || binder.IsExcludeItemsSet || binder.Sorting != BamSort.None;
        }
    }
}
