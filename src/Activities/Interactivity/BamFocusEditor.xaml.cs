/*
 * Edits a focus activity. The object picker accepts objects that can take focus or are disabled.
 * Validation checks the window settings and then the object settings, and loading an activity
 * resets the expander states.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using ACA = BelveNex.Accessibility.Actions;
using AcPlugins = BelveNex.Plugins.UI;
using Bindings = BelveNex.Plugins.Dissection.Binders.Interactivity;

using BelveNex.Plugins.UI;


//-----------------------------------------------------------------------

namespace BelveNex.Plugins.Dissection.UI.Activities.Interactivity
{
  [ActivityPresentation(Presents = typeof(Dissection.Activities.Interactivity.BamFocusActivity), AutowireBinder = true)]
  public partial class BamFocusEditor : BamInteractivityEditor
  {
    //-----------------------------------------------------------------------

    public BamFocusEditor() : base()
    {
      InitializeComponent();

      ActivityChanged += new ActivityChangedEventHandler(Editor_ActivityChanged);
      ActivityValidating += new ActivityValidateEventHandler(Editor_ActivityValidating);
    }

    //-----------------------------------------------------------------------

    protected void ObjectSelector_SelectionChanged(object sender, global::BelveNex.Accessibility.UI.ObjectSelectionChangedEventArgs args)
    {
      // Null is refused. A disabled object is accepted whether or not it is focusable, while an
      // enabled one must report IsFocusable. So an enabled, non-focusable object is the only
      // non-null case refused.
      args.IsSelectable = ((args.Selected != null) && ((!args.Selected.IsEnabled) || (args.Selected.IsFocusable)));
    }

    //-----------------------------------------------------------------------

    protected void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
    {
      // Stays false unless both the window editor and the object editor pass, and the first
      // failure returns early.
      args.IsValid = false;

      // Validate window editor settings.
      if (!ctlWindowEditor.Validate(this)) return;

      // The object editor is consulted only after the window settings pass.
      if (!ctlObjectEditor.Validate()) return;

      args.IsValid = true;
    }

    //-----------------------------------------------------------------------

    protected void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
    {
      // Expanders reset for each activity: general is always open, and tracking is open only when
      // filtering is enabled.
      expGeneral.IsExpanded = true;

      expTracking.IsExpanded = Binder.IsFilteringEnabled;
    }

    //-----------------------------------------------------------------------
  }
}
