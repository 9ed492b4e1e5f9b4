using System.Windows.Controls;

namespace BelveNex.Plugins.Dissection.UI.Controls
{
    /// <summary>
    /// Interaction logic for JABWarning.xaml
    /// </summary>
    public partial class JABWarningControl: UserControl
    {
        /// <summary>
        /// Content comes entirely from the XAML.
        /// </summary>
        public JABWarningControl()
        {
            this.InitializeComponent();
        }

    }
}
