/*
 * Edits an activity that reads the selected item of a tree view. The selector callback resolves a
 * picked node to its nearest tree view ancestor. Validation checks the result and indent fields
 * before the window and object editors, and ActivityChanged resets the expanders.
 */
using BelveNex.Accessibility;
using BelveNex.Accessibility.UI;
using BelveNex.Accessibility.UI.Controls;
using BelveNex.Plugins.Dissection.Activities.Interactivity;
using BelveNex.Plugins.Dissection.Binders.Interactivity;
using BelveNex.Plugins.UI;
using RUI = BelveNex.Resources.Plugins.Dissection.R;
using System.Windows;

namespace BelveNex.Plugins.Dissection.UI.Activities.Interactivity
{
    [ActivityPresentation(Presents = typeof(BamGetSelectedTreeItemActivity), AutowireBinder = true)]
    public partial class BamGetSelectedTreeItemEditor : BamInteractivityEditor
    {
        public BamGetSelectedTreeItemEditor()
        {
            InitializeComponent();
            ActivityChanged += Editor_ActivityChanged;
            ActivityValidating += Editor_ActivityValidating;
        }

        protected void ObjectSelector_SelectionChanged(object sender, ObjectSelectionChangedEventArgs args)
        {
            // Walks up from the picked node; the first tree view, which may be the node itself,
            // becomes the selection, otherwise the pick stays unselectable.
            args.IsSelectable = false;
            for(INode node = args.Selected; node != null; node = node.Parent)
            {
                if(node is ITreeView)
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
            BamGetSelectedTreeItemBinder binder = (BamGetSelectedTreeItemBinder)Binder;
            // A failed result variable check is passed over when the dataset box has text;
            // validation stops here only when both are empty.
            if(!Validate(cmbResultVariable, !string.IsNullOrEmpty(cmbResultVariable.Text), RUI.SpecifyVariable))
                if(string.IsNullOrEmpty(txtResultDataset.Text))
                    return;
            // The indent variable is required only when the binder asks for one.
            if(binder.SetIndentVariable)
                if(!Validate(cmbIndentVariable, !string.IsNullOrEmpty(cmbIndentVariable.Text), RUI.SpecifyVariable))
                    return;
            // Each early return above leaves IsValid false; from here the window editor, then the
            // object editor, must pass.
            if(ctlWindowEditor.Validate(this))
                if(ctlObjectEditor.Validate())
                    args.IsValid = true;
        }
        protected void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expGeneral.IsExpanded = true;
            expTracking.IsExpanded = Binder.IsFilteringEnabled;
        }
    }
}
