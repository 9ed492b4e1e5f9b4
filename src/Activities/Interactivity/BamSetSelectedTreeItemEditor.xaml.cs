/*
 * Edits an activity that selects a tree item. The selector callback resolves a picked node to its
 * nearest tree view. Validation requires the item text and, depending on binder flags, the indent
 * level and indent variable, then the window and object editors. ActivityChanged resets the
 * expanders.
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
    [ActivityPresentation(Presents = typeof(BamSetSelectedTreeItemActivity), AutowireBinder = true)]
    public partial class BamSetSelectedTreeItemEditor : BamInteractivityEditor
    {
        public BamSetSelectedTreeItemEditor()
        {
            InitializeComponent();
            ActivityChanged += Editor_ActivityChanged;
            ActivityValidating += Editor_ActivityValidating;
        }

        protected void ObjectSelector_SelectionChanged(object sender, ObjectSelectionChangedEventArgs args)
        {
            // The first tree view found from the pick upward becomes the selection; if none is
            // found, the pick stays unselectable.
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
            BamSetSelectedTreeItemBinder binder = (BamSetSelectedTreeItemBinder)Binder;
            // The item text is required in every case and is checked before any field that depends
            // on the binder.
            if(!Validate(txtTextOfItem, !string.IsNullOrEmpty(txtTextOfItem.Text), RUI.SpecifyTextToSelect))
                return;
            // The indent level box is checked only when the binder requires an indent.
            if(binder.RequireIndent)
                if(!Validate(txtIndentLevel, !string.IsNullOrEmpty(txtIndentLevel.Text), RUI.SpecifyIndentLevel))
                    return;
            if(binder.SetIndentVariable)
                if(!Validate(cmbIndentVariable, !string.IsNullOrEmpty(cmbIndentVariable.Text), RUI.SpecifyVariable))
                    return;
            // Reached only once every required field has text; the window editor, then the object
            // editor, must pass.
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
