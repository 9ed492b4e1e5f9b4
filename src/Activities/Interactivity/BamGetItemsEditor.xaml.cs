using System;
using BelveNex.Accessibility;
using BelveNex.Accessibility.UI;
using BelveNex.Plugins.UI;
using RUI = BelveNex.Resources.Plugins.Dissection.R;
using BelveNex.Plugins.Dissection.Activities.Interactivity;

namespace BelveNex.Plugins.Dissection.UI.Activities.Interactivity
{
    #region Editors
    #region BamGetItemsEditor
    [ActivityPresentation(AutowireBinder = true, Presents = typeof(BamGetItemsActivity))]
    public partial class BamGetItemsEditor : BamInteractivityEditor
    {
        public BamGetItemsEditor()
        {
            InitializeComponent();
            ActivityChanged += new ActivityChangedEventHandler(Editor_ActivityChanged);
            ActivityValidating += new ActivityValidateEventHandler(Editor_ActivityValidating);
        }

        protected void ObjectSelector_SelectionChanged(object sender, ObjectSelectionChangedEventArgs args)
        {
            // Same ancestor walk as the tree editor, but this one stops at the nearest
            // ISelectableContainer.
            args.IsSelectable = false;
            for (var node = args.Selected; node != null; node = node.Parent)
            {
                if (node is ISelectableContainer)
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
            // Validation stops here only when both the variable and the result dataset are empty.
            // Either one alone lets validation continue, though Validate may already have flagged
            // the variable box.
            if (!Validate(cmbVarName, !String.IsNullOrEmpty(cmbVarName.Text), RUI.SpecifyVariable) &&
                String.IsNullOrEmpty(txtResultDataset.Text)) return;
            if (!ctlWindowEditor.Validate(this)) return;
            if (!ctlObjectEditor.Validate()) return;
            args.IsValid = true;          
        }

        protected void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expGeneral.IsExpanded = true;
            expTracking.IsExpanded = Binder.IsFilteringEnabled;
        }
    } 
    #endregion 
    #endregion
}
