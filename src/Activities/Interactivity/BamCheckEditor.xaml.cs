/*
 * Edits a check activity. The object picker accepts only checkable objects. Validation checks the
 * window and object settings, plus any expression the chosen check mode needs. Loading an activity
 * sets which sections are expanded. The constructor hooks the change and validation handlers after
 * InitializeComponent, so the named controls those handlers use already exist.
 */
using System.Windows;
using System.Windows.Controls;

using AcPlugins = BelveNex.Plugins.UI;
using Bindings = BelveNex.Plugins.Dissection.Binders.Interactivity;

using BelveNex.Plugins.UI;


//-----------------------------------------------------------------------

namespace BelveNex.Plugins.Dissection.UI.Activities.Interactivity
{
  [ActivityPresentation(Presents = typeof(Dissection.Activities.Interactivity.BamCheckActivity), AutowireBinder = true)]
  public partial class BamCheckEditor : BamInteractivityEditor
  {
    //-----------------------------------------------------------------------

    public BamCheckEditor() : base()
    {
      InitializeComponent();

      ActivityChanged += new ActivityChangedEventHandler(Editor_ActivityChanged);
      ActivityValidating += new ActivityValidateEventHandler(Editor_ActivityValidating);
    }

    //-----------------------------------------------------------------------

    protected void ObjectSelector_SelectionChanged(object sender, global::BelveNex.Accessibility.UI.ObjectSelectionChangedEventArgs args)
    {
      // Only objects implementing ICheckable may be picked. A null selection also fails the type
      // test, so it is refused.
      args.IsSelectable = (args.Selected is global::BelveNex.Accessibility.ICheckable);
    }

    //-----------------------------------------------------------------------

    protected void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
    {
      // Starts invalid so that every early return below leaves the activity rejected. Only
      // reaching the end marks it valid.
      args.IsValid = false;

      Bindings.BamCheckBinder rBinder = ((Bindings.BamCheckBinder)DataContext);

      // Validate window editor settings.
      if (!ctlWindowEditor.Validate(this)) return;

      if (!ctlObjectEditor.Validate()) return;

      // Expression text is required only in the mode that uses it: CheckExpression needs
      // txtCheckIf, UncheckExpression needs txtUncheckIf, and other modes skip both checks.
      // Whitespace-only text counts as missing.
      if (rBinder.CheckType == global::BelveNex.Plugins.Dissection.Activities.Interactivity.CheckAction.CheckExpression)
      {
        if (!Validate(txtCheckIf, !string.IsNullOrWhiteSpace(txtCheckIf.Text), global::BelveNex.Resources.Plugins.Dissection.R.SpecifyValidExpression)) return;
      }
      if (rBinder.CheckType == global::BelveNex.Plugins.Dissection.Activities.Interactivity.CheckAction.UncheckExpression)
      {
        if (!Validate(txtUncheckIf, !string.IsNullOrWhiteSpace(txtUncheckIf.Text), global::BelveNex.Resources.Plugins.Dissection.R.SpecifyValidExpression)) return;
      }

      args.IsValid = true;
    }

    //-----------------------------------------------------------------------

    protected void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
    {
      // The general section always opens. The tracking section opens only when the binder has
      // filtering enabled, and it is collapsed otherwise.
      expGeneral.IsExpanded = true;

      expTracking.IsExpanded = Binder.IsFilteringEnabled;
    }

    //-----------------------------------------------------------------------
  }
}
