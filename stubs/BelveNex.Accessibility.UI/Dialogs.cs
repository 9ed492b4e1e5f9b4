// Stand-in for the designer's browsing dialogs: they list the windows inside the chosen window
// and give back the one the user picks.
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BelveNex.Accessibility.UI.Dialogs
{
    /// <summary>A list to pick one item from, with OK and Cancel.</summary>
    public class PickerWindow : Window
    {
        private readonly ListBox list = new ListBox { Height = 300 };

        public PickerWindow()
        {
            Width = 480;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += (sender, e) => DialogResult = list.SelectedItem != null;
            Content = new StackPanel { Children = { list, ok, new Button { Content = "Cancel", IsCancel = true } } };
        }

        protected IEnumerable Items { set => list.ItemsSource = value; }
        protected object Picked => list.SelectedItem;
    }

    public class NodeBrowser : PickerWindow
    {
        public NodeBrowser()
        {
            Title = "Browse objects";
        }

        public IWindow SelectedWindow
        {
            set => Items = new WindowNode(value.Handle).Descendants().ToList();
        }

        public INode SelectedNode => Picked as INode;
    }
}
