/*
 * Property pane for BackActivity: validation requires a non-blank session name, and loading an
 * activity enables the main expander.
 */
using BelveNex.Plugins.UI;
using BelveNex.Plugins.UI.WPF;
using System.Windows.Controls;
using BelveNex.Plugins.Dissection.Activities.BrowserSelenium;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.Dissection.Binders.BrowserSelenium;

namespace BelveNex.Plugins.Dissection.UI.Activities.BrowserSelenium
{
  /// <summary>
  /// Interaction logic for BackEditor.xaml
  /// </summary>
  [ActivityPresentation(Presents = typeof(BackActivity), AutowireBinder = true)]
  public partial class BackEditor : ActivityPropertyPane
  {
    public BackEditor()
    {
      InitializeComponent();
      ActivityChanged += new ActivityChangedEventHandler(BackEditor_ActivityChanged);
      ActivityValidating += new ActivityValidateEventHandler(BrowserProperty_ActivityValidating);
    }

    /// <summary>
    /// Marked invalid first, so the activity is valid only when the session combo box text is not
    /// blank; a name made only of spaces fails.
    /// </summary>
    void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
    {
      args.IsValid = false;

      if (!Validate(cmbGetSessionName, !string.IsNullOrWhiteSpace(cmbGetSessionName.Text), global::BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName))
        return;
      args.IsValid = true;
    }

    void BackEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
    {
      // Enables the expander rather than expanding it, so its collapsed or open state is left as
      // it is.
      expMain.IsEnabled = true;
    }

  }
}
