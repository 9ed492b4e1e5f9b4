/*
 * Provides the editing panel for a select activity. The constructor hooks activity-change and
 * validation handlers. Validation needs the window and object editors to pass and, for expression
 * selects, a non-blank expression. Choosing a showable opens a modal browser whose picked node is
 * passed to the normal selection-ended handling.
 */
using BelveNex.Accessibility;
using BelveNex.Accessibility.Constants;
using BelveNex.Accessibility.UI;
using BelveNex.Accessibility.UI.Dialogs;
using BelveNex.Plugins.Dissection.Activities;
using BelveNex.Plugins.Dissection.Activities.Interactivity;
using BelveNex.Plugins.Dissection.Binders.Interactivity;
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF.Controls;
using Dissection = BelveNex.Plugins.Dissection;
using BelveNex.Plugins.Dissection.UI.Controls;
using BelveNex.Resources.Plugins.Dissection;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BelveNex.Plugins.Dissection.UI.Activities.Interactivity
{
    /// <summary>
    /// Interaction logic for BamSelectEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(BamSelectActivity), AutowireBinder = true)]
    public partial class BamSelectEditor : BamInteractivityEditor
    {
        public BamSelectEditor()
        {
            InitializeComponent();

            // Handlers are attached after InitializeComponent, so the named controls exist before
            // either event can fire.
            ActivityChanged += new ActivityChangedEventHandler(Editor_ActivityChanged);
            ActivityValidating += new ActivityValidateEventHandler(Editor_ActivityValidating);
        }

        protected void ObjectSelector_SelectionChanged(object sender, ObjectSelectionChangedEventArgs args)
        {
            // Only objects implementing ISelectable can be picked.
            args.IsSelectable = args.Selected is ISelectable;
        }

        protected void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starting as invalid means any early return below rejects the activity.
            args.IsValid = false;

            var binder = (BamSelectBinder)DataContext;

            // Checks run in order and stop at the first failure, so later editors are not
            // validated once one fails.
            if (!ctlWindowEditor.Validate(this)) return;
            if (!ctlObjectEditor.Validate()) return;

            // Expression text is required only for the Expression select type; other types skip
            // this check.
            if (binder.SelectType == SelectAction.Expression)
            {
                if (!Validate(txtExpression, !String.IsNullOrWhiteSpace(txtExpression.Text), 
                    R.SpecifyValidExpression))
                    return;
            }

            args.IsValid = true;
        }

        protected void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            expGeneral.IsExpanded = true;
            // The tracking section opens only when the binder has filtering enabled; the cast
            // expects a DissectionBinder.
            expTracking.IsExpanded = ((Dissection.Binders.DissectionBinder)Binder).IsFilteringEnabled;
        }

        private void ObjectSelector_ShowableSelected(object sender, ShowableSelectedEventArgs args)
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                ShowableBrowser browser = new ShowableBrowser();
                browser.SelectedShowable = args.Selected;
                browser.IncludeShowable = args.IncludeSelected;
                browser.Owner = ActionWindow;
                browser.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                SetWindowVisibility(true);

                Expander expand = FindName("expTracking") as Expander;
                if (expand != null) expand.IsExpanded = true;

                // A null dialog result counts as cancel, so nothing is forwarded.
                if (browser.ShowDialog().GetValueOrDefault())
                {
                    // The browser is passed as sender, reusing the same handling as a direct
                    // selection.
                    ObjectSelector_SelectionEnded(browser, new ObjectSelectionEndedEventArgs() { Selected = browser.SelectedNode });
                }
            }));
        }
    }
}
