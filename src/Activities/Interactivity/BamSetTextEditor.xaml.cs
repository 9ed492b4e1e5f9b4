/*
 * Edits a set-text activity. Only editable text objects can be picked. Validation runs the window
 * editor and then the object editor, failing on the first that does not pass. Loading an activity
 * resets the expanders.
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
  [ActivityPresentation(Presents = typeof(Dissection.Activities.Interactivity.BamSetTextActivity), AutowireBinder = true)]
  public partial class BamSetTextEditor : BamInteractivityEditor
  {
    //-----------------------------------------------------------------------

    public BamSetTextEditor() : base()
    {
      InitializeComponent();

      ActivityChanged += new ActivityChangedEventHandler(Editor_ActivityChanged);
      ActivityValidating += new ActivityValidateEventHandler(Editor_ActivityValidating);
    }

    //-----------------------------------------------------------------------

    protected void ObjectSelector_SelectionChanged(object sender, global::BelveNex.Accessibility.UI.ObjectSelectionChangedEventArgs args)
    {
      // A null selection, or any object not implementing IEditableText, is refused.
      args.IsSelectable = (args.Selected is global::BelveNex.Accessibility.IEditableText);
    }

    //-----------------------------------------------------------------------

    protected void Editor_ActivityValidating(object sender, ActivityValidateEventArgs args)
    {
      // Preset to false so that each early return leaves the activity invalid.
      args.IsValid = false;

      // Validate window editor settings.
      if (!ctlWindowEditor.Validate(this)) return;

      // Reached only after the window settings pass, and a failure here also keeps the activity
      // invalid.
      if (!ctlObjectEditor.Validate()) return;

      // Finished.
      args.IsValid = true;
    }

    //-----------------------------------------------------------------------

    protected void Editor_ActivityChanged(object sender, ActivityChangedEventArgs args)
    {
      // General always opens. Tracking is expanded only when the binder's IsFilteringEnabled is
      // true, and it is collapsed otherwise.
      expGeneral.IsExpanded = true;

      expTracking.IsExpanded = Binder.IsFilteringEnabled;
    }

    //-----------------------------------------------------------------------
  }
}
