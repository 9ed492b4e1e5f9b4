/*
 * Property pane for CloseActivity that requires a non-blank session name and opens its main
 * section whenever an activity is loaded.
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
  /// Interaction logic for CloseEditor.xaml
  /// </summary>
  [ActivityPresentation(Presents = typeof(CloseActivity), AutowireBinder = true)]
  public partial class CloseEditor : ActivityPropertyPane
  {
    public CloseEditor()
    {
      InitializeComponent();
      ActivityChanged += new ActivityChangedEventHandler(CloseEditor_ActivityChanged);
      ActivityValidating += new ActivityValidateEventHandler(BrowserProperty_ActivityValidating);
    }

    /// <summary>
    /// Starts invalid and becomes valid only when cmbCloseSessionName holds text that is not empty
    /// or whitespace; checking stops at the first failure Validate reports.
    /// </summary>
    void BrowserProperty_ActivityValidating(object sender, ActivityValidateEventArgs args)
    {
      args.IsValid = false;

      if (!Validate(cmbCloseSessionName, !string.IsNullOrWhiteSpace(cmbCloseSessionName.Text), global::BelveNex.Resources.Plugins.Web.R.ErrorMissingSessionName))
        return;
      args.IsValid = true;
    }

    void CloseEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
    {
      Autoexpand();
    }

    /// <summary>
    /// Public, so code outside the pane can also open the section; the ActivityChanged handler
    /// calls it on every load.
    /// </summary>
    public void Autoexpand()
    {
      expMain.IsExpanded = true;
    }

  }
}
