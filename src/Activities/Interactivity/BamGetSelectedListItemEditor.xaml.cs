/*
 * Edits an activity that reads the selected item of a list. The selector callback narrows a picked
 * node to its nearest list view or non-table grid. Validation checks the output fields chosen by
 * the binder's Columns setting, then the window and object editors, and ActivityChanged resets the
 * expanders.
 */
using BelveNex.Accessibility;
using BelveNex.Plugins.Dissection.Activities.Interactivity;
using BelveNex.Plugins.Dissection.Binders.Interactivity;
using BelveNex.Plugins.UI;
using System.Windows;
using System.Windows.Controls;
using RUI = BelveNex.Resources.Plugins.Dissection.R;

namespace BelveNex.Plugins.Dissection.UI.Activities.Interactivity
{
    [ActivityPresentation(Presents = typeof(BamGetSelectedListItemActivity), AutowireBinder = true)]
    public partial class BamGetSelectedListItemEditor : BamInteractivityEditor
    {
        public BamGetSelectedListItemEditor()
        {
            // The handlers attached below read controls created here, so this call comes first.
            InitializeComponent();
            ActivityChanged += Editor_ActivityChanged;
            ActivityValidating += Editor_ActivityValidating;
        }

        protected void ObjectSelector_SelectionChanged(object sender, Accessibility.UI.ObjectSelectionChangedEventArgs args)
        {
            // Starts unselectable and walks up through the parents; the first list view or
            // non-table grid found replaces the pick, so a node nested inside a list view resolves
            // to the list view itself.
            args.IsSelectable = false;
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
            // Starts invalid so every early return rejects the activity.
            args.IsValid = false;
            BamGetSelectedListItemBinder binder = (BamGetSelectedListItemBinder)Binder;
            // With Columns at None, the result variable must be named, plus the index variable
            // when the binder asks for it; any other Columns value needs a dataset name instead.
            if(binder.Columns == ListItemQueryColumns.None)
            {
                if(!Validate(cmbResultVar, !string.IsNullOrEmpty(cmbResultVar.Text), RUI.SpecifyValidVariable))
                    return;
                if(binder.PopulateItemIndexVariable)
                    if(!Validate(cmbIndexVar, !string.IsNullOrEmpty(cmbIndexVar.Text), RUI.SpecifyValidVariable))
                        return;
            }
            else
            {
                if(!Validate(txtDataset, !string.IsNullOrEmpty(txtDataset.Text), RUI.SpecifyValidDataset))
                    return;
            }
            // The window editor is checked first, and the object editor only if that passes.
            if(ctlWindowEditor.Validate(this))
                if(ctlObjectEditor.Validate())
                    args.IsValid = true;
        }
        protected void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expGeneral.IsExpanded = true;
            // The tracking section opens only when filtering is on.
            expTracking.IsExpanded = Binder.IsFilteringEnabled;
        }
    }
}
