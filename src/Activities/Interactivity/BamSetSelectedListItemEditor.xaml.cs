/*
 * Edits an activity that selects a list item. The object picker climbs from the picked node to an
 * enclosing list view or grid. Validation requires item text unless the selection mode is
 * ClickImage, then checks the window and object settings. Loading an activity sets the expander
 * states.
 */
using System.Windows;
using System.Windows.Controls;

using Acc = BelveNex.Accessibility;
using AcPlugins = BelveNex.Plugins.UI;
using Bindings = BelveNex.Plugins.Dissection.Binders.Interactivity;

using BelveNex.Plugins.UI;


//-----------------------------------------------------------------------

namespace BelveNex.Plugins.Dissection.UI.Activities.Interactivity
{
  [ActivityPresentation(Presents = typeof(Dissection.Activities.Interactivity.BamSetSelectedListItemActivity), AutowireBinder = true)]
  public partial class BamSetSelectedListItemEditor : BamInteractivityEditor
  {
    //-----------------------------------------------------------------------

    public BamSetSelectedListItemEditor() : base()
    {
      InitializeComponent();

      ActivityChanged += new ActivityChangedEventHandler(Editor_ActivityChanged);
      ActivityValidating += new ActivityValidateEventHandler(Editor_ActivityValidating);
    }

    //-----------------------------------------------------------------------

    protected void ObjectSelector_SelectionChanged(object sender, global::BelveNex.Accessibility.UI.ObjectSelectionChangedEventArgs args)
    {
      // The default refusal covers a null selection and a node with no qualifying ancestor. In
      // both cases Selected is left unchanged.
      args.IsSelectable = false;

      // Walks up through Parent links, testing the picked node itself first. For example, picking
      // a child of a list view yields the list view.
      for (global::BelveNex.Accessibility.INode node = args.Selected; node != null; node = node.Parent)
      {
        // A grid qualifies only if it is not also a table, while a list view always qualifies.
        if ((node is global::BelveNex.Accessibility.IListView) || ((node is global::BelveNex.Accessibility.IGrid) && (!(node is global::BelveNex.Accessibility.ITable))))
        {
          args.IsSelectable = true;
          // The nearest qualifying node replaces the selection, and the walk stops at that first
          // match.
          args.Selected = node;

          return;
        }
      }
    }

    //-----------------------------------------------------------------------

    protected void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
    {
      args.IsValid = false;

      Bindings.BamSetSelectedListItemBinder rBinder = (Bindings.BamSetSelectedListItemBinder)Binder;

      // Item text is required in every mode except ClickImage. IsNullOrEmpty lets whitespace-only
      // text pass here, and this check runs before the window and object editors.
      if (rBinder.SelectionMode != global::BelveNex.Plugins.Dissection.Activities.Interactivity.ListItemSelectionMode.ClickImage)
      {
        if (!Validate(txtTextOfItem, !string.IsNullOrEmpty(txtTextOfItem.Text), global::BelveNex.Resources.Plugins.Dissection.R.SpecifyValidParameter)) return;
      }

      // Validate window editor settings.
      if (!ctlWindowEditor.Validate(this)) return;

      if (!ctlObjectEditor.Validate()) return;

      // Finished.
      args.IsValid = true;
    }

    //-----------------------------------------------------------------------

    protected void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
    {
      // General always opens, and tracking is expanded only when the binder reports filtering
      // enabled.
      expGeneral.IsExpanded = true;

      expTracking.IsExpanded = Binder.IsFilteringEnabled;
    }

    //-----------------------------------------------------------------------
  }
}
